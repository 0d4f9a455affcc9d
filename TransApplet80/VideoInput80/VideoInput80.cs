namespace Peldador.TransApplet80.VideoInput80
{
    // 018 and 021 name 033's video-file input Peldador.TransApplet80.VideoInput80.VideoInput80.
    public class VideoInput80 : Peldador.TransApplet80.FlvInputA80.VideoInput80
    {
        public VideoInput80()
        {
        }
    }
}
