/*
 * Declares an internal interface whose only method maps an int and char array to a long.
 */
namespace Peldador.PolyApplet80
{
    internal interface I_PolyAppletMatchingEngine80 
    {
        long match11(int ones, char[] possibility);
    }

}
