namespace Peldador.TransApplet80.InputList80
{
    // The image-side counterpart of 014's VideoInputList: the same lists, here of image files.
    public class InputList80 : VideoInputList.VideoInputList
    {
    }
}
