/*
 * Labels connected foreground regions of a row-major pixel grid, measures each region and reports
 * the results as text. processing walks connectArray and writes region labels into countingArray,
 * merging labels whenever two already-labelled neighbours disagree; processingEdge4 or
 * processingEdge8 then build a perimeter map in edgeArray from those labels. initStatistics,
 * dataStatistics and dataStatisticsEdge accumulate per-label pixel counts, coordinate sums,
 * bounding boxes and perimeter counts, sizeCut drops small labels, resultsStatistics turns totals
 * into counts and centroids, and sortStatistics packs the surviving labels into the Final arrays.
 * Pixels are indexed as i + new_w * j and per-label loops run over labels 0..theCount, so new_w,
 * new_h and theCount must match the arrays currently held.
 */
using System;
using System.Text;

namespace Peldador.TransApplet80.ColorSegment
{

	internal class ConnectionSegmentLayerData
	{

    internal ColorSegment a;
    /// <summary>
    /// toString returns an empty string unless status is true.
    /// </summary>
    internal bool canPrint, status;
    internal int nObject;
    internal int maxSize, minSize, avgSize;
    internal int maxIndex, minIndex;
    internal int area;
    internal int[] inputArray;
    internal int[] inputArrayX;
    internal int[] inputArrayY;
    /// <summary>
    /// Width and height behind every index i + new_w * j; in a 10-wide grid, pixel (3,2) is index
    /// 23.
    /// </summary>
    internal int new_w, new_h;
    internal int sum;
    private global::System.Drawing.Bitmap b;

    internal int originalW, originalH;

    internal int[] binaryArray;
    /// <summary>
    /// Foreground map read by processing; any nonzero value counts as foreground.
    /// </summary>
    internal int[] connectArray;
    internal int connectThreshold = 1;
    /// <summary>
    /// sizeCut unflags labels with fewer pixels than this; with 10, a 9-pixel region is dropped and
    /// a 10-pixel region kept.
    /// </summary>
    internal int areaThreshold = 10;
    /// <summary>
    /// Region label per pixel: 0 is background, labels start at 1.
    /// </summary>
    internal int[] countingArray;
    /// <summary>
    /// Same labels as countingArray, but only on perimeter pixels; every other pixel is 0.
    /// </summary>
    internal int[] edgeArray;
    /// <summary>
    /// 1 marks a live label; cleared when the label is merged away or cut by size.
    /// </summary>
    internal int[] flagArray;
    internal int[] sizeArray;
    internal int[] sizeArrayEdge;
    /// <summary>
    /// Hold coordinate sums until resultsStatistics divides them by sizeArray into centroids.
    /// </summary>
    internal int[] xArray;
    internal int[] yArray;
    internal int[] xStartArray;
    internal int[] yStartArray;
    internal int[] xEndArray;
    internal int[] yEndArray;
    /// <summary>
    /// One entry per surviving object, indexed 0..nObject-1, filled by sortStatistics.
    /// </summary>
    internal int[] sizeArrayFinal;
    internal int[] sizeArrayEdgeFinal;
    internal int[] xArrayFinal;
    internal int[] yArrayFinal;
    internal int[] xStartArrayFinal;
    internal int[] xEndArrayFinal;
    internal int[] yStartArrayFinal;
    internal int[] yEndArrayFinal;
    /// <summary>
    /// Highest label processing can issue is ARRAYSIZE - 1; once reached, further new regions share
    /// that label.
    /// </summary>
    internal int ARRAYSIZE = 1000;
    internal ColorPixelArrays cArray;

    /// <summary>
    /// Highest label issued so far; per-label loops run from 0 to theCount inclusive, so the
    /// per-label arrays need theCount + 1 entries.
    /// </summary>
    internal int theCount;

    public ConnectionSegmentLayerData(ColorSegment d)
    {
        a = d;
        cArray = new ColorPixelArrays();
    }

    /// <summary>
    /// Keeps the caller's array reference and the dimensions; on null it returns false and leaves
    /// the previous input in place. The dimensions are not checked against the array length.
    /// </summary>
    public bool setInputData(int[] inputArray1, int new_w1, int new_h1)
    {
        if(inputArray1 == null) return false;
        inputArray = inputArray1;
        new_w = new_w1;
        new_h = new_h1;

        return true;
    }
    /*
    ** ============================
    ** Double array printing area
    */
    internal void printArray(int[] theArray)
    {
        if(theArray==null)
        {
            return;
        }
        // Writes a header, then new_h rows of new_w values with no separator between values.
        StringBuilder sb=new StringBuilder();
        sb.Append("w, h = "+new_w+" "+new_h+"\n");
        for(int j=0;j<new_h;j++)
        {
            for(int i=0;i<new_w;i++)
            {
                sb.Append(""+theArray[i+new_w*j]);
            }
            sb.Append("\n");
        }
        appendText(sb.ToString());
        
    }

