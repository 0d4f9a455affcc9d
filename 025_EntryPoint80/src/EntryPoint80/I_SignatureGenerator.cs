/*
 * Declares getSignature overloads that return ImageSignature80.ImageSignature80. Each builds from
 * a path or a Bitmap, with an optional ID and an optional x, y, w, h region.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    using System.Drawing;

    public interface I_SignatureGenerator
    {
        ImageSignature80.ImageSignature80 getSignature(string imagePath, string ID);
        ImageSignature80.ImageSignature80 getSignature(string imagePath);
        ImageSignature80.ImageSignature80 getSignature(Bitmap b, string ID);
        ImageSignature80.ImageSignature80 getSignature(Bitmap b);
        ImageSignature80.ImageSignature80 getSignature(string imagePath, string ID, int x, int y, int w, int h);
        ImageSignature80.ImageSignature80 getSignature(Bitmap bImg, string path, string name, string ID, int x, int y, int w, int h);

        /// <summary>
        /// getLibrary takes image paths, with or without IDs, and a file name. getSegmentLibrary
        /// adds region arrays, either as int or as string, so the string arrays from I_GUIInput's
        /// segment getters fit the second overload without conversion.
        /// </summary>
        bool getLibrary(string[] imageAbsolutePath, string fileName);
        bool getLibrary(string[] imageAbsolutePath, string[] IDs, string fileName);
        bool getSegmentLibrary(string[] imageAbsolutePath, string[] IDs, int[] xs, int[] ys, int[] ws, int[] hs, string fileName);
        bool getSegmentLibrary(string[] imageAbsolutePath, string[] IDs, string[] xs, string[] ys, string[] ws, string[] hs, string fileName);
    }
}
