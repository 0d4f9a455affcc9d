/*
 * Declares a result set with a bool status, an int style that can be read and set, and a match
 * count.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    public interface I_Results_1N
    {
        bool getStatus();
        int getStyle();
        void setStyle(int x);
        int getNumberOfMatches();

        /// <summary>
        /// Each field, from ID and score to X, Y, W and H, comes in three forms: one item by index
        /// i, the whole array, and an _N form taking an int. Scores are long and coordinates are
        /// int.
        /// </summary>
        string getImageID(int i);
        string[] getImageID();
        string[] getImageID_N(int N);

        long getScore(int i);
        long[] getScore();
        long[] getScore_N(int N);

        string getImageName(int i);
        string[] getImageName();
        string[] getImageName_N(int N);

        string getImagePath(int i);
        string[] getImagePath();
        string[] getImagePath_N(int N);

        int getX(int i);
        int[] getX();
        int[] getX_N(int N);

        int getY(int i);
        int[] getY();
        int[] getY_N(int N);

        int getW(int i);
        int[] getW();
        int[] getW_N(int N);

        int getH(int i);
        int[] getH();
        int[] getH_N(int N);

        bool sort();
        string toString();
    }
}
