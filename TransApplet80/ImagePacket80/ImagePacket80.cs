namespace Peldador.TransApplet80.ImagePacket80
{
    // 010's ImagePacket70 holds every field the 80 callers use.
    public class ImagePacket80 : Peldador.TransApplet70.ImagePacket70.ImagePacket70
    {
    }
}
