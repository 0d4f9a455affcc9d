/*
 * Runs the signature pipeline for one bitmap over the shared image packet: preprocessing, image
 * processing and normalization from the base class, then attribute lookup through ToAttributor.
 * Each step must succeed before the next one runs; a failure stores a negative step code in
 * errorCode and returns null. The attribute source is created here with the owner's display and
 * packet, and ToAttributor reads it and the selected filter back from this layer.
 */
using System;

namespace Peldador.TransApplet80.VideoSignatureGenerator80
{
    class VideoSignatureGeneratorLayer : VideoSignatureGeneratorLayerLow
    {

        private int errorCode;

        //-----------------------------------------------
        internal Peldador.TransApplet80.VideoAttributor80.VideoAttributor80 attibuttes;
        internal ToAttributor toAttributor;

        public VideoSignatureGeneratorLayer(VideoSignatureGenerator80 a1)
            : base(a1)
        {
            attibuttes = new Peldador.TransApplet80.VideoAttributor80.VideoAttributor80(a.display, a.imgpk);
            toAttributor = new ToAttributor(this);

        }


        public int[] getSignature(System.Drawing.Bitmap bImage)
        {
            // A null input yields code -1 before the packet is touched.
            if (bImage == null)
            {
                appendText("SignatureGenerator.getSignature: 1. Null Input Image!\n");
                errorCode = -1;
                return null;
            }

            // Earlier results are cleared so that a failed step cannot leave the previous image's
            // data in the packet.
            a.imgpk.imageOriginal = null;
            a.imgpk.imageProcessedBW1 = null;
            a.imgpk.imageProcessedBW2 = null;
            a.imgpk.imageProcessedColor1 = null;
            a.imgpk.imageProcessedColor2 = null;
            a.imgpk.imageOriginal = bImage;

            bool b = step2_preprocessing(bImage);   //only perform preprocessing
            if (!b)
            {
                errorCode = -2;
                appendText("SignatureGenerator.getSignature: 2. Image Preprocessing Fails!\n");
                return null;
            }

            b = step3_imageprocessing(); // perform image processing
            if (!b)
            {
                appendText("Image Processing fails!\n");
                errorCode = -3;
                return null;
            }


            // A normalization failure sets code -4 but logs nothing, unlike the earlier steps.
            b = step4_normalization();  // perform normalization
            if (!b)
            {


                errorCode = -4;

                return null;
            }
            return getTemplate();

        }



        #region ToAttributor


        public int[] getTemplate()
        {

            return toAttributor.getTemplate();
        }



        /// <summary>
        /// The signature length equals the length of the selected filter, for example 10 for filter
        /// 0 and 100 for filter 9.
        /// </summary>
        public Int32 getTeamplateSize()
        {
            return theBioFilter.Length;
        }


        #endregion


    }
}
