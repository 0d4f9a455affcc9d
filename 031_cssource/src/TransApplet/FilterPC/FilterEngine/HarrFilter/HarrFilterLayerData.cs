/*
 * Holds the shared state of the filter layers: the log box, one Helper80 built on it, the trainer
 * and the 1-to-1 searcher that both write through that Helper80, and the canTrain and canMatch
 * flags that the train and match calls check.
 */
using System.Windows.Forms;

namespace Peldador.TransApplet80.HarrFilter
{
    /**
	 *  HarrFilterLayerData.cs                         03/06/2017
	 *  =====================
	 *  1. Prepare the netural data structure.
	 * 
	 */
    class HarrFilterLayerData
    {
        RichTextBox richTextBox1;

        internal SegmentTrain segTrain;
        internal SegmentSearch1To1 search11;

        internal Helper80.Helper80 h80;

        internal bool canTrain = false;
        internal bool canMatch = false;

        public HarrFilterLayerData(RichTextBox r)
        {
            this.richTextBox1 = r;
            this.h80 = new Helper80.Helper80(this.richTextBox1);

            segTrain = new SegmentTrain(h80);
            search11 = new SegmentSearch1To1(h80);
        }

        public void appendText(string s)
        {
            h80.appendText(s);
        }


    }
}
