/*
 * Exposes the sample search to callers. The constructor stores the EntryPoint80 script, wraps the
 * given RichTextBox in a Helper80 for progress text, and creates the SampleSegmentLayer, which
 * reaches both through its parent reference. getSampleSegment passes the search bitmap and the
 * sample straight to that layer.
 */
using System.Drawing;
using System.Windows.Forms;
using Peldador.TransApplet80.EntryPoint80;
using Peldador.TransApplet80.Results_1N80;
using Results_1N = Peldador.TransApplet80.Results_1N80.Results_1N;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.SampleSegment
{
    public class SampleSegment : I_SampleSegment
    {
        public EntryPoint80.EntryPoint80 script;
        internal SampleSegmentLayer abmSeg;
        internal Helper80.Helper80 h80;

        public SampleSegment(RichTextBox dis, EntryPoint80.EntryPoint80 scripta)
        {
            script = scripta;
            h80 = new Helper80.Helper80(dis);
            abmSeg = new SampleSegmentLayer(this);
        }        

        public Results_1N getSampleSegment(Bitmap b, Bitmap sample)        
        {
            return abmSeg.getSampleSegment(b, sample);
        }
        
    }
}
