/*
 * Sorts eight parallel int arrays in place by descending Element value using the same top-down
 * merge sort as the four-array version, carrying ElementX, ElementY, ElementEdge and the XStart,
 * XEnd, YStart and YEnd ranges along with each key. sort seeds eight private temp buffers from the
 * caller's arrays, and RecursiveSort halves ranges until single entries remain. Merge writes each
 * merged run from the temp buffers into the caller's arrays, then refreshes the temp buffers over
 * that range. Once sort returns, the getters expose the reordered arrays themselves.
 */
using System.Windows.Forms;

namespace Peldador.TransApplet80.ColorSegment {
internal class Counting80Mergesort : Abstractsort80
{
    private int[] Temparray;
    private int[] TemparrayX;
    private int[] TemparrayY;
    private int[] TemparrayEdge;
    private int[] TemparrayXStart, TemparrayYStart, TemparrayXEnd, TemparrayYEnd;
    private RichTextBox d;

    /// <summary>
    /// Range arrays arrive as XStart, YStart, XEnd, YEnd, but the base expects XStart, XEnd,
    /// YStart, YEnd, which is why the base call lists them in a different order. Each array must
    /// hold at least arraysize entries.
    /// </summary>
    internal Counting80Mergesort(int arraysize, int[] Element1,
      int[] ElementX1, int[] ElementY1, int[] Edge1,
      int[] ElementXStart1, int[] ElementYStart1, int[] ElementXEnd1, int[] ElementYEnd1, RichTextBox d1)
        : base(arraysize, Element1, ElementX1, ElementY1, Edge1, ElementXStart1, ElementXEnd1, 
          ElementYStart1, ElementYEnd1)
    {
        this.ArraySize = arraysize;

        this.Temparray = new int[this.ArraySize];
        this.TemparrayX = new int[this.ArraySize];
        this.TemparrayY = new int[this.ArraySize];
        this.TemparrayEdge = new int[this.ArraySize];
        this.TemparrayXStart = new int[this.ArraySize];
        this.TemparrayXEnd = new int[this.ArraySize];
        this.TemparrayYStart = new int[this.ArraySize];
        this.TemparrayYEnd = new int[this.ArraySize];

        d = d1;
    }

    /// <summary>
    /// Call this before using the getters, because every comparison in Merge reads the temp buffers
    /// filled here.
    /// </summary>
    public void sort()
    {
        for (int a = 0; a < this.ArraySize; a++) {
            this.Temparray[a] = this.Element[a];
            this.TemparrayX[a] = this.ElementX[a];
            this.TemparrayY[a] = this.ElementY[a];
            this.TemparrayEdge[a] = this.ElementEdge[a];
            this.TemparrayXStart[a] = this.ElementXStart[a];
            this.TemparrayXEnd[a] = this.ElementXEnd[a];
            this.TemparrayYStart[a] = this.ElementYStart[a];
            this.TemparrayYEnd[a] = this.ElementYEnd[a];
        }
        this.RecursiveSort(0, this.ArraySize);
    }

    /// <summary>
    /// For example, size 7 starting at 0 yields a left run of 3 at 0 and a right run of 4 at 3. A
    /// run of one entry needs no work.
    /// </summary>
    private void RecursiveSort(int list1, int size)
    {
        if (size > 1)
        {
            int list2 = list1 + size / 2;
            int size1 = list2 - list1;
            int size2 = size - size1;

            this.RecursiveSort(list1, size1);
            this.RecursiveSort(list2, size2);
            this.Merge(list1, size1, list2, size2);
        }
    }

