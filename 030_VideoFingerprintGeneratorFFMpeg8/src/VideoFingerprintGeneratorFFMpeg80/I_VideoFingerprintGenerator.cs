/*
 * Declares the entry point that fingerprint generators expose: a video file path goes in, and a
 * VideoFingerPrint80 comes back, or null when the generator gives up.
 */
using System.Windows.Forms;
using Peldador.TransApplet80.ImagePacket80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.VideoSignatureFilter80;
using Peldador.TransApplet80.VideoFingerPrint;

namespace Peldador.TransApplet80.VideoFingerprintGeneratorFFMpeg80
{
    public interface I_VideoFingerprintGenerator
    {
        VideoFingerPrint80 getFingerprint(string fileName);
        
    }
}
