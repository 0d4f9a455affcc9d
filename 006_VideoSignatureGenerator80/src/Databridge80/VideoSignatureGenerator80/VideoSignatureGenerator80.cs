/*
 * Public entry point that wires the shared image packet and the preprocessing, processing and
 * reduction objects into one signature layer, then forwards every interface call to it.
 * getSignature hands the bitmap to the layer, which runs preprocessing, processing, normalization
 * and attribute lookup in order over the shared packet. The filter calls select, read back and
 * describe the index table that shapes the signature.
 */
using System;


namespace Peldador.TransApplet80.VideoSignatureGenerator80
{
    public class VideoSignatureGenerator80 : I_VideoSignatureGenerator
    {

        //private variables
        internal System.Windows.Forms.RichTextBox display;
        internal Peldador.TransApplet80.ImagePacket80.ImagePacket80 imgpk;
        internal Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 imgpp;
        internal Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70;
        internal Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70;
        private VideoSignatureGeneratorLayer imgSigLayer;
        internal Peldador.TransApplet80.Helper80.Helper80 h80;

        /// <summary>
        /// The collaborators must be stored and the helper created before the layer is built,
        /// because the layer constructor reads display and imgpk from this object and its methods
        /// log through h80.
        /// </summary>
        public VideoSignatureGenerator80(System.Windows.Forms.RichTextBox display1,
            Peldador.TransApplet80.ImagePacket80.ImagePacket80 imgpk1,
            Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 imgpp1,
            Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70_1,
            Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70_1)
        {
            display = display1;
            imgpk = imgpk1;
            imgpp = imgpp1;
            ip70 = ip70_1;
            rd70 = rd70_1;

            h80 = new Peldador.TransApplet80.Helper80.Helper80(display1);

            imgSigLayer = new VideoSignatureGeneratorLayer(this);


        }





        //-----------------------------getSignature-----------------------------------------------
        public int[] getSignature(System.Drawing.Bitmap bImage)
        {

            return imgSigLayer.getSignature(bImage);
        }

        /// <summary>
        /// Always reports true; the layer clamps out-of-range numbers to 0 or 9 instead of
        /// rejecting them.
        /// </summary>
        public bool setSignatureFilter(int x)
        {
            imgSigLayer.setBioFilter(x);

            return true;

        }

        public Int32 getSignatureFilter()
        {
            return imgSigLayer.getBioFilterID();
        }




        public Int32 getSignatureFilterSize()
        {
            return imgSigLayer.getBioFilterSize();
        }

        /// <summary>
        /// Returns the layer's own array, so changes made by a caller are seen by later calls.
        /// </summary>
        public String[] getSignatureFilterNames()
        {
            return imgSigLayer.BioFilterNames;
        }


    }
}
