/*
 * Computes integer signatures from bitmaps by delegating to a signature generator that the filter
 * builds in its constructor from the supplied display, image packet, preprocessing, processing and
 * reduction objects. Filter selection, size and name queries go straight to that generator.
 * Signature requests take a detour through a layer object that holds a back-reference to the
 * filter and reads its generator when called.
 */
using System;

namespace Peldador.TransApplet80.VideoSignatureFilter80
{
    class VideoSignatureFilterLayerData
    {
        internal int iVideoAttributeFilter = 0;
        /// <summary>
        /// Back-reference through which the layer reaches the filter's generator.
        /// </summary>
        internal VideoSignatureFilter80 owner;

        internal VideoSignatureFilterLayerData(VideoSignatureFilter80 owner1)
        {
            owner = owner1;
        }

        public int getVideoAttributeFilter()
        {
            return iVideoAttributeFilter;
        }

        public void setVideoAttributeFilter(int x)
        {
            iVideoAttributeFilter = x;
        }
    }

    class VideoSignatureFilterLayerLow : VideoSignatureFilterLayerData
    {
        internal VideoSignatureFilterLayerLow(VideoSignatureFilter80 owner1) : base(owner1) { }
    }

    class VideoSignatureFilterLayer : VideoSignatureFilterLayerLow
    {
        internal VideoSignatureFilterLayer(VideoSignatureFilter80 owner1) : base(owner1) { }

        public int[] getSignature(System.Drawing.Bitmap b)
        {
            // Reads owner.sigGen at call time, so the result follows whichever filter was selected
            // last.
            return owner.sigGen.getSignature(b);
        }


    }
    public class VideoSignatureFilter80: I_VideoSignatureFilter
    {

        public System.Windows.Forms.RichTextBox display;
        public Peldador.TransApplet80.ImagePacket80.ImagePacket80 imgpk;
        public Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 imgpp;
        internal Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70;
        internal Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70;
        internal Peldador.TransApplet80.VideoSignatureGenerator80.VideoSignatureGenerator80 sigGen;
        VideoSignatureFilterLayer imgSigLayer;
        internal Peldador.TransApplet80.Helper80.Helper80 h80;

        public VideoSignatureFilter80(System.Windows.Forms.RichTextBox display1, 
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
            sigGen = new Peldador.TransApplet80.VideoSignatureGenerator80.VideoSignatureGenerator80(display1, imgpk1, imgpp1, ip70_1, rd70_1);
            // Starts with filter 1, matching the default noted on the interface, before any caller
            // can change it.
            sigGen.setSignatureFilter(1);
            // Created after sigGen because the layer's getSignature dereferences owner.sigGen.
            imgSigLayer = new VideoSignatureFilterLayer(this);
            h80 = new Peldador.TransApplet80.Helper80.Helper80(display);
        }

        public bool setVideoSignatureFilter(int x)
        {
            // Returns the generator's own result unchanged; what false means is decided there.
            return sigGen.setSignatureFilter(x);
        }

        public int getVideoSignatureFilter()
        {
            return sigGen.getSignatureFilter();
        }

        public int getSignatureFilterSize()
        {
            return sigGen.getSignatureFilterSize();
        }

        public int[] getSignature(System.Drawing.Bitmap b)
        {
            // Routed through the layer, yet yields the same array as sigGen.getSignature(b).
            return imgSigLayer.getSignature(b);
        }

        public String[] getSignatureFilterNames()
        {
            return sigGen.getSignatureFilterNames();
        }

    }
}
