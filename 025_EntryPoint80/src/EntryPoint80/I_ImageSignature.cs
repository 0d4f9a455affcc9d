/*
 * Declares read access to a signature: an int status, the ID, the name and paths, and int
 * attributes as a count, a whole array or one element by index.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    public interface I_ImageSignature
    {
        int getStatus();
        string getID();
        string getImageName();
        string getImagePath();
        string getAbsolutePath();
        int getNumberOfAttributes();
        int[] getSignatureAttributes();
        int getSignatureAttributes(int index);
        string toString();
    }
}
