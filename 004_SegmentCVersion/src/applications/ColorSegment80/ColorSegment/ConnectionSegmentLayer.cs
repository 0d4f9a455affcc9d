/*
 * Drives color segmentation from an image file or bitmap down to per-object measurements read
 * through getters. start brings the image to 24bpp, records its original size, and preprocesses
 * and reduces it. It then passes the reduced array to setInputData and the red, green and blue
 * arrays to cArray, where they are quantized and stripped of each channel's background.
 * getAttributes then builds the binary, connection, counting and edge arrays in that order, each
 * stage reading the array made by the one before. The area and connection thresholds set here are
 * read by those stages.
 */
using System;

namespace Peldador.TransApplet80.ColorSegment
{
	internal class ConnectionSegmentLayer : ConnectionSegmentLayerLow
	{

    public ConnectionSegmentLayer(ColorSegment d)
        : base(d)
    {

    }

    /// <summary>
    /// Inputs of 1 or less give 1, inputs above 10000 give 0, and anything in between is kept as
    /// given.
    /// </summary>
    public void setMinAreaCut(int x)
    {
        if (x <= 1)
        {
            areaThreshold = 1;
            return;
        }
        if (x > 10000)
        {
            areaThreshold = 0;
            return;
        }

        areaThreshold = x;
    }
    public int getMinAreaCut()
    {
        return areaThreshold;
    }


    /// <summary>
    /// Clamped to 2..9 because a pixel's connection score in setConnectArray counts the pixel
    /// itself and its eight neighbours, so the score ranges from 1 to 9.
    /// </summary>
    public void setMinConnectCut(int x)
    {
        if (x <= 2)
        {
            connectThreshold = 2;
            return;
        }
        if (x >= 9)
        {
            connectThreshold = 9;
            return;
        }

        connectThreshold = x;
    }

    public int getMinConnectCut()
    {
        return connectThreshold;
    }

    public bool start(String localPath)
    {

        global::System.Drawing.Bitmap  inputImage;
        inputImage = new System.Drawing.Bitmap(((string)(localPath)));

        return start (inputImage);
    }

    public bool start(global::System.Drawing.Bitmap localImage)
    {
        if (localImage == null)
        {
            return false;
        }
        if (localImage.PixelFormat != global::System.Drawing.Imaging.PixelFormat.Format24bppRgb)
        {
            // Other pixel formats go through a.ip70.checkBitmap, and a null result from it makes
            // start return false below.
            localImage = a.ip70.checkBitmap(localImage);

        }

        if (localImage == null)
        {
            return false;
        }
        else
        {
            originalW = localImage.Width;
            originalH = localImage.Height;
        }

        localImage = a.ipp80.getPreProcessingImageColor(localImage);
       
        a.rd70.setImage(localImage);
        if (!a.rd70.getReductionFilterStatus())
        {
            return false;
        }
        bool status;
        int[] inputArray1 = a.rd70.getArray();
        int new_w1 = a.rd70.getArrayWidth();
        int new_h1 = a.rd70.getArrayHeight();

        status = setInputData (inputArray1, new_w1, new_h1);

        if (!status)
        {
            return false;
        }

        cArray.redArray = a.rd70.getArrayR();
        cArray.greenArray = a.rd70.getArrayG();
        cArray.blueArray = a.rd70.getArrayB();
        cArray.new_w = new_w1;
        cArray.new_h = new_h1;
        // The result of normalization is kept in status and is tested only after all three
        // channels have been cleared of background.
        status = cArray.normalization();

        int backValue;
        // Each channel is cleared separately, so a pixel can lose its red level while keeping
        // green and blue, and it is still marked in the binary array later.
        backValue = cArray.backgroundValue(cArray.redArray);
        cArray.getRidOffBackground(backValue, cArray.redArray);

        if (canPrint)
        {
            appendText("Red Background = " + backValue + "\n");
            appendText("Red Length = " + cArray.redArray.Length + "\n");
        }

        backValue = cArray.backgroundValue(cArray.greenArray);
        cArray.getRidOffBackground(backValue, cArray.greenArray);
        if (canPrint)
        {
            appendText("Green Background = " + backValue + "\n");
        }


        backValue = cArray.backgroundValue(cArray.blueArray);
        cArray.getRidOffBackground(backValue, cArray.blueArray);
        if (canPrint)
        {
            appendText("Blue Background = " + backValue + "\n");
        }


        if (!status)
        {
            return false;
        }

        if (canPrint)
        {
            printArray(cArray.redArray);
            appendText("\n\n");
            printArray(cArray.greenArray);
            appendText("\n\n");
            printArray(cArray.blueArray);
            appendText("\n\n");
        }
        // Runs only after cArray holds normalized, background-free channels, because
        // setBinaryArray and setConnectArray read them.
        status = getAttributes();
        if (!status) return false;

        return status;


    }

    public bool setInput1(int[] inputArray1, int new_w1, int new_h1)
    {
        setInputData(inputArray1, new_w1, new_h1);
        return getAttributes();
    }

    private bool getAttributes()
    {


        // The order matters: each stage returns false when the array from the previous stage is
        // null, and any false ends the chain.
        bool status = setBinaryArray();
        if (!status)
        {
            return false;
        }
        status = setConnectArray();

        if (!status)
        {
            return false;
        }
        status = setCountingArray();
        if (!status)
        {
            return false;
        }

        status = setEdgeArray();

        if (!status)
        {
            return false;
        }

        if (canPrint)
        {

            setText(this.toString());
            printEdgeArray();

        }
        return true;
    }

    public int getCount()
    {
        return nObject;
    }

    public int getMaxArea()
    {
        return maxSize;
    }

    public int getMinArea()
    {
        return minSize;
    }

    public int getAvgArea()
    {
        return avgSize;
    }

    public int getTotalArea()
    {
        return area;
    }

    public int getNormalizedW()
    {
        return new_w;
    }

    public int getNormalizedH()
    {
        return new_h;
    }

    public int[] getArea()
    {
        return sizeArrayFinal;
    }

    // get sizeArrayEdgeFinal
    public int[] getPerimeter()
    {
        return sizeArrayEdgeFinal;
    }

    public int[] getX()
    {
        return xArrayFinal;
    }

    public int[] getY()
    {
        return yArrayFinal;
    }


	}
} // end namespace