    internal void printArray1(int[] theArray)
    {
        if(theArray==null)
        {
            return;
        }
        // Same grid as printArray, with a space before each value and no header line.
        StringBuilder sb=new StringBuilder();
        for(int j=0;j<new_h;j++)
        {
            for(int i=0;i<new_w;i++)
            {
                sb.Append(" "+theArray[i+new_w*j]);
            }
            sb.Append("\n");
        }
        appendText(sb.ToString());

    }


    internal void printBinaryArray()
    {
          if(binaryArray==null)
        {
            return;
        }
       
      
       // area holds the total of kept pixels only after sortStatistics has run.
       printArray(binaryArray);
       
       appendText("Area = "+area+"\n");
    }
    internal void printConnectArray()
    {
          if(connectArray==null)
        {
            return;
        }
       
       
       printArray(connectArray);
       
       appendText(" (w, h) = "+new_w+" "+new_h+" Area = "+area+"\n");
    }

    protected bool initStatistics()
    {
        try
        {
            // Starts are set to new_w/new_h and ends to 0 so a label's first pixel in
            // dataStatistics sets both by min/max; a first pixel at x = 5 makes xStart and xEnd
            // both 5. Must run after labelling fixes theCount and before dataStatistics.
            int i;
            for(i = 0; i <=theCount; i++)
            {
                sizeArray[i] = 0;
                sizeArrayEdge[i] = 0;
                xArray[i] = 0;
                yArray[i] = 0;

                xStartArray[i] = new_w;
                yStartArray[i] = new_h;
                xEndArray[i] = 0;
                yEndArray[i] = 0;
            }
        }
        catch (ArgumentOutOfRangeException e)
        {
            setText(e.ToString() + "\n");
            return false;
        }
        return true;
    }

    protected bool dataStatistics()
    {
        try
        {

            int j, i;
            int count;
            // Scans interior pixels only, the same range processing labels. For label 3 on pixels
            // (2,1), (4,1) and (3,2): size 3, x sum 9, y sum 4, box x 2..4 and y 1..2.
            for (j = 1; j < new_h - 1; j++)
            {
                for (i = 1; i < new_w - 1; i++)
                {
                    count = countingArray[i + new_w * j];
                    if (count > 0)
                    {
                        // Only labels that still own pixels reach this line; labels merged away no
                        // longer appear in countingArray.
                        flagArray[count] = 1;
                        sizeArray[count]++;
                        xArray[count] += i;
                        yArray[count] += j;

                        if (i < xStartArray[count]) xStartArray[count] = i;
                        if (j < yStartArray[count]) yStartArray[count] = j;
                        if (i > xEndArray[count]) xEndArray[count] = i;
                        if (j > yEndArray[count]) yEndArray[count] = j;
                    }
                }

            }

        }
        catch (ArgumentOutOfRangeException e)
        {
            setText(e.ToString() + "\n");
            return false;
        }
        return true;
    }

    internal bool dataStatisticsEdge()
    {
        // Counts perimeter pixels per label into sizeArrayEdge and skips labels past its length.
        // It never zeroes sizeArrayEdge, so initStatistics must run first.
        if(edgeArray == null)
        {
            setText(" No Perimeter array!\n");
            return false;
        }

        try
        {

            int j, i;

            int count;

            for (j = 1; j < new_h - 1; j++)
            {
                for (i = 1; i < new_w - 1; i++)
                {
                    count = edgeArray[i + new_w * j];
                    if ((count > 0) && (count <sizeArrayEdge.Length))
                    {
                        sizeArrayEdge[count]++;
                    }
                }

            }

        }
        catch (Exception e)
        {
            setText(e.ToString() + "\n");
            return false;
        }
        return true;

    }

