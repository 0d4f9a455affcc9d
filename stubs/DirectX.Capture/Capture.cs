// Stand-in for the modified DirectX.Capture library (DirectShow camera capture with an added frame
// grabber: HeFrame, FrameEvent2, GrapImg) that 017 LiveVideoInput80 uses. It is not rebuilt: each
// camera folder of PELDADOR_CAMERA_DIR (Peldador.Stubs.CameraFolder) is one video device, with an
// audio device of the same index. The preview shows the camera's current image in the control;
// GrapImg starts the live stream: while a FrameEvent2 handler is attached, the folder's images,
// in name order and round and round, go to it as frames, 25 a second, and to the preview.
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Peldador.Stubs;

namespace DirectX.Capture
{
    public class Filter
    {
        internal string folder;

        internal Filter(string folder1)
        {
            folder = folder1;
        }
    }

    public class FilterCollection
    {
        private Filter[] filters;

        internal FilterCollection(Filter[] filters1)
        {
            filters = filters1;
        }

        public int Count { get { return filters.Length; } }

        public Filter this[int index] { get { return filters[index]; } }
    }

    public class Filters
    {
        public FilterCollection VideoInputDevices;
        public FilterCollection AudioInputDevices;

        public Filters()
        {
            string[] cameras = CameraFolder.folders();
            VideoInputDevices = new FilterCollection(cameras.Select(c => new Filter(c)).ToArray());
            AudioInputDevices = new FilterCollection(cameras.Select(c => new Filter(c)).ToArray());
        }
    }

    public class Capture
    {
        public delegate void HeFrame(Bitmap frame);
        public event HeFrame FrameEvent2;

        private string folder;
        private CameraFolder camera;
        private Control preview;
        private Thread stream;

        public Capture(Filter videoDevice, Filter audioDevice)
        {
            folder = videoDevice.folder;
            camera = new CameraFolder(folder);
        }

        // before the stream runs, the current image is the camera's first
        public Control PreviewWindow
        {
            set
            {
                preview = value;
                show(new CameraFolder(folder).nextImage());
            }
        }

        public void GrapImg()
        {
            if (stream != null && stream.IsAlive) return;
            stream = new Thread(grab);
            stream.IsBackground = true;
            stream.Start();
        }

        private void grab()
        {
            HeFrame handlers;
            while ((handlers = FrameEvent2) != null)
            {
                Bitmap frame = camera.nextImage();
                if (frame != null)
                {
                    show(new Bitmap(frame));
                    handlers(frame);
                }
                Thread.Sleep(40);
            }
        }

        private void show(Bitmap b)
        {
            Control c = preview;
            if (c == null || b == null) return;
            if (c.InvokeRequired) c.BeginInvoke(new MethodInvoker(() => c.BackgroundImage = b));
            else c.BackgroundImage = b;
        }
    }
}
