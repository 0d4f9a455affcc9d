/*
 * Packs a neuron pattern into an ImageSignature80 whose attributes are the caller's non-zero count
 * followed by a copy of the first n values, with status 1. Bad input is reported to the display
 * and yields null.
 */
using System;
using System.Windows.Forms;

namespace Peldador.TransApplet80.NNSignatureGenerator80
{
    // The signature of a neuron pattern: attribute 0 the number of non-zero cells, then the n cells.
    public class NNSignatureGenerator80
    {
        private Helper80.Helper80 h80;

        public NNSignatureGenerator80(RichTextBox display)
        {
            h80 = new Helper80.Helper80(display);
        }

        public ImageSignature80.ImageSignature80 getSignature(int[] values, int n, int nonZero)
        {
            // n must lie in 1..values.Length. nonZero is taken as given and not counted here.
            if (values == null || n <= 0 || n > values.Length)
            {
                h80.appendText("NNSignatureGenerator80: invalid pattern!\n");
                return null;
            }
            // Example: n = 3, values {5, 0, 7}, nonZero 2 give attributes {2, 5, 0, 7}.
            int[] a = new int[n + 1];
            a[0] = nonZero;
            Array.Copy(values, 0, a, 1, n);
            ImageSignature80.ImageSignature80 s = new ImageSignature80.ImageSignature80();
            s.setSignatureAttributes(a);
            s.setStatus(1);
            return s;
        }
    }
}