    /// <summary>
    /// Combines the adjacent sorted runs [list1, list1+size1) and [list2, list2+size2), where list2
    /// equals list1+size1. All eight values of a record move together, so a key never loses its
    /// coordinates or ranges.
    /// </summary>
    private void Merge(int list1, int size1, int list2, int size2)
    {
        int marker1 = list1;
        int marker2 = list2;
        int storeplace = list1;

        while (marker1 < list1 + size1 && marker2 < list2 + size2)
        {
            // The larger key goes first, and a tie takes the right run's entry. For example, keys
            // [9,4] and [6,4] merge to 9,6,4,4, with the right run's 4 ahead of the left run's.
            if (this.Temparray[marker1] > this.Temparray[marker2])
            {
                this.Element[storeplace] = this.Temparray[(marker1)];
                this.ElementX[storeplace] = this.TemparrayX[(marker1)];
                this.ElementY[storeplace] = this.TemparrayY[(marker1)];
                this.ElementEdge[storeplace] = this.TemparrayEdge[(marker1)];
                this.ElementXStart[storeplace] = this.TemparrayXStart[(marker1)];
                this.ElementXEnd[storeplace] = this.TemparrayXEnd[(marker1)];
                this.ElementYStart[storeplace] = this.TemparrayYStart[(marker1)];
                this.ElementYEnd[storeplace] = this.TemparrayYEnd[(marker1)];
                storeplace = storeplace + 1;
                marker1 = marker1 + 1;
            }
            else
            {
                this.Element[storeplace] = this.Temparray[marker2];
                this.ElementX[storeplace] = this.TemparrayX[marker2];
                this.ElementY[storeplace] = this.TemparrayY[marker2];
                this.ElementEdge[storeplace] = this.TemparrayEdge[marker2];
                this.ElementXStart[storeplace] = this.TemparrayXStart[marker2];
                this.ElementXEnd[storeplace] = this.TemparrayXEnd[marker2];
                this.ElementYStart[storeplace] = this.TemparrayYStart[marker2];
                this.ElementYEnd[storeplace] = this.TemparrayYEnd[marker2];
                storeplace = storeplace + 1;
                marker2 = marker2 + 1;
            }
        }

        //Now one of the sides has finished, move the remainder of the other side to the temporary space

        while (marker1 < list1 + size1)
        {
            this.Element[storeplace] = this.Temparray[marker1];
            this.ElementX[storeplace] = this.TemparrayX[marker1];
            this.ElementY[storeplace] = this.TemparrayY[marker1];
            this.ElementEdge[storeplace] = this.TemparrayEdge[marker1];
            this.ElementXStart[storeplace] = this.TemparrayXStart[marker1];
            this.ElementXEnd[storeplace] = this.TemparrayXEnd[marker1];
            this.ElementYStart[storeplace] = this.TemparrayYStart[marker1];
            this.ElementYEnd[storeplace] = this.TemparrayYEnd[marker1];
            storeplace = storeplace + 1;
            marker1 = marker1 + 1;
        }
        // Only the side not exhausted by the first loop still has entries, so at most one of this
        // and the previous remainder loop runs.
        while (marker2 < list2 + size2)
        {
            this.Element[storeplace] = this.Temparray[marker2];
            this.ElementX[storeplace] = this.TemparrayX[marker2];
            this.ElementY[storeplace] = this.TemparrayY[marker2];
            this.ElementEdge[storeplace] = this.TemparrayEdge[marker2];
            this.ElementXStart[storeplace] = this.TemparrayXStart[marker2];
            this.ElementXEnd[storeplace] = this.TemparrayXEnd[marker2];
            this.ElementYStart[storeplace] = this.TemparrayYStart[marker2];
            this.ElementYEnd[storeplace] = this.TemparrayYEnd[marker2];
            storeplace = storeplace + 1;
            marker2 = marker2 + 1;
        }

        //Last step is to move the sorted list back to the temparray
        marker1 = list1;

        // Copying the merged range back to the temp buffers lets the enclosing, larger merge
        // compare sorted halves. Without it, stale pre-merge values would remain there.
        while (marker1 < list1 + size1 + size2)
        {
            this.Temparray[marker1] = this.Element[marker1];
            this.TemparrayX[marker1] = this.ElementX[marker1];
            this.TemparrayY[marker1] = this.ElementY[marker1];
            this.TemparrayEdge[marker1] = this.ElementEdge[marker1];
            this.TemparrayXStart[marker1] = this.ElementXStart[marker1];
            this.TemparrayXEnd[marker1] = this.ElementXEnd[marker1];
            this.TemparrayYStart[marker1] = this.ElementYStart[marker1];
            this.TemparrayYEnd[marker1] = this.ElementYEnd[marker1];
            marker1 = marker1 + 1;
        }
    }

    public int[] getArea()
    {
        return Element;
    }

    public int[] getX()
    {
        return ElementX;
    }

    public int[] getY()
    {
        return ElementY;
    }

    public int[] getEdge()
    {
        return ElementEdge;
    }

    /// <summary>
    /// The four range getters return the caller's own arrays, reordered by sort to match Element.
    /// </summary>
    public int[] getXStart()
    {
        return ElementXStart;
    }

    public int[] getXEnd()
    {
        return ElementXEnd;
    }

    public int[] getYStart()
    {
        return ElementYStart;
    }

    public int[] getYEnd()
    {
        return ElementYEnd;
    }
}
}
