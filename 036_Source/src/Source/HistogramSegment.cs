/*
 * Splits a bitmap into rectangles by finding runs of non-zero values in its horizontal and
 * vertical projection profiles. A public wrapper holds the caller's image packet and its
 * preprocessing, processing and reduction-filter objects, and hands each request to a worker whose
 * base class holds the shared arrays and settings. The worker runs fixed steps in turn. It
 * preprocesses and processes the image, then reads the X and Y profiles from the reduction filter
 * and clamps them with min and max. It then finds the runs and where they end, keeps the runs
 * whose average reaches a cutoff, and turns the kept ends into start/end pairs. Finally it emits
 * one result for each X-pair/Y-pair rectangle that is large enough. Each step reads fields the
 * step before it wrote, so the order in getHistogramSegment must be kept.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.ImagePacket80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.HistogramSegment
{
    /// <summary>
    /// The tuning members below write straight into the worker's fields, so a change takes effect
    /// on the next call to getHistogramSegment.
    /// </summary>
    public class HistogramSegment : I_HistogramSegment
    {
        /// <summary>
        /// Shared with the caller: the worker stores images and profiles in this packet, so after
        /// each call it holds that run's data.
        /// </summary>
        internal ImagePacket80.ImagePacket80 imgpk;
        internal ImagePreProcessing80.ImagePreProcessing80 imgpp;
        internal ImageProcessing80.ImageProcessing80 ip70;
        internal ReductionFilter80.ReductionFilter80 rd70;
        internal Helper80.Helper80 h80;
        /// <summary>
        /// Created once in the constructor with this object as owner. It reaches back through owner
        /// to the packet and the processing objects, so those fields must be set before it is
        /// built.
        /// </summary>
        private HistogramSegmentLayer hDegLayer;

        public HistogramSegment(RichTextBox display1,
            ImagePacket80.ImagePacket80 imgpk1, ImagePreProcessing80.ImagePreProcessing80 imgpp1,
            ImageProcessing80.ImageProcessing80 ip70_1,
            ReductionFilter80.ReductionFilter80 rd70_1)
        {
            // Messages from every step go through this helper to the given text box.
            h80 = new Helper80.Helper80(display1);

            imgpk = imgpk1;
            imgpp = imgpp1;
            ip70 = ip70_1;
            rd70 = rd70_1;

            hDegLayer = new HistogramSegmentLayer(this);
        }

        /// <summary>
        /// Returns null when the input is null or any step fails. Otherwise the result set holds
        /// either one full-image entry or one entry per kept rectangle.
        /// </summary>
        public Results_1N getHistogramSegment(Bitmap b)
        {
            return hDegLayer.getHistogramSegment(b);
        }

        /// <summary>
        /// Values outside 0 to 100 are ignored and the previous threshold stays (default 1). The
        /// threshold is compared with each rectangle's share of the image area, in whole percent.
        /// </summary>
        public void setAreaThresholdInPercent(int x)
        {
            if (x >= 0 && x <= 100)
            {
                hDegLayer.areaThreshold = x;
            }
        }

        /// <summary>
        /// Profile values at or below Min are set to 0 before runs are counted, so raising it
        /// removes weak columns and rows. Setting clamps to 0..90, for example -5 stores 0 and 120
        /// stores 90.
        /// </summary>
        public int Min
        {
            get { return hDegLayer.min; }
            set
            {
                if (value < 0)
                {
                    hDegLayer.min = 0;
                }
                else
                {
                    if (value <= 90)
                    {
                        hDegLayer.min = value;
                    }
                    else
                    {
                        hDegLayer.min = 90;
                    }
                }
            }
        }

        /// <summary>
        /// Profile values at or above Max are set to 100. Setting clamps to 10..100: 5 or 10 stores
        /// 10, and 150 stores 100. Min and Max are clamped separately, so Min can end up above Max.
        /// </summary>
        public int Max
        {
            get { return hDegLayer.max; }
            set
            {
                if (value <= 10)
                {
                    hDegLayer.max = 10;
                }
                else
                {
                    if (value <= 100)
                    {
                        hDegLayer.max = value;
                    }
                    else
                    {
                        hDegLayer.max = 100;
                    }
                }
            }
        }

    }

    /// <summary>
    /// State shared by the worker layers and rebuilt on each run. xArray and yArray hold the
    /// clamped profiles. xCountArray and yCountArray first hold run end positions and later
    /// start/end pairs. xValid and yValid flag which runs passed the average test.
    /// </summary>
    internal class HistogramSegmentLayerData
    {
        /// <summary>
        /// Smallest rectangle area, in whole percent of the image, that is reported.
        /// </summary>
        internal int areaThreshold = 1;
        internal int max = 100;
        /// <summary>
        /// A run is kept only if the integer average of its profile slice is at least this value.
        /// </summary>
        internal int validCut = 5;

        internal HistogramSegment owner;

        /// <summary>
        /// When true, the steps write their intermediate arrays and averages to the text box.
        /// </summary>
        internal bool canPrint;

        /// <summary>
        /// Defaults to 0, so by default only values of 0 or less are forced to 0.
        /// </summary>
        internal int min;
        internal int[] xArray;
        internal int[] yArray;

        internal int[] xCountArray;
        internal int[] yCountArray;

        internal bool[] xValid;
        internal bool[] yValid;

        public HistogramSegmentLayerData(HistogramSegment d)
        {
            owner = d;
        }
        internal void appendText(String s)
        {
            owner.h80.appendText(s);
        }
        internal void setText(String s)
        {
            owner.h80.setText(s);
        }
    }


    /// <summary>
    /// The single pipeline steps. Most catch their own exceptions, report them through appendText
    /// and return false instead of throwing.
    /// </summary>
    internal class HistogramSegmentLayerLow : HistogramSegmentLayerData
    {
        /// <summary>
        /// Picks the image fed to processing and to the reduction filter: 0 picks the preprocessed
        /// black-and-white image, any other value the original.
        /// </summary>
        int style;

        public HistogramSegmentLayerLow(HistogramSegment d)
            : base(d)
        {
        }



        /// <summary>
        /// Reads the original image from the packet rather than from the bImg argument, so the
        /// caller must store it there first. Fills both the black-and-white and the color
        /// preprocessed images; a null from either, or an exception, ends the step with false.
        /// </summary>
        internal bool step2_preprocessing(Bitmap bImg)
        {
            if (owner.imgpk.imageOriginal == null)
            {
                appendText("Input Image fails!" + "\n");
                return false;

            }

            try
            {

                owner.imgpk.imageProcessedBW1 = owner.imgpp.getPreProcessingImageBW(owner.imgpk.imageOriginal);

                if (owner.imgpk.imageProcessedBW1 == null)
                {
                    appendText("Image preprocessing fails!" + "\n");

                    return false;
                }


                owner.imgpk.imageProcessedColor1 = owner.imgpp.getPreProcessingImageColor(owner.imgpk.imageOriginal);

                if (owner.imgpk.imageProcessedColor1 == null)
                {
                    appendText("Image preprocessing fails!" + "\n");

                    return false;
                }
            }
            catch (Exception ex)
            {
                appendText(ex + "\n");
                return false;
            }

            return true;
        }
        internal bool step3_imageprocessing()
        {
            if (style == 0)
            {
                owner.ip70.setImage(owner.imgpk.imageProcessedBW1);
            }
            else
            {
                owner.ip70.setImage(owner.imgpk.imageOriginal);
            }

            Boolean t = owner.ip70.imageProcess();

            if (t == false)
            {
                appendText(owner.ip70.getMessage() + "\n");

                return false;
            }


            // A missing black-and-white image after processing also counts as failure, since the
            // reduction step can be fed that image next.
            if (owner.imgpk.imageProcessedBW1 == null)
            {
                return false;
            }

            return true;
        }

        internal bool step4_normalization()
        {
            // Cleared first so that a failed filter run leaves no profile from an earlier image in
            // the packet.
            owner.imgpk.normalization = null;
            owner.imgpk.normalizationX = null;
            owner.imgpk.normalizationY = null;

            if (style == 0)
            {
                owner.rd70.setImage(owner.imgpk.imageProcessedBW1);
            }
            else
            {
                owner.rd70.setImage(owner.imgpk.imageOriginal);
            }

            Boolean t = owner.rd70.getReductionFilterStatus();

            if (!t)
            {
                return false;
            }

            // Copies the flat array, the X and Y profiles, their lengths and the S value into the
            // packet. The later steps here use only the X and Y profiles and their lengths.
            owner.imgpk.normalization = owner.rd70.getArray();
            owner.imgpk.normalizationX = owner.rd70.getArrayX();
            owner.imgpk.normalizationY = owner.rd70.getArrayY();
            owner.imgpk.normalizationW = owner.rd70.getArrayWidth();
            owner.imgpk.normalizationH = owner.rd70.getArrayHeight();
            owner.imgpk.normalizationS = owner.rd70.getS();

            return true;
        }

        /// <summary>
        /// Copies the profiles so that clamping leaves the packet's arrays as they were. The copy
        /// lengths come from normalizationW and normalizationH; if a profile is shorter, the index
        /// error is caught and reported as failure.
        /// </summary>
        internal bool step5_MaxMin()
        {
            try
            {
                int w = owner.imgpk.normalizationW;

                xArray = new int[w];

                int i;

                for (i = 0; i < w; i++)
                {
                    xArray[i] = owner.imgpk.normalizationX[i];
                }

                int h = owner.imgpk.normalizationH;

                yArray = new int[h];


                for (int j = 0; j < h; j++)
                {
                    yArray[j] = owner.imgpk.normalizationY[j];
                }



                // A value at or below min becomes 0, one at or above max becomes 100, and values
                // in between stay. With min 10 and max 90, [5, 40, 95, 10] becomes [0, 40, 100,
                // 0]. The min test runs first, so with min 50 and max 40 a value of 45 becomes 0.
                for (int k = 0; k < w; k++)
                {
                    if (xArray[k] <= min)
                    {
                        xArray[k] = 0;
                        continue;
                    }

                    if (xArray[k] >= max)
                    {
                        xArray[k] = 100;
                        continue;
                    }
                }

                // The same clamping, applied to the vertical profile.
                for (int m = 0; m < h; m++)
                {
                    if (yArray[m] <= min)
                    {
                        yArray[m] = 0;
                        continue;
                    }


                    if (yArray[m] >= max)
                    {
                        yArray[m] = 100;
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                appendText(ex + "\n");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Counts runs of consecutive non-zero entries among the first N values with a two-state
        /// scan, adding one on each change from zero to non-zero. Example: [0, 5, 7, 0, 0, 3] gives
        /// 2; an empty or all-zero array gives 0.
        /// </summary>
        internal int step6_Count_ilands(int[] sy,int N)
        {
            int last = 0;
            int islandcount = 0;
            for (int i = 0; i < N; i++)
            {
                int c = last;
                switch (c)
                {
                    case 0:
                        if (sy[i] != 0)
                        {
                            islandcount++;
                            last = 1;
                        }
                        else
                        {
                            last = 0;
                        }
                        break;
                    case 1:
                        if (sy[i] != 0)
                        {
                            last = 1;
                        }
                        else
                        {
                            last = 0;
                        }
                        break;
                }
            }
            return islandcount;
        }

        /// <summary>
        /// The product of the horizontal and vertical run counts is the number of rectangles the
        /// raw profiles would give. The caller returns the whole image when it is 1. A 0 from an
        /// axis with no runs leaves no kept runs, so step 9 fails and the call returns null.
        /// </summary>
        internal int step6_counting()
        {
            int xcount = step6_Count_ilands(xArray,xArray.Length);

            int ycount = step6_Count_ilands(yArray,yArray.Length);            

            int total = xcount * ycount;

            if (canPrint)
            {

                appendText("x, y, total: " + xcount + " " + ycount + " " + total + "\n");
            }

            return total;
        }

        /// <summary>
        /// Records for each run in xArray the index where it ends: the first zero after it, or the
        /// last index if the array ends inside a run. Example: [0, 40, 60, 0, 0, 10, 10] has runs
        /// ending at 3 and 6, so xCountArray becomes [3, 6]. xValid is allocated here at the same
        /// size for step 8.
        /// </summary>
        internal bool step7_NonSingletonX()
        {
            try
            {

            int x_count = step6_Count_ilands(xArray, xArray.Length);            
            int y_count= step6_Count_ilands(yArray, yArray.Length);
            // Sized by the run count, which matches the number of run ends the scan below writes.
            int aCountArraySize = x_count;
           
            xCountArray = new int[aCountArraySize];
            xValid = new bool[aCountArraySize];

            int aLast = 0;
            int aCount = 0;
            int j = 0;
            for (int i = 0; i < xArray.Length; i++)
            {
                int c = aLast;
                switch (c)
                {
                    case 0:
                        if (xArray[i] != 0)
                        {
                            aCount++;
                            aLast = 1;
                        }
                        else
                        {
                            aLast = 0;
                        }
                        break;
                    case 1:
                        if (xArray[i] == 0)
                        {
                            aLast = 0;
                            xCountArray[j] = i;
                            j++;
                        }
                        else
                        {
                            aLast = 1;
                        }
                        break;
                }
            }
            // A run that reaches the end of the array has no closing zero, so its end is set to
            // the last index.
            if (aLast == 1) xCountArray[j] = xArray.Length - 1;

            }
            catch (Exception ex)
            {
                appendText(ex + "\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The same as the X version, but scans yArray and fills yCountArray and yValid.
        /// </summary>
        internal bool step7_NonSingletonY()
        {
            try
            {


            int x_count = step6_Count_ilands(xArray, xArray.Length);            
            int y_count= step6_Count_ilands(yArray, yArray.Length);
           
            int aCountArraySize = y_count;


            yCountArray = new int[aCountArraySize];
            yValid = new bool[aCountArraySize];

            int aLast = 0;
            int aCount = 0;
            int j = 0;
            for (int i = 0; i < yArray.Length; i++)
            {
                int c = aLast;
                switch (c)
                {
                    case 0:
                        if (yArray[i] != 0)
                        {
                            aCount++;
                            aLast = 1;
                        }
                        else
                        {
                            aLast = 0;
                        }
                        break;
                    case 1:
                        if (yArray[i] == 0)
                        {
                            aLast = 0;
                            yCountArray[j] = i;
                            j++;
                        }
                        else
                        {
                            aLast = 1;
                        }
                        break;
                }
            }
            // Closes a run that reaches the end of the profile at the last index.
            if (aLast == 1) yCountArray[j] = yArray.Length - 1;


            }
            catch (Exception ex)
            {
                appendText(ex + "\n");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tests each run with the profile slice from just after the previous end up to and
        /// including its own end, so the zeros before a run count toward its average. With [0, 40,
        /// 60, 0, 0, 10, 10] and ends [3, 6], slice 0..3 sums 100 over 4 samples (average 25) and
        /// slice 4..6 sums 20 over 3 (average 6). With validCut 5 both are kept. Always returns
        /// true.
        /// </summary>
        internal bool step8_IsValid(int[] aArray, int[] aCountArray, bool[] aValid)
        {
            if (canPrint)
            {
                appendText("---------------------------" + "\n");
                for (int jj = 0; jj < aCountArray.Length; jj++)
                {
                    appendText(" " + jj + " " + aCountArray[jj] + "\n");

                }
                appendText("---------------------------" + "\n");
            }
            int aStart = 0;
            for (int i = 0; i < aCountArray.Length; i++)
            {
                if (canPrint)
                {
                    appendText(" start = " + aStart + "\n");
                    appendText(" i = " + i + "\n");
                }

                int aSampleCount = 0;
                int aCountSum = 0;
                int aAverage = 0;


                for (int j = aStart; j <= aCountArray[i]; j++)
                {
                    aSampleCount++;
                    aCountSum = aCountSum + aArray[j];

                }

                if (aSampleCount == 0)
                {
                    aAverage = 0;
                    aValid[i] = false;
                }


                // Slices with fewer than three samples are rejected whatever their values; the
                // zero-sample check above gives the same outcome.
                if (aSampleCount < 3)
                {
                    aAverage = 0;
                    aValid[i] = false;
                }
                else
                {
                    // Integer division truncates, so an average of 4.9 counts as 4 and fails the
                    // default cut of 5.
                    aAverage = aCountSum / aSampleCount;

                    if (aAverage < validCut)
                    {
                        aValid[i] = false;
                    }
                    else
                    {
                        aValid[i] = true;
                    }
                }
                if (canPrint)
                {
                    appendText("" + aAverage + "\n");
                }
                // The next slice starts right after this run's end, so the slices are contiguous
                // up to the last end.
                aStart = aCountArray[i] + 1;
            }


            return true;
        }

        /// <summary>
        /// Replaces the run-end array of the chosen axis with start/end pairs built from the ends
        /// of kept runs; flag 0 writes xCountArray and 1 writes yCountArray. With no kept runs it
        /// returns false, which makes the whole call return null.
        /// </summary>
        internal bool step9_makeArray(int[] aCountArray, bool[] aValid, int x_is_0_y_is_1)
        {
            int count = 0;
            for (int i = 0; i < aValid.Length; i++)
            {
                if (aValid[i])
                {
                    count++;
                }
            }

            if (count == 0)
            {
                return false;
            }

            int[] yyyy = new int[count];

            int[] zSlice = new int[2 * count];

            // A single kept run gives one pair from 0 to 100, so that axis is not split.
            if (count == 1)
            {
                zSlice[0] = 0;
                zSlice[1] = 100;
            }
            else
            {

                int ccc = 0;

                for (int i = 0; i < aValid.Length; i++)
                {
                    if (aValid[i])
                    {
                        yyyy[ccc++] = aCountArray[i];                        
                    }
                }

                if (canPrint)
                {
                    appendText("----------------" + "\n");
                    for (int i = 0; i < aCountArray.Length; i++)
                    {
                        appendText("" + aCountArray[i] + "\n");
                    }
                    appendText("----" + "\n");
                    for (int i = 0; i < aValid.Length; i++)
                    {
                        appendText("" + aValid[i] + "\n");
                    }
                    appendText("----" + "\n");
                    for (int i = 0; i < yyyy.Length; i++)
                    {
                        appendText("" + yyyy[i] + "\n");
                    }
                    appendText("----------------" + "\n");
                }
                // Builds 0, then each kept end except the last as its value plus one followed by
                // the value, then 100. Example: kept ends [20, 50, 80] give [0, 21, 20, 51, 50,
                // 100], which step 10 reads as (0,21), (20,51) and (50,100). The last kept end is
                // not used, and the final pair always stops at 100.
                int bbb = 0;

                zSlice[bbb++] = 0;

                for (int i = 0; i < yyyy.Length - 1; i++)
                {
                    zSlice[bbb++] = (yyyy[i] + 1);
                    zSlice[bbb++] = yyyy[i];
                }
                zSlice[zSlice.Length - 1] = 100;

            }

            if (zSlice == null)
            {
                return false;
            }

            if (x_is_0_y_is_1 == 0)
            {
                xCountArray = null;
                xCountArray = new int[zSlice.Length];

                for (int i = 0; i < zSlice.Length; i++)
                {
                    xCountArray[i] = zSlice[i];
                }


            }

            if (x_is_0_y_is_1 == 1)
            {
                yCountArray = null;
                yCountArray = new int[zSlice.Length];

                for (int i = 0; i < zSlice.Length; i++)
                {
                    yCountArray[i] = zSlice[i];
                }

            }
            return true;
        }

        /// <summary>
        /// Turns the X and Y pairs into rectangles. Each pair value is scaled as a percentage of
        /// the original image's width or height, and every X pair is combined with every Y pair.
        /// Rectangles whose area share is below areaThreshold are skipped. When both axes have one
        /// pair, the whole image is reported with score 100.
        /// </summary>
        internal Results_1N step10_results()
        {
            int total = (xCountArray.Length/2) * (yCountArray.Length/2);


            Results_1N resultx = new Results_1N();

            int width = owner.imgpk.imageOriginal.Width;
            int height = owner.imgpk.imageOriginal.Height;

            if (total == 1)
            {
                resultx.addImageID("NA");
                resultx.addImageName("NA");
                resultx.addImagePath("NA");

                resultx.addScore("100");
                resultx.addX("0");
                resultx.addY("0");
                resultx.addW(""+width);
                resultx.addH(""+height);
                resultx.addR("0");
                resultx.addS("0");

                resultx.addKey0("Key0");
                resultx.addKey1("Key1");
                resultx.addKey2("Key2");
                resultx.addKey3("Key3");
                resultx.addKey4("Key4");
                resultx.addKey5("Key5");
                resultx.addKey6("Key6");
                resultx.addKey7("Key7");
                resultx.addKey8("Key8");
                resultx.addKey9("Key9");
                

                return resultx;

            }

            for (int i = 0; i < xCountArray.Length; i += 2)
            {
                for (int j = 0; j < yCountArray.Length; j += 2)
                {

                    // Example with a 200 by 100 image, X pair (0, 31) and Y pair (0, 100): a = 0,
                    // c = 62, b = 0 and d = 100, so w = 62 and h = 100.
                    int a = (xCountArray[i] * width) / 100;
                    int b = (yCountArray[j] * height) / 100;

                    int c = (xCountArray[i + 1] * width) / 100;
                    int d = (yCountArray[j + 1] * height) / 100;

                    int w = (c - a);
                    int h = (d - b);

                    // Area share in whole percent, with the product taken in long. For the 62 by
                    // 100 rectangle in a 200 by 100 image this is 620000 / 20000 = 31.
                    int area = (int)(((long)w * h * 100) / ((long)width * height));

                    bool t = area >= areaThreshold;

                    if (t)
                    {
                        resultx.addX("" + a);
                        resultx.addY("" + b);
                        resultx.addW("" + w);
                        resultx.addH("" + h);
                        resultx.addR("0");

                        resultx.addImageID("NA");
                        resultx.addImageName("NA");
                        resultx.addImagePath("NA");

                        // The score is the area share in tenths of a percent, so the same
                        // rectangle scores 6200000 / 20000 = 310.
                        resultx.addScore(""+(((long)w*h*1000)/(width*height)));
                        resultx.addS("0");

                        resultx.addKey0("Key0");
                        resultx.addKey1("Key1");
                        resultx.addKey2("Key2");
                        resultx.addKey3("Key3");
                        resultx.addKey4("Key4");
                        resultx.addKey5("Key5");
                        resultx.addKey6("Key6");
                        resultx.addKey7("Key7");
                        resultx.addKey8("Key8");
                        resultx.addKey9("Key9");
                    }

                }
            }
            return resultx;
        }


        /// <summary>
        /// Debug dump, called only when canPrint is set. It writes the clamped X profile, the X
        /// pairs and flags, then the unclamped Y profile from the packet, the Y pairs and flags.
        /// After step 9 the pair arrays hold two entries per kept run, while the flag arrays still
        /// hold one entry per run.
        /// </summary>
        internal void print()
        {

            int x_len = owner.imgpk.normalizationW;

            appendText("w ============== " + x_len + "\n");

            for (int i = 0; i < x_len; i++)
            {
                appendText("" + xArray[i] + "\n");
            }


            appendText("x count = " + xCountArray.Length + "\n");
            for (int i = 0; i < xCountArray.Length; i++)
            {
                appendText("" + xCountArray[i] + "\n");
            }

            for (int i = 0; i < xValid.Length; i++)
            {
                appendText("" + xValid[i] + "\n");
            }


            appendText("\n\n");



            int h_len = owner.imgpk.normalizationH;

            appendText("h =========== " + h_len + "\n");

            for (int i = 0; i < h_len; i++)
            {
                appendText("" + owner.imgpk.normalizationY[i] + "\n");
            }


            appendText("y count = " + yCountArray.Length + "\n");

            for (int i = 0; i < yCountArray.Length; i++)
            {
                appendText("" + yCountArray[i] + "\n");
            }

            for (int i = 0; i < yValid.Length; i++)
            {
                appendText("" + yValid[i] + "\n");
            }

        }
    }


    /// <summary>
    /// Top layer that runs the steps in order and stops at the first failure.
    /// </summary>
    internal class HistogramSegmentLayer : HistogramSegmentLayerLow
    {

        public HistogramSegmentLayer(HistogramSegment d)
            : base(d)
        {
        }


        /// <summary>
        /// An exception from any step is caught here, written to the text box and turned into a
        /// null result.
        /// </summary>
        public Results_1N getHistogramSegment(Bitmap bImage)
        {
            try
            {

                if (bImage == null)
                {
                    return null;
                }

                // All image slots in the shared packet are cleared first, so images from a
                // previous call cannot reach the later steps after a preprocessing failure.
                owner.imgpk.imageOriginal = null;
                owner.imgpk.imageProcessedBW1 = null;
                owner.imgpk.imageProcessedBW2 = null;

                owner.imgpk.imageProcessedColor1 = null;
                owner.imgpk.imageProcessedColor2 = null;

                owner.imgpk.imageOriginal = bImage;

                bool t = step2_preprocessing(bImage);

                if (!t)
                {
                    appendText("2. Image Preprocessing Fails!" + "\n");

                    return null;
                }


                t = step3_imageprocessing();

                if (!t)
                {
                    appendText("Image Processing fails!" + "\n");

                    return null;
                }

                t = step4_normalization();

                if (!t)
                {
                    return null;
                }


                t = step5_MaxMin();

                if (!t)
                {
                    return null;
                }

                int total = step6_counting();

                Results_1N resultx = new Results_1N();

                // When the raw profiles give exactly one rectangle, the whole image is returned
                // with score 100 and steps 7 to 10 are skipped.
                if (total == 1)
                {
                    resultx.addImageID("NA");
                    resultx.addImageName("NA");
                    resultx.addImagePath("NA");

                    resultx.addScore("100");
                    resultx.addX("0");
                    resultx.addY("0");
                    resultx.addW("" + bImage.Width);
                    resultx.addH("" + bImage.Height);
                    resultx.addR("0");
                    resultx.addS("0");

                    resultx.addKey0("Key0");
                    resultx.addKey1("Key1");
                    resultx.addKey2("Key2");
                    resultx.addKey3("Key3");
                    resultx.addKey4("Key4");
                    resultx.addKey5("Key5");
                    resultx.addKey6("Key6");
                    resultx.addKey7("Key7");
                    resultx.addKey8("Key8");
                    resultx.addKey9("Key9");

                    return resultx;

                }


                // Steps 7 and 8 must run for both axes before step 9, because step 9 overwrites
                // the run-end arrays that step 8 reads.
                t = step7_NonSingletonX();

                if (!t)
                {
                    return null;
                }

                t = step7_NonSingletonY();

                if (!t)
                {
                    return null;
                }

                t = step8_IsValid(xArray, xCountArray, xValid);

                if (!t)
                {
                    return null;
                }

                t = step8_IsValid(yArray, yCountArray, yValid);

                if (!t)
                {
                    return null;
                }


                t = step9_makeArray(xCountArray, xValid, 0);

                if (!t)
                {
                    return null;
                }

                t = step9_makeArray(yCountArray, yValid, 1);

                if (!t)
                {
                    return null;
                }

                // Printing comes after step 9, so it shows pairs rather than run ends.
                if (canPrint)
                {
                    print();
                }

                return step10_results();
            }
            catch (Exception ex)
            {
                appendText(ex + "\n");
                return null;
            }
        }
    }

    /// <summary>
    /// Contract for callers that only need a bitmap split into a result set.
    /// </summary>
    interface I_HistogramSegment
    {
        Results_1N getHistogramSegment(Bitmap b);
    }
}
