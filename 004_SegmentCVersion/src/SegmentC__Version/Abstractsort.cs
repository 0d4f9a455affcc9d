/*
 * Bundles four parallel int arrays and a count so a subclass can reorder them as one set of
 * records, where index i across Element, ElementX, ElementY and ElementEdge forms one record.
 */
namespace Peldador.TransApplet80.ColorSegment {
internal class Abstractsort
{
    internal int[] Element;
    internal int[] ElementX;
    internal int[] ElementY;
    internal int[] ElementEdge;
    internal int ArraySize;

    /// <summary>
    /// Keeps the caller's array references rather than copies, so any reordering done through this
    /// object changes the caller's arrays directly.
    /// </summary>
    internal Abstractsort(int arraysize, int[] Element1, int[] ElementX1, int[] ElementY1, int[] ElementEdge1)
    {
        this.ArraySize = arraysize;
        this.Element = Element1;
        this.ElementX = ElementX1;
        this.ElementY = ElementY1;
        this.ElementEdge = ElementEdge1;
    }

    /// <summary>
    /// Exchanges positions marker1 and marker2 in all four arrays at once, so each record's values
    /// stay aligned.
    /// </summary>
    private void swap(int[] Element, int[] ElementX, int[] ElementY, int[] ElementEdge, int marker1, int marker2)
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
    }
}
}
