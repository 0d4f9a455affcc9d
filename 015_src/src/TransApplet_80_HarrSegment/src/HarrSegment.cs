/*
 * Public entry point that forwards matching calls to a HarrSegmentLayer built on the given
 * RichTextBox, and attaches the signature and neural filters that the layer uses. Filters set here
 * are stored on that one layer. The PictureBox overload of match11 stops before any work unless a
 * neural filter has been set.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.Results_1N80;
namespace Peldador.TransApplet80.HarrSegment
{
    public class HarrSegment : I_HarrSegment
    {
        private HarrSegmentLayer hLayer;
        public HarrSegment(RichTextBox r)
        {
            hLayer = new HarrSegmentLayer(r);
        }
        
        public Results_1N match11(Bitmap bKey, Bitmap bSource,
                     string ID, string path, string name)
        {
            return hLayer.match11(bKey, bSource,
                     ID, path, name);
        }
        public Results_1N match11(Bitmap bKey, Bitmap bSource,
                     string ID, string path, string name, PictureBox p)
        {
            return hLayer.match11(bKey, bSource,
                     ID, path, name, p);
        }
        /// <summary>
        /// A null filter is rejected with false and leaves any filter set earlier in place;
        /// otherwise the layer's filter is replaced.
        /// </summary>
        public bool setImageSignatureFilter(ImageSignatureFilter sigF1)
        {

if(sigF1 == null) return false; 
            hLayer.sigFilter = sigF1;
            return true;
        }
        /// <summary>
        /// Same rule as setImageSignatureFilter: null returns false and keeps the current filter.
        /// The matching path with a PictureBox needs this filter set first.
        /// </summary>
        public bool setNeuralFilter(NeuralFilter nnf1)
        {

if(nnf1 == null) return false; 
            hLayer.nnf = nnf1;
            return true;
        }
    }
}
