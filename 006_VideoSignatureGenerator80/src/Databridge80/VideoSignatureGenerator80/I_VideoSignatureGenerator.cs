/*
 * Contract for producing an Int32 signature from a bitmap, with calls to select a signature filter
 * by number and to query that filter's size and names.
 */
using System;

namespace Peldador.TransApplet80.VideoSignatureGenerator80
{
    public interface I_VideoSignatureGenerator
    {

        bool setSignatureFilter(int x);

        Int32 getSignatureFilter();

        //--------------------------Input and output-----------------------------------------

        Int32[] getSignature(System.Drawing.Bitmap b);


        Int32 getSignatureFilterSize();

        String[] getSignatureFilterNames();

  


    }
}