    protected bool sizeCut()
    {
        try
        {
            int i;

            // Label 0 never receives pixels in dataStatistics, so its size stays 0 and any
            // positive areaThreshold unflags it.
            for (i = 0; i <= theCount; i++)
            {
                if (sizeArray[i] < areaThreshold)
                {
                    flagArray[i]= 0;
                }

            }


        }
        catch (ArgumentOutOfRangeException e)
        {
            setText(e.ToString() + "\n");
            return false;
        }
        return true;

    }

    protected bool resultsStatistics()
    {
        try
        {
            // minSize is seeded with 10000 and only lowered by flagged sizes; with no objects it
            // stays 10000 while avgSize is set to 0.
            nObject = 0;
            maxSize = 0;
            minSize = 10000;
            avgSize = 0;
            int i;
            for (i = 0; i <= theCount; i++)
            {
                if (flagArray[i] == 1)
                {
                    nObject++;
                    maxSize = Math.Max(maxSize, sizeArray[i]);
                    minSize = Math.Min(minSize, sizeArray[i]);
                    avgSize += sizeArray[i];
                    // Integer division turns sums into centroids: sums 9 and 4 over 3 pixels give
                    // (3,1). Running this method twice would divide the centroids again.
                    if (sizeArray[i] > 0)
                    {
                        xArray[i] /= sizeArray[i];
                        yArray[i] /= sizeArray[i];
                    }
                }
            }
            if (nObject > 0)
            {
                avgSize /= nObject;
            }
            else
            {
                avgSize = 0;
            }



        }
        catch (ArgumentOutOfRangeException e)
        {
            setText(e.ToString() + "\n");
            return false;
        }
        return true;


    }

    protected bool sortStatistics()
    {
        try
        {
           
                // Sized by nObject from resultsStatistics; the flags must be unchanged since then,
                // or the copy loop fills a different number of slots.
                sizeArrayFinal = new int[nObject];
                sizeArrayEdgeFinal = new int[nObject];
                xArrayFinal = new int[nObject];
                yArrayFinal = new int[nObject];
                xStartArrayFinal = new int[nObject];
                xEndArrayFinal = new int[nObject];
                yStartArrayFinal = new int[nObject];
                yEndArrayFinal = new int[nObject];

                int j = 0;
                area = 0;
                int i;
                // Copies the flagged labels in ascending label order and totals their pixels into
                // area.
                for (i = 0; i <= theCount; i++)
                {
                    if (flagArray[i] == 1)
                    {
                        sizeArrayFinal[j] = sizeArray[i];
                        sizeArrayEdgeFinal[j] = sizeArrayEdge[i];
                        xArrayFinal[j] = xArray[i];
                        yArrayFinal[j] = yArray[i];
                        xStartArrayFinal[j] = xStartArray[i];
                        xEndArrayFinal[j] = xEndArray[i];
                        yStartArrayFinal[j] = yStartArray[i];
                        yEndArrayFinal[j] = yEndArray[i];

                        area += sizeArray[i];
                        j++;
                    }
                }

                // The eight Final arrays and the text box from a.h80 go to Counting80Mergesort,
                // and sort() works on those same arrays, so their order afterwards comes from that
                // call.
                Counting80Mergesort merge = new Counting80Mergesort(nObject, sizeArrayFinal, xArrayFinal, yArrayFinal, sizeArrayEdgeFinal, xStartArrayFinal, xEndArrayFinal, yStartArrayFinal, yEndArrayFinal, a.h80.getRichTextBox());
                merge.sort();
            

        }
        catch (ArgumentOutOfRangeException e)
        {
            setText(e.ToString() + "\n");
            return false;
        }
        return true;

    }

