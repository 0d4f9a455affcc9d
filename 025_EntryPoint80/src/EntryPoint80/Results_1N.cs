/*
 * Implements I_Results_1N with fixed answers. getStatus and sort return true, while getStyle,
 * getNumberOfMatches and every per-index getter return 0 or null. Every array getter, including
 * the _N forms, returns null. setStyle discards its value, so getStyle stays 0 afterwards.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    using System.Windows.Forms;
    using Peldador.TransApplet80.Helper80;
    
    public class Results_1N : I_Results_1N
    {
        internal RichTextBox display;
        private Helper80 f;

        public Results_1N(RichTextBox display1)
        {
            display = display1;
            f = new Helper80(display);
        }

        public bool getStatus()
        {
            return true;
        }

        public int getStyle()
        {
            return 0;
        }

        public void setStyle(int x)
        {
        }

        /// <summary>
        /// Because the count is 0, a loop from 0 to getNumberOfMatches() runs zero times, which
        /// keeps callers away from the null arrays below.
        /// </summary>
        public int getNumberOfMatches()
        {
            return 0;
        }

        /// <summary>
        /// Per-index getters ignore i, so any index, even a negative one or one past the count,
        /// returns null or 0 instead of throwing.
        /// </summary>
        public string getImageID(int i)
        {
            return null;
        }

        /// <summary>
        /// Array getters return null rather than an empty array, so code that reads Length or uses
        /// foreach must check for null first.
        /// </summary>
        public string[] getImageID()
        {
            return null;
        }

        public string[] getImageID_N(int N)
        {
            return null;
        }

        public long getScore(int i)
        {
            return 0;
        }

        public long[] getScore()
        {
            return null;
        }

        public long[] getScore_N(int N)
        {
            return null;
        }

        public string getImageName(int i)
        {
            return null;
        }

        public string[] getImageName()
        {
            return null;
        }

        public string[] getImageName_N(int N)
        {
            return null;
        }

        public string getImagePath(int i)
        {
            return null;
        }

        public string[] getImagePath()
        {
            return null;
        }

        public string[] getImagePath_N(int N)
        {
            return null;
        }

        public int getX(int i)
        {
            return 0;
        }

        public int[] getX()
        {
            return null;
        }

        public int[] getX_N(int N)
        {
            return null;
        }

        public int getY(int i)
        {
            return 0;
        }

        public int[] getY()
        {
            return null;
        }

        public int[] getY_N(int N)
        {
            return null;
        }

        public int getW(int i)
        {
            return 0;
        }

        public int[] getW()
        {
            return null;
        }

        public int[] getW_N(int N)
        {
            return null;
        }

        public int getH(int i)
        {
            return 0;
        }

        public int[] getH()
        {
            return null;
        }

        public int[] getH_N(int N)
        {
            return null;
        }

        /// <summary>
        /// sort returns true without reordering anything, since no data is stored.
        /// </summary>
        public bool sort()
        {
            return true;
        }

        /// <summary>
        /// toString is a separate method, not an override of Object.ToString. It returns null,
        /// which string concatenation treats as empty.
        /// </summary>
        public string toString()
        {
            return null;
        }
    }
}
