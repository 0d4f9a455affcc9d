namespace Peldador.TransApplet80.SmallSegment80
{
    // 015's Overlap serves the segmenters that name it SmallSegment80.Overlap.
    public class Overlap : Peldador.TransApplet80.HarrSegment.Overlap
    {
    }
}
