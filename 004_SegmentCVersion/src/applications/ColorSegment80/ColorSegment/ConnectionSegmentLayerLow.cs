/*
 * Builds the per-pixel arrays behind segmentation. These are a binary mask of pixels with any
 * channel left after background removal, a connection score for each pixel, and object labels and
 * edges produced through processing and processingEdge4, followed by the per-object statistics.
 * Only interior pixels are visited, so the one-pixel border stays 0 in connectArray. getStatistics
 * sizes its arrays from theCount and runs its steps in a fixed order.
 */
namespace Peldador.TransApplet80.ColorSegment
{
	internal class ConnectionSegmentLayerLow : ConnectionSegmentLayerData
	{

    public ConnectionSegmentLayerLow(ColorSegment d)
        : base(d)
    {

    }

    internal bool setBinaryArray()
    {

        if (inputArray == null) return false;


        int size = new_w * new_h;
        // Fails when the declared width times height exceeds the channel length, since the
        // row-major index i + new_w*j would then run past the arrays.
        if (size > cArray.redArray.Length)
        {
            return false;
        }


        binaryArray = new int[cArray.redArray.Length];
        int count = 0;
        for (int i = 0; i < cArray.redArray.Length; i++)
        {
            // Background removal set cleared levels to 0 and kept the others at 1..8, so a pixel
            // counts when at least one channel survived. area is the number of such pixels.
            if (cArray.redArray[i] >= 1
              || cArray.blueArray[i] >= 1
              || cArray.greenArray[i] >= 1)
            {
                binaryArray[i] = 1;
                count++;
            }
            else
            {
                binaryArray[i] = 0;
            }
        }
        area = count;

        return true;


    }
    internal bool setConnectArray()
    {

        if (binaryArray == null) return false;



        connectArray = new int[inputArray.Length];
        for (int j = 1; j < new_h - 1; j++)
            for (int i = 1; i < new_w - 1; i++)
            {
                if (binaryArray[i + new_w * j] == 0)
                {
                    connectArray[i + new_w * j] = 0;
                }
                else
                {

                    // The score counts the pixel itself (always 1) plus each of its eight
                    // neighbours whose levels are within matchRange on every channel, giving 1..9.
                    // With connectThreshold 4, a pixel with two matching neighbours scores 3 and
                    // is cleared to 0.
                    connectArray[i + new_w * j] 
                        = 
                       cArray.colorConnected(i + new_w * j, i + new_w * j)
                     + cArray.colorConnected(i + new_w * j, i - 1 + new_w * j)
                     + cArray.colorConnected(i + new_w * j, i + 1 + new_w * j)
                     + cArray.colorConnected(i + new_w * j, i + new_w * (j - 1))
                     + cArray.colorConnected(i + new_w * j, i - 1 + new_w * (j - 1))
                     + cArray.colorConnected(i + new_w * j, i + 1 + new_w * (j - 1))
                     + cArray.colorConnected(i + new_w * j, i + new_w * (j + 1))
                        + cArray.colorConnected(i + new_w * j, i - 1 + new_w * (j + 1))
                     + cArray.colorConnected(i + new_w * j, i + 1 + new_w * (j + 1));

                    if (connectArray[i + new_w*j] < connectThreshold)
                    {
                        connectArray[i + new_w*j] = 0;
                    }


                }
            }
        return true;

    }

    internal bool setCountingArray()
    {
        if (connectArray == null) return false;


        countingArray = new int[inputArray.Length];
        flagArray = new int[ARRAYSIZE];
        edgeArray = new int[inputArray.Length];
        theCount = 0;

        for (int j = 1; j < new_h - 1; j++)
        {
            for (int i = 1; i < new_w - 1; i++)
            {
                processing(i, j);
            }
        }

        getStatistics();
        return true;
    }

    internal bool setEdgeArray()
    {
        if (countingArray == null) return false;

        for (int j = 1; j < new_h - 1; j++)
        {
            for (int i = 1; i < new_w - 1; i++)
            {
                processingEdge4(i, j);
            }
        }

        // Statistics are rebuilt after the edge pass, which replaces the figures from the earlier
        // call in setCountingArray.
        bool status = getStatistics();
        if (!status) return false;

        return true;

    }
    internal bool getStatistics()
    {
        // One slot more than theCount, so every index from 0 through theCount is valid.
        sizeArray = new int[theCount + 1];
        xArray = new int[theCount + 1];
        yArray = new int[theCount + 1];

        xStartArray = new int[theCount + 1];
        yStartArray = new int[theCount + 1];
        xEndArray = new int[theCount + 1];
        yEndArray = new int[theCount + 1];
        sizeArrayEdge = new int[theCount + 1];

        bool status = initStatistics();
        if (!status) return false;

        status = dataStatistics();
        if (!status) return false;

        status = dataStatisticsEdge();
        if (!status) return false;

        status = sizeCut();
        if (!status) return false;

        status = resultsStatistics();
        if (!status) return false;

        status = sortStatistics();
        if (!status) return false;

        // The status field is set only when every step succeeds.
        this.status = true;
        return true;

    }
	}
} // end namespace
