/*
 * Declares the variation operations: translation in one and two dimensions, scaling, z rotation,
 * and scaling combined with rotation. Each takes a sum and a position array and reports success,
 * and most also have an overload that takes an increment.
 */
namespace Peldador.PolyApplet80
{
    interface I_PolyAppletVariationEngine80
    {
        bool translation1D(int sum, char[] position);
        bool translation1D(int sum, char[] position, int increment);
        bool Translation2D(int sum, char[] position);
        bool Translation2D(int sum, char[] position, int increment);

        bool scaling1D(int sum, char[] position);

        bool scaling2D(int sum, char[] position);
        bool scaling2D(int sum, char[] position, int increment);

        bool zRotate2D(int sum, char[] position);
        bool zRotate2D(int sum, char[] position, int increment);

        bool scalingZRotation2D(int sum, char[] position);

    }
}
