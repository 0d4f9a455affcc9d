/*
 * Implements I_Analysis over a RichTextBox. The constructor wraps the box in a Helper80, and each
 * of the four methods passes that helper's setLine a fixed text naming its own signature, then
 * returns a constant: true for the three bool methods and 0 for getThreshold. No method reads its
 * arguments.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    using System.Windows.Forms;
    using Peldador.TransApplet80.Helper80;

    public class Analysis : I_Analysis
    {
        internal RichTextBox display;
        private Helper80 f;

        public Analysis(RichTextBox display1)
        {
            display = display1;
            f = new Helper80(display);
        }

        public bool openFile(string sFileName)
        {
            f.setLine("openFile ( string sFileName)");
            return true;
        }

        public bool check(string b1_txt, string matchFile)
        {
            f.setLine("check (string b1_txt, string matchFile)");
            return true;
        }

        public bool report(string b1_txt, string matchFile)
        {
            f.setLine("report (string b1_txt, string matchFile)");
            return true;
        }

        public int getThreshold(string b1_txt, string matchFile)
        {
            f.setLine("getThreshold (string b1_txt, string matchFile)");
            return 0;
        }
    }
}
