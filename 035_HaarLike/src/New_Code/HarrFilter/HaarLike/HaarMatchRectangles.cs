using System;
using System.Collections.Generic;
using System.Drawing;

namespace Peldador.TransApplet80.HarrFilter.HaarMatchRectangles
{
    public class HaarMatchRectangles
    {
        private List<Rectangle> theList = null;
        public int transalationFactor = 1;

        public List<Rectangle> getList(int ImageW1, int ImageH1, int FeatureW1, int FeatureH1, int transalationFactor1)
        {
            theList = null;
            theList = new List<Rectangle>();

            ImageW = ImageW1;
            ImageH = ImageH1;
            FeatureW = FeatureW1;
            FeatureH = FeatureH1;
            transalationFactor = transalationFactor1;

            // filter over the image space.
            int dX = ImageW - FeatureW;
            int dY = ImageH - FeatureH;


            for (int j = 0; j <= dY; j += transalationFactor)
            {
                for (int i = 0; i <= dX; i += transalationFactor)
                {
                    Rectangle r = new Rectangle(i, j, FeatureW, FeatureH);
                    theList.Add(r);
                }
            }
            return theList;
        }

        // we want to create a virtual representation of the bitmap
        // the sample CAN (and will !) be slightly different than the target bitmap
        // so in order to make the calculation work, we create
        // a virtual bitmap that is both aligned with the sample and the target
        // this function takes care of this
        // target INTERNAL representation X
        private int InternalrepresentationX = 100;
        private int InternalrepresentationY = 100;

        public List<Rectangle> getList(int ImageW1, int ImageH1, int FeatureW1, int FeatureH1, int xImageBitmapPixels, int yImageBitmapPixels,
                                                                                               int xSampleBitmapPixels, int ySampleBitmapPixels, int transalationFactor1)
        {
            // the sample and target count as aligned
            // within a tolerance of 0.05 (5%)

            float asRatioSample = (float)xSampleBitmapPixels / (float)ySampleBitmapPixels;
            float asRatioTarget = (float)xImageBitmapPixels / (float)yImageBitmapPixels;
            if (!(Math.Abs(asRatioSample - asRatioTarget) < 0.05))
            {
                // sample and target differ in ratio
                // calculate the line sizes across in INTERNAL representation

                float pixelPerInternalRepX = (float)xImageBitmapPixels / (float)InternalrepresentationX;
                float pixelPerInternalRepY = (float)yImageBitmapPixels / (float)InternalrepresentationY;
                float sampeAsX = (float)xSampleBitmapPixels / (float)pixelPerInternalRepX;
                float sampeAsY  = (float)ySampleBitmapPixels / (float)pixelPerInternalRepY;

                // reset the list
                theList = null;
                theList = new List<Rectangle>();

                if (sampeAsX >= sampeAsY)
                {
                    // longer actoss
                    float asRatio = (float)sampeAsX / (float)sampeAsY;
                    FeatureW = (int)(FeatureH1 * asRatio);
                    FeatureH = FeatureH1;
                    
                }
                else
                {
                    // longer y
                    float asRatio = (float)sampeAsY / (float)sampeAsX;
                    FeatureW = FeatureW1;
                    FeatureH = (int)(FeatureW1 * asRatio);
                }

                ImageW = ImageW1;
                ImageH = ImageH1;

                transalationFactor = transalationFactor1;

                // filter over the image space.
                int dX = ImageW - FeatureW;
                int dY = ImageH - FeatureH;


                for (int j = 0; j <= dY; j += transalationFactor)
                {
                    for (int i = 0; i <= dX; i += transalationFactor)
                    {
                        Rectangle r = new Rectangle(i, j, FeatureW, FeatureH);
                        theList.Add(r);
                    }
                }
                return theList;
            }
            else
            {
                // they share the same ratio
                List<Rectangle >  aaa=  getList(ImageW1, ImageH1, FeatureW1, FeatureH1, transalationFactor1);
                return aaa;
            }



        }

        public int ImageW;
        public int ImageH;
        public int FeatureW;
        public int FeatureH;
    }
}
