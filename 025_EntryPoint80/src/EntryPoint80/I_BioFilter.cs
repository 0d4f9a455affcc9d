/*
 * Declares matching in three shapes. findMatch11 compares two inputs and returns I_Results_1N,
 * while findMatch1N, findMatchNN and findMatchNM report only a bool. The one-to-one and
 * one-to-many forms each accept signature generators, paths or Bitmaps.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    using System.Drawing;

    public interface I_BioFilter
    {
        bool checkMatch(string match_txt);
        bool training(string a1_txt, string match_txt);
        I_Results_1N findMatch11(I_SignatureGenerator sig1, I_SignatureGenerator sig2);
        I_Results_1N findMatch11(string path1, string path2);
        I_Results_1N findMatch11(Bitmap left, Bitmap right);
        bool findMatch1N(I_SignatureGenerator sig, string a1File, string b1File);
        bool findMatch1N(string keyuPath, string a1File, string b1File);
        bool findMatch1N(Bitmap keyImage, string a1File, string b1File);
        bool findMatch1NSort(string b1File);
        bool findMatchNN(string a1File, string b1File);
        bool findMatchNM(string a1File, string a2File, string b1File);
    }
}
