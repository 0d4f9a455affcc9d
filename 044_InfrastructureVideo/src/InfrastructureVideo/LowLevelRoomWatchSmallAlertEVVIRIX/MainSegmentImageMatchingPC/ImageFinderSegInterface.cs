/*
 * Keeps one HarrSegment built on the given RichTextBox and hands 1:1 image comparisons straight to
 * it. The Results_1N it returns comes back unchanged.
 */
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.HarrSegment;
using Peldador.TransApplet80.Results_1N80;
using System.Drawing;
using System.Windows.Forms;
using Peldador.TransApplet80.GUI;


namespace MainFullImageMatchingPC
{
    internal class ImageFinderSegInterface
    {

        internal HarrSegment smallSegment;
        public ImageFinderSegInterface(RichTextBox richTextBox1)
        {
            smallSegment = new HarrSegment(richTextBox1);
        }

        /// <summary>
        /// Passes both bitmaps, the name, path and ID strings, and the PictureBox through as they
        /// are.
        /// </summary>
        internal Results_1N match11(System.Drawing.Bitmap b1, System.Drawing.Bitmap b2, string theName, string thePath, string theID, PictureBox pictureBox4)
        {
            return smallSegment.match11(b1, b2, theName, thePath, theID, pictureBox4);
        }
    }
}
