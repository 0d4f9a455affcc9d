// Stand-in for the Hikvision capture wrappers (a DVR / IP camera snapshot through the vendor SDK):
// the camera is the image folder of PELDADOR_CAMERA_DIR (Peldador.Stubs.CameraFolder).
namespace HiKongImageCapture
{
    public class HiKongImageCapture
    {
        private Peldador.Stubs.CameraFolder camera = Peldador.Stubs.CameraFolder.first();
        private int playHandle = -1;

        public void setPlayHandle(int handle) { playHandle = handle; }

        public bool CapturePicture(string fileName) { return camera.capture(fileName); }
    }
}

namespace HiKongSmallImageCapture
{
    public class HiKongSmallImageCapture
    {
        private Peldador.Stubs.CameraFolder camera = Peldador.Stubs.CameraFolder.first();
        private int playHandle = -1;

        public void setPlayHandle(int handle) { playHandle = handle; }

        public bool CaptureSmallPicture(int userID, int channel, string fileName) { return camera.capture(fileName); }
    }
}
