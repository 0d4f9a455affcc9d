// Stand-in for the Dahua NetSDK .NET wrapper (a snapshot of a DVR's live-play handle): the camera
// is the image folder of PELDADOR_CAMERA_DIR (Peldador.Stubs.CameraFolder).
namespace DHNetSDK
{
    public static class DHClient
    {
        private static Peldador.Stubs.CameraFolder camera = Peldador.Stubs.CameraFolder.first();

        public static bool DHCapturePicture(int playHandle, string fileName)
        {
            return camera.capture(fileName);
        }
    }
}
