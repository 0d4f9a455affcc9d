/*
 * Declares the two match11 overloads that compare a key bitmap with a source bitmap; one of them
 * also takes a PictureBox.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.Results_1N80;
namespace Peldador.TransApplet80.HarrSegment
{
    interface I_HarrSegment
    {
        Results_1N match11(Bitmap bKey, Bitmap bSource,
                     string ID, string path, string name);
        Results_1N match11(Bitmap bKey, Bitmap bSource,
                     string ID, string path, string name, PictureBox p);
    }
}
