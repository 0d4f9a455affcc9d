/*
 * Contract for selecting a signature filter by number, listing filter names, and computing bitmap
 * signatures.
 */
using System;

namespace Peldador.TransApplet80.VideoSignatureFilter80
{
    public interface I_VideoSignatureFilter
    {

        bool setVideoSignatureFilter(int x); // default 1
        int getVideoSignatureFilter();
        String[] getSignatureFilterNames();
        int[] getSignature(System.Drawing.Bitmap b);
    }
}
