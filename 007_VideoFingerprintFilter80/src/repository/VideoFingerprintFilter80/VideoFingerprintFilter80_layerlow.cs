/*
 * Adds the per-run helpers: resetting the line buffer before a run, and clearing the display
 * periodically while scanning.
 */
using System.Text;

namespace Peldador.TransApplet80.VideoFingerprintFilter80
{
    class VideoFingerprintFilterLayerLow : VideoFingerprintFilterLayerData
    {
        internal VideoFingerprintFilterLayerLow(VideoFingerprintFilter80 a1) : base(a1) { }
        public void init()
        {
            sb = null;
            sb = new System.Text.StringBuilder();
        }
        public void searchPaging(int tempi)
        {
            // With 0-based indices this fires at 9, 19, 29 and so on, clearing the display just
            // before the tenth, twentieth and later items are listed.
            if (paging && tempi % 10 == 9)
                setText("Scanning ...\n");
        }
    }
}
