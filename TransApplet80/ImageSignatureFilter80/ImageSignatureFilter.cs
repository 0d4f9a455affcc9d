/*
 * Turns one image, or a region of it, into a 101-value ImageSignature80. getSignature(string, ...)
 * loads the file, and the short overload covers the whole bitmap; both end in the full overload.
 * That overload crops the region and fills the shared ImagePacket80 step by step. It then runs
 * ip70 and rd70 on the grey image and has the VideoAttributor80 supply the block values. Any
 * failing step returns null, logging the reason where it can.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Peldador.TransApplet80.ImageSignatureFilter80
{
    // The image signature generator, built as 006 builds a frame signature: pre-processing to grey,
    // image processing with the filters set on the ImageProcessing80, reduction, then the attributes:
    // 0 the number of "on" cells (0..10000), 1..100 VideoAttributor80's block percentages, each block widened by half a block.
    public class ImageSignatureFilter
    {
        internal const int M = 101;
        private Helper80.Helper80 h80;
        private ImagePacket80.ImagePacket80 imgpk;
        private ImagePreProcessing80.ImagePreProcessing80 imgpp;
        private ImageProcessing80.ImageProcessing80 ip70;
        private ReductionFilter80.ReductionFilter80 rd70;
        private VideoAttributor80.VideoAttributor80 attributes;

        public ImageSignatureFilter(RichTextBox display, ImagePacket80.ImagePacket80 imgpk1,
            ImagePreProcessing80.ImagePreProcessing80 imgpp1, ImageProcessing80.ImageProcessing80 ip70_1,
            ReductionFilter80.ReductionFilter80 rd70_1)
        {
            h80 = new Helper80.Helper80(display);
            imgpk = imgpk1;
            imgpp = imgpp1;
            ip70 = ip70_1;
            rd70 = rd70_1;
            attributes = new VideoAttributor80.VideoAttributor80(display, imgpk) { spread = 1 };
        }

        public ImageSignature80.ImageSignature80 getSignature(Bitmap b)
        {
            return getSignature(b, "", "", "", 0, 0, 0, 0);
        }

        public ImageSignature80.ImageSignature80 getSignature(string imageFile, string ID, int x, int y, int w, int h)
        {
            if (!File.Exists(imageFile))
            {
                h80.appendText("Cannot find image: " + imageFile + "\n");
                return null;
            }
            Bitmap b;
            try
            {
                b = new Bitmap(imageFile);
            }
            catch (ArgumentException)
            {
                h80.appendText("Cannot read image: " + imageFile + "\n");
                return null;
            }
            // The loaded bitmap is disposed once the signature is computed; the path comes with
            // its trailing separator, and the name with its extension.
            using (b)
                return getSignature(b, h80.getDirectory(imageFile), h80.getFileName(imageFile), ID, x, y, w, h);
        }

        // w, h > 0: the signature of that region of the image
        public ImageSignature80.ImageSignature80 getSignature(Bitmap b, string path, string name, string ID, int x, int y, int w, int h)
        {
            if (b == null)
            {
                h80.appendText("ImageSignatureFilter: Null Input Image!\n");
                return null;
            }
            // A zero width or height means the whole bitmap; a region lying fully outside the
            // image yields null, already logged by getROIImagePixel.
            Bitmap source = (w > 0 && h > 0) ? imgpp.getROIImagePixel(b, x, y, w, h) : b;
            if (source == null) return null;
            imgpk.imageOriginal = source;
            imgpk.imageProcessedBW1 = imgpp.getPreProcessingImageBW(source);
            ip70.setImage(imgpk.imageProcessedBW1);
            if (!ip70.imageProcess())
            {
                h80.appendText(ip70.getMessage() + "\n");
                return null;
            }
            // rd70 gets the same bitmap object that ip70 has just processed.
            rd70.setImage(imgpk.imageProcessedBW1);
            if (!rd70.getReductionFilterStatus()) return null;
            imgpk.normalization = rd70.getArray();
            imgpk.normalizationW = rd70.getArrayWidth();
            imgpk.normalizationH = rd70.getArrayHeight();
            imgpk.normalizationS = rd70.getS();
            // The normalization fields above are filled before this call; the attributor was built
            // over this same packet.
            if (!attributes.initialization()) return null;

            int[] a = new int[M];
            // Index 0 holds the reduction's on-cell count, so attributes 1..100 are blocks k =
            // 0..99 shifted by one.
            a[0] = imgpk.normalizationS;
            for (int k = 0; k < 100; k++) a[k + 1] = attributes.getAttributes(k);
            ImageSignature80.ImageSignature80 s = new ImageSignature80.ImageSignature80();
            s.setSignatureAttributes(a);
            s.setID(ID);
            s.setImagePath(path);
            s.setImageName(name);
            s.setROI(x, y, w, h);
            // Status 1 is what ImageLibrary.addSignature needs to accept the signature.
            s.setStatus(1);
            return s;
        }
    }
}
