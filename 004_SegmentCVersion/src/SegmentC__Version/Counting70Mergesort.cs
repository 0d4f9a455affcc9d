/*
 * Sorts four parallel int arrays in place by descending Element value with a top-down merge sort,
 * carrying the matching ElementX, ElementY and ElementEdge entries along. sort copies the arrays
 * into private temp buffers. RecursiveSort splits ranges down to single entries, and Merge
 * combines neighbouring runs by reading the temp buffers and writing into the caller's arrays. The
 * getters return those same arrays, now reordered.
 */
using System.Windows.Forms;

namespace Peldador.TransApplet80.ColorSegment {
internal class Counting70Mergesort : Abstractsort
{
    private int[] Temparray;
    private int[] TemparrayX;
    private int[] TemparrayY;
    private int[] TemparrayEdge;
    private RichTextBox d;

    /// <summary>
    /// The temp buffers are sized from arraysize, so every passed array must hold at least that
    /// many entries or sort and Merge will index past their end.
    /// </summary>
    internal Counting70Mergesort(int arraysize, int[] Element1, int[] ElementX1, int[] ElementY1, int[] Edge1, RichTextBox d1)
        : base(arraysize, Element1, ElementX1, ElementY1, Edge1)
    {
        this.ArraySize = arraysize;

        this.Temparray = new int[this.ArraySize];
        this.TemparrayX = new int[this.ArraySize];
        this.TemparrayY = new int[this.ArraySize];
        this.TemparrayEdge = new int[this.ArraySize];

        d = d1;
    }

    /// <summary>
    /// Must run before the getters are read, because it seeds the temp buffers that every
    /// comparison in Merge reads. With ArraySize 0 or 1 nothing is reordered.
    /// </summary>
    public void sort()
    {
        for (int a = 0; a < this.ArraySize; a++) {
            this.Temparray[a] = this.Element[a];
            this.TemparrayX[a] = this.ElementX[a];
            this.TemparrayY[a] = this.ElementY[a];
            this.TemparrayEdge[a] = this.ElementEdge[a];
        }
        this.RecursiveSort(0, this.ArraySize);
    }

    /// <summary>
    /// The left half gets size/2 entries and the right half the rest. For example, size 5 at list1
    /// 0 gives a run of 2 at 0 and a run of 3 at 2. Ranges of 0 or 1 entry are already sorted.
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

    private void Merge(int list1, int size1, int list2, int size2)
    {
        int marker1 = list1;
        int marker2 = list2;
        int storeplace = list1;

        while (marker1 < list1 + size1 && marker2 < list2 + size2)
        {
            // Only a strictly greater key takes the left entry, so on equal keys the right half's
            // entry goes first. For example, merging [7] and [5] gives 7,5, and merging [3] with
            // [7,5] then gives 7,5,3.
            if (this.Temparray[marker1] > this.Temparray[marker2])
            {
                this.Element[storeplace] = this.Temparray[(marker1)];
                this.ElementX[storeplace] = this.TemparrayX[(marker1)];
                this.ElementY[storeplace] = this.TemparrayY[(marker1)];
                this.ElementEdge[storeplace] = this.TemparrayEdge[(marker1)];
                storeplace = storeplace + 1;
                marker1 = marker1 + 1;
            }
            else
            {
                this.Element[storeplace] = this.Temparray[marker2];
                this.ElementX[storeplace] = this.TemparrayX[marker2];
                this.ElementY[storeplace] = this.TemparrayY[marker2];
                this.ElementEdge[storeplace] = this.TemparrayEdge[marker2];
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
            storeplace = storeplace + 1;
            marker1 = marker1 + 1;
        }
        // The first loop stops only when one side is used up, so at most one of these two
        // remainder loops copies anything.
        while (marker2 < list2 + size2)
        {
            this.Element[storeplace] = this.Temparray[marker2];
            this.ElementX[storeplace] = this.TemparrayX[marker2];
            this.ElementY[storeplace] = this.TemparrayY[marker2];
            this.ElementEdge[storeplace] = this.TemparrayEdge[marker2];
            storeplace = storeplace + 1;
            marker2 = marker2 + 1;
        }

        //Last step is to move the sorted list back to the temparray
        marker1 = list1;

        // Without this copy-back, a larger merge would compare the unsorted values still left in
        // the temp buffers.
        while (marker1 < list1 + size1 + size2)
        {
            this.Temparray[marker1] = this.Element[marker1];
            this.TemparrayX[marker1] = this.ElementX[marker1];
            this.TemparrayY[marker1] = this.ElementY[marker1];
            this.TemparrayEdge[marker1] = this.ElementEdge[marker1];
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

}
}
