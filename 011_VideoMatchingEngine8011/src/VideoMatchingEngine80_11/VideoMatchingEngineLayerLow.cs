/*
 * Adds nothing of its own and only passes the engine through to the shared data base class.
 */
using System.Windows.Forms;
using Peldador.TransApplet80.VideoFingerPrint;

namespace Peldador.TransApplet80.VideoMatchingEngine80
{
    class VideoMatchingEngineLayerLow : VideoMatchingEngineLayerData
    {
        internal VideoMatchingEngineLayerLow(VideoMatchingEngine80 a1):base(a1)
        {
        }
    }
}
