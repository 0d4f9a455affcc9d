/*
 * Declares the contract for finding where a sample bitmap matches within a larger bitmap.
 */
using System.Drawing;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.SampleSegment
{
    public interface I_SampleSegment
    {
        Results_1N getSampleSegment(Bitmap b, Bitmap sample);
    }
}