    protected bool processing(int i, int j)
    {
        // Reads row j-1 and column i-1, so calls need i and j of at least 1, in row-major order;
        // the neighbours above and to the left must already hold their labels.
        if (connectArray[i + new_w * j] == 0)
        {
            countingArray[i + new_w*j]=0;
            return true;
        }
        // Only the four neighbours already visited in a row-major scan are read.
        int tleft = countingArray[i - 1 + new_w * (j - 1)];
        int top = countingArray[i + new_w * (j - 1)];
        int tright = countingArray[i + 1 + new_w * (j - 1)];
        int left = countingArray[i - 1 + new_w * j];


        //upper left
        merge(tleft, top, i, j);
        // Each merge rewrites countingArray, so the neighbour labels are read again before the
        // next pair is compared.
        tleft = countingArray[i - 1 + new_w * (j - 1)];
        top = countingArray[i + new_w * (j - 1)];
        tright = countingArray[i + 1 + new_w * (j - 1)];
        left = countingArray[i - 1 + new_w * j];
        merge(tleft, tright, i, j);
        tleft = countingArray[i - 1 + new_w * (j - 1)];
        top = countingArray[i + new_w * (j - 1)];
        tright = countingArray[i + 1 + new_w * (j - 1)];
        left = countingArray[i - 1 + new_w * j];
        merge(tleft, left, i, j);
        tleft = countingArray[i - 1 + new_w * (j - 1)];
        top = countingArray[i + new_w * (j - 1)];
        tright = countingArray[i + 1 + new_w * (j - 1)];
        left = countingArray[i - 1 + new_w * j];
        merge(top, tright, i, j);
        tleft = countingArray[i - 1 + new_w * (j - 1)];
        top = countingArray[i + new_w * (j - 1)];
        tright = countingArray[i + 1 + new_w * (j - 1)];
        left = countingArray[i - 1 + new_w * j];
        merge(top, left, i, j);
        tleft = countingArray[i - 1 + new_w * (j - 1)];
        top = countingArray[i + new_w * (j - 1)];
        tright = countingArray[i + 1 + new_w * (j - 1)];
        left = countingArray[i - 1 + new_w * j];
        merge(tright, left, i, j);

        // After the merges every nonzero neighbour carries one label, so the first nonzero one in
        // this order is taken.
        if (tleft > 0)
        {
            countingArray[i + new_w*j] = tleft;
        }
        else if (top > 0)
        {
            countingArray[i + new_w*j] = top;
        }
        else if (tright > 0)
        {
            countingArray[i + new_w*j] = tright;
        }
        else if (left > 0)
        {
            countingArray[i + new_w*j] = left;
        }
        else
        {
            // No labelled neighbour starts a new region. With ARRAYSIZE 1000 and theCount at 999,
            // theCount stays 999 and the new region shares label 999.
            theCount++;
            if (theCount > (ARRAYSIZE - 1))
            {
                theCount = (ARRAYSIZE - 1);
            }
            flagArray[theCount] = 1;
            countingArray[i + new_w*j] = theCount;
        }
        return true;
    }

    private bool merge(int a, int b, int iL, int jL)
    {

        // Does nothing when either label is background or both are already equal. The parameter a
        // hides the field a inside this method.
        if (a == 0) return true;
        if (b == 0) return true;
        if (a == b) return true;
        int j, i;
        // Relabels b as a in every fully scanned row, then in the current row up to iL; pixels
        // after it are not labelled yet. merge(2, 5, ...) turns every visited 5 into 2 and unflags
        // label 5.
        for (j = 1; j < jL; j++)
        {
            for (i = 1; i < new_w; i++)
            {
                if (countingArray[i + new_w * j] == b)
                {
                    countingArray[i + new_w * j] = a;
                }
            }
        }

        for (j = jL; j <= jL; j++)
        {
            for (i = 1; i <= iL; i++)
            {
                if (countingArray[i + new_w * j] == b)
                {
                    countingArray[i + new_w * j] = a;
                }
            }
        }
        flagArray[b] = 0;
        return true;


    }

    internal void printCountingArray()
    {
        if (countingArray == null)
        {
            return;
        }
        printArray1(countingArray);

    }

    protected bool processingEdge8(int i, int j)
    {
        // Reads the row below, so countingArray must be complete and i, j must stay between 1 and
        // the size minus 2.
        if (countingArray[i + new_w * j] == 0)
        {
            edgeArray[i + new_w*j] = 0;
            return true;
        }
        int[] w = new int[8];
        w[0] = countingArray[i - 1 + new_w * (j - 1)];
        w[1] = countingArray[i + new_w * (j - 1)];
        w[2] = countingArray[i + 1 + new_w * (j - 1)];
        w[3] = countingArray[i - 1 + new_w * j];
        w[4] = countingArray[i + 1 + new_w * j];
        w[5] = countingArray[i - 1 + new_w * (j + 1)];
        w[6] = countingArray[i + new_w * (j + 1)];
        w[7] = countingArray[i + 1 + new_w * (j + 1)];

        int total = 0;
        for (int m = 0; m < 8; m++)
        {
            if (w[m] > 0)
            {
                total++;
            }
        }
        // A labelled pixel with 1 to 7 labelled neighbours is perimeter and keeps its label; 0
        // means isolated and 8 means interior, both cleared. A pixel on a straight top edge has 5
        // labelled neighbours and is kept.
        if (total == 0)
        {
            edgeArray[i + new_w * j] = 0;
        }
        else if (total == 8)
        {
            edgeArray[i + new_w * j] = 0;
        }
        else
        {
            edgeArray[i + new_w * j] = countingArray[i + new_w * j];
        }

        return true;
    }

