/*
 * Shared state for the layer classes, holding the filter back-reference, the line buffer filled
 * during a run, and the file writer bound to the filter's helper. Messages are forwarded to that
 * helper.
 */
using System.Text;

namespace Peldador.TransApplet80.VideoFingerprintFilter80
{
    class VideoFingerprintFilterLayerData
    {
        internal VideoFingerprintFilter80 a;
        internal System.Text.StringBuilder sb;
        internal int localListLength;
        /// <summary>
        /// When true, saveSignature_1_N also echoes its start and all collected lines.
        /// </summary>
        internal bool canPrint;
        internal abmBioLayerBioFile abmbilFile;
        /// <summary>
        /// Enables the periodic display clearing in searchPaging.
        /// </summary>
        protected bool paging = true;
        internal VideoFingerprintFilterLayerData(VideoFingerprintFilter80 a1)
        {
            a = a1;
            abmbilFile = new abmBioLayerBioFile(a.h80);
        }
        internal void appendText(string s)
        {
            a.h80.appendText(s);
        }
        internal void setText(string s)
        {
            a.h80.setText(s);
        }
    }
}
