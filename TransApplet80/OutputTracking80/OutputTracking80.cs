namespace Peldador.TransApplet80.OutputTracking80
{
    // 021's tracking output, handed to TrackingAuto80; Dos70 only builds it.
    public class OutputTracking80
    {
    }
}