    protected bool processingEdge4(int i, int j)
    {
        // Same rule over the four direct neighbours: a corner pixel with 2 labelled neighbours is
        // kept, and a lone pixel is cleared. A neighbour counts even when its label differs.
        if (countingArray[i + new_w * j] == 0)
        {
            edgeArray[i + new_w*j] = 0;
            return true;
        }
        int[] w = new int[4];
        w[0] = countingArray[i + new_w * (j - 1)];
        w[1] = countingArray[i - 1 + new_w * j];
        w[2] = countingArray[i + 1 + new_w * j];
        w[3] = countingArray[i + new_w * (j + 1)];


        int total = 0;
        for (int m = 0; m < 4; m++)
        {
            if (w[m] > 0)
            {
                total++;
            }
        }
        if (total == 0)
        {

            edgeArray[i + new_w * j] = 0;
        }
        else if (total == 4)
        {
            edgeArray[i + new_w*j] = 0;
        }
        else
        {
            edgeArray[i + new_w * j] = countingArray[i + new_w * j];
        }

        return true;
    }

    internal void printEdgeArray()
    {
        if (edgeArray == null)
        {
            return;
        }
        printArray1(edgeArray);
    }

    internal string toString()
    {

   
        // Rows come from the Final arrays, so sortStatistics must have run; the ID column is the
        // position after sorting, not the region label.
        StringBuilder buffer = new StringBuilder();
        if(!status) return buffer.ToString();
        buffer.Append("Count = " + nObject + "\n");
        buffer.Append("Max Area = " + maxSize + "\n");
        buffer.Append("Min Area = " + minSize + "\n");
        buffer.Append("Avg Area = " + avgSize + "\n");
        buffer.Append("Total Area = " + area + "\n");
        buffer.Append("x range = [0, " + new_w + ")\n");
        buffer.Append("y range = [0, " + new_h + ")\n");
        buffer.Append("ID\tArea\tX\tY\n");
        for (int i = 0; i < nObject; i++)
        {
            buffer.Append("" + i + "\t" + sizeArrayFinal[i] + "\t" + xArrayFinal[i] + "\t" + yArrayFinal[i] + "\n");


        }

        return buffer.ToString();
    }

    internal void printResults()
    {
        // Writes the result summary and the per-object rows through appendText, one piece at a
        // time.
        appendText("Count = " + nObject + "\n");
        appendText("Max Area = " + maxSize + "\n");
        appendText("Min Area = " + minSize + "\n");
        appendText("Avg Area = " + avgSize + "\n");
        appendText("Total = " + avgSize + "\n");
        appendText("x range = [0, " + new_w + ")\n");
        appendText("y range = [0, " + new_h + ")\n");
        appendText("ID\tArea\tX\tY\tLength\n");
        for (int i = 0; i < nObject; i++)
        {
            appendText("" + i + "\t" + sizeArrayFinal[i] + "\t" + xArrayFinal[i] + "\t" + yArrayFinal[i] + "\n");


        }


    }

    internal void printResults_old()
    {

        // Lists raw region labels from the unpacked per-label arrays, one line per flagged label.
        appendText("Count = " + nObject + "\n");
        appendText("Max Size = " + maxSize + "\n");
        appendText("Min Size = " + minSize + "\n");
        appendText("Avg Size = " + avgSize + "\n"); 
        appendText("x range = [0, " + new_w + ")\n");
        appendText("y range = [0, " + new_h + ")\n");
        appendText("ID\tSiz\tX\tY\n");
        for (int i = 0; i <= theCount; i++)
        {
            if (flagArray[i] == 1)
            {
                appendText("" + i + "\t" + sizeArray[i] + "\t" + xArray[i] + "\t" + yArray[i] + "\n");
            }

        }

    }
    internal void appendText(String s)
    {
        // Forwards to a.h80.appendText; setText below forwards to a.h80.setText and carries the
        // error messages from the statistics methods.
        a.h80.appendText(s);
    }
    internal void setText(String s)
    {
        a.h80.setText(s);
    }


	}
} // end namespace
