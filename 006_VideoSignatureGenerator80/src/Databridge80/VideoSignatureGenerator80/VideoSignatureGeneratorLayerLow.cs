/*
 * Supplies the image steps of the signature pipeline and the logging helpers. Each step reads and
 * writes the image packet owned by the generator. Preprocessing fills the black-and-white and
 * color images from imageOriginal, image processing runs the processor on one of them, and
 * normalization runs the reduction filter and copies its arrays back into the packet. The steps
 * report success as a bool and rely on the packet fields set by the step before, so they must run
 * in order after imageOriginal is set.
 */
using System;

namespace Peldador.TransApplet80.VideoSignatureGenerator80
{
    class VideoSignatureGeneratorLayerLow : VideoSignatureGeneratorLayerData
    {

        public VideoSignatureGeneratorLayerLow(VideoSignatureGenerator80 a1)
            : base(a1)
        {
        }


        /// <summary>
        /// Works from a.imgpk.imageOriginal rather than from its parameter, so the caller must
        /// store the bitmap in the packet first.
        /// </summary>
        internal bool step2_preprocessing(System.Drawing.Bitmap bImg)
        {
            if (a.imgpk.imageOriginal == null)
            {
                appendText("Input Image fails!\n");
                return false;
            }
            try
            {
                // Both outputs are required; a null result or any exception ends the step with
                // false.
                a.imgpk.imageProcessedBW1 = a.imgpp.getPreProcessingImageBW(a.imgpk.imageOriginal);
                if (a.imgpk.imageProcessedBW1 == null)
                {
                    appendText("Image preprocessing fails!\n");
                    return false;
                }

                a.imgpk.imageProcessedColor1 = a.imgpp.getPreProcessingImageColor(a.imgpk.imageOriginal);
                if (a.imgpk.imageProcessedColor1 == null)
                {
                    appendText("Image preprocessing fails!\n");
                    return false;
                }
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }

            return true;
        }



        internal bool step3_imageprocessing()
        {
            // style 0 processes the preprocessed black-and-white image; any other value uses the
            // original bitmap.
            if (style == 0)
            {
                a.ip70.setImage(a.imgpk.imageProcessedBW1);  // processed image back
            }
            else
            {
                a.ip70.setImage(a.imgpk.imageOriginal);  // original image
            }

            bool b = a.ip70.imageProcess();

            if (!b)
            {
                appendText(a.ip70.getMessage() + "\n");
                return false;
            }

            // Fails if the black-and-white image is missing, even when processing succeeded.
            if (a.imgpk.imageProcessedBW1 == null)
            {
                return false;
            }
            return true;
        }


        internal bool step4_normalization()
        {

            // Cleared first so that a failed reduction leaves these three null; the width, height
            // and S values are not cleared and keep their previous values.
            a.imgpk.normalization = null;
            a.imgpk.normalizationX = null;
            a.imgpk.normalizationY = null;


            if (style == 0)
            {
                a.rd70.setImage(a.imgpk.imageProcessedBW1);  // processed image back
            }
            else
            {
                a.rd70.setImage(a.imgpk.imageOriginal);  // original image
            }

            bool b = a.rd70.getReductionFilterStatus();
            if (!b)
            {
                return false;
            }

            a.imgpk.normalization = a.rd70.getArray();
            a.imgpk.normalizationX = a.rd70.getArrayX();
            a.imgpk.normalizationY = a.rd70.getArrayY();
            a.imgpk.normalizationW = a.rd70.getArrayWidth();
            a.imgpk.normalizationH = a.rd70.getArrayHeight();
            a.imgpk.normalizationS = a.rd70.getS();

            return true;
        }

        /// <summary>
        /// Strips only the last extension: 'a.b.bmp' gives 'a.b'. A name with no dot, or with its
        /// only dot at index 0, is returned unchanged, so '.bmp' stays '.bmp'.
        /// </summary>
        private String getIDFromFileName(String fn) //1-12-05jul24.bmp-->1-12-05jul24
        {
            int i = fn.LastIndexOf('.');
            String s;

            if (i > 0)   //found the '.'
            {
                s = fn.Substring(0, i);
            }
            else
            {
                s = fn;
            }

            return s;
        }




        /// <summary>
        /// All logging goes through the generator's helper, which was built on the display box.
        /// </summary>
        internal void appendText(String s)
        {
            a.h80.appendText(s);
        }

        internal void setText(String s)
        {
            a.h80.setText(s);
        }


    }
}
