/*
 * Holds the state shared by the segment-layer classes: the attached filters, the accumulated and
 * per-segment result lists, one Overlap calculator and a helper bound to the output RichTextBox.
 * All text output passes through appendText.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using Peldador.TransApplet80.HarrFilter;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.Helper80;
namespace Peldador.TransApplet80.HarrSegment
{
    class HarrSegmentLayerData
    {
        /// <summary>
        /// Off by default; when true, the overlap pass logs every comparison it makes.
        /// </summary>
        internal bool canPrint = false;
        /// <summary>
        /// A single Overlap instance is reused, and each getPercentage call overwrites the boxes it
        /// stores.
        /// </summary>
        internal Overlap ov = new Overlap();
        private RichTextBox richTextBox1;
        internal HarrFilter.HarrFilter hFilter;
        internal ImageSignatureFilter80.ImageSignatureFilter sigFilter;
        internal NeuralFilter80.NeuralFilter nnf;
        internal Results_1N80.Results_1N results_1N;
        internal Results_1N80.Results_1N temp_1N;
        internal Helper80.Helper80 h80;
        internal PictureBox pictureBox1;
        public HarrSegmentLayerData(RichTextBox r)
        {
            richTextBox1 = r;
            hFilter = new HarrFilter.HarrFilter(richTextBox1);
            h80 = new Peldador.TransApplet80.Helper80.Helper80(richTextBox1);
        }
        public void appendText(string s)
        {
            h80.appendText(s);
        }
    }
}
