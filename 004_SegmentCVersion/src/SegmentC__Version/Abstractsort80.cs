/*
 * Widens the four-array base to eight parallel int arrays: beside the key in Element and its
 * ElementX, ElementY and ElementEdge values, each record also carries ElementXStart, ElementXEnd,
 * ElementYStart and ElementYEnd. Index i in every array belongs to the same record. The arrays are
 * held by reference, so subclasses sort the caller's data in place.
 */
namespace Peldador.TransApplet80.ColorSegment {
internal class Abstractsort80
{
    internal int[] Element;
    internal int[] ElementX;
    internal int[] ElementY;
    internal int[] ElementEdge;
    internal int[] ElementXStart;
    internal int[] ElementXEnd;
    internal int[] ElementYStart;
    internal int[] ElementYEnd;
    internal int ArraySize;

    /// <summary>
    /// Parameter order here is XStart, XEnd, YStart, YEnd, and callers must pass the range arrays
    /// in exactly that order or the fields get mixed up.
    /// </summary>
    internal Abstractsort80(int arraysize, int[] Element1, 
      int[] ElementX1, int[] ElementY1, int[] ElementEdge1,
      int[] ElementXStart1, int [] ElementXEnd1, int[] ElementYStart1, int[] ElementYEnd1)
    {
        this.ArraySize = arraysize;
        this.Element = Element1;
        this.ElementX = ElementX1;
        this.ElementY = ElementY1;
        this.ElementEdge = ElementEdge1;
        this.ElementXStart = ElementXStart1;
        this.ElementXEnd = ElementXEnd1;
        this.ElementYStart = ElementYStart1;
        this.ElementYEnd = ElementYEnd1;
    }

    /// <summary>
    /// Exchanges two records by swapping their entries in all eight arrays, so no field is left
    /// behind at the old index.
    /// </summary>
    private void swap(int[] Element, int[] ElementX, int[] ElementY, int[] ElementEdge, 
      int[] ElementXStart, int[] ElementXEnd, int[] ElementYStart,  int[] ElementYEnd, int marker1, int marker2)
    {
        int temp = Element[marker1];
        Element[marker1] = Element[marker2];
        Element[marker2] = temp;
        temp = ElementX[marker1];
        ElementX[marker1] = ElementX[marker2];
        ElementX[marker2] = temp;
        temp = ElementY[marker1];
        ElementY[marker1] = ElementY[marker2];
        ElementY[marker2] = temp;
        temp = ElementEdge[marker1];
        ElementEdge[marker1] = ElementEdge[marker2];
        ElementEdge[marker2] = temp;

        temp = ElementXStart[marker1];
        ElementXStart[marker1] = ElementXStart[marker2];
        ElementXStart[marker2] = temp;

        temp = ElementXEnd[marker1];
        ElementXEnd[marker1] = ElementXEnd[marker2];
        ElementXEnd[marker2] = temp;

        temp = ElementYStart[marker1];
        ElementYStart[marker1] = ElementYStart[marker2];
        ElementYStart[marker2] = temp;

        temp = ElementYEnd[marker1];
        ElementYEnd[marker1] = ElementYEnd[marker2];
        ElementYEnd[marker2] = temp;
    }
}
}
