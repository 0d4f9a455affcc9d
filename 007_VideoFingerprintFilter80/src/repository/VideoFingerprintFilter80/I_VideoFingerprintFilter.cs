/*
 * Declares the three public operations of a video fingerprint filter: return one fingerprint,
 * write one to a key file, or build a library file from many videos.
 */
using System.Windows.Forms;

namespace Peldador.TransApplet80.VideoFingerprintFilter80 {
    using VideoFingerPrint;
    using ImagePacket80;

    public interface I_VideoFingerprintFilter {
        VideoFingerPrint80 getFingerprint(string inputVideoName);
        bool getVideoKey(string inputVideoName, string outputFileName);
        bool getVideoLibrary(string[] videoPath, string fileName);
    }
}
