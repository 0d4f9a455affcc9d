/*
 * Declares train and retrain in four overloads each: a Bitmap or a path, with or without an x, y,
 * w, h region.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    using System.Drawing;

    public interface I_NeuralNetFilter
    {
        bool train(Bitmap img);
        bool train(string sPath);
        bool train(Bitmap img, int x, int y, int w, int h);
        bool train(string sPath, int x, int y, int w, int h);

        bool retrain(Bitmap img);
        bool retrain(string sPath);
        bool retrain(Bitmap img, int x, int y, int w, int h);
        bool retrain(string sPath, int x, int y, int w, int h);

        /// <summary>
        /// The one-to-one and one-to-many forms return the concrete Results_1N. The one-to-many
        /// overloads take a file list plus a further file name, and can also take a region.
        /// </summary>
        Results_1N findMatch11(Bitmap img1, Bitmap img2);
        Results_1N findMatch11(string path1, string path2);

        Results_1N findMatch1N(Bitmap img, string[] fileList, string c1File);
        Results_1N findMatch1N(string iPath, string[] fileList, string c1File);
        Results_1N findMatch1N(Bitmap img, string[] fileList, string c1File, int x, int y, int w, int h);
        Results_1N findMatch1N(string iPath, string[] fileList, string c1File, int x, int y, int w, int h);
        bool findMatch1NSort(string b1File);

        /// <summary>
        /// The many-to-many forms take string arrays directly and report only a bool.
        /// </summary>
        bool findMatchNN(string[] fileList, string c1File);
        bool findMatchNM(string[] keyList, string[] libraryList, string c1File);
    }
}
