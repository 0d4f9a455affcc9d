// Stand-in support for the camera SDKs (Hikvision, Dahua, DirectShow), which are not rebuilt: a
// camera is a folder of image files, handed out one per capture in name order, round and round.
// The folders are a setting: the environment variable PELDADOR_CAMERA_DIR (several folders
// separated by the path separator are several cameras).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Peldador.Stubs
{
    internal class CameraFolder
    {
        private static readonly string[] extensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };
        private string folder;
        private int next = 0;

        internal CameraFolder(string folder1)
        {
            folder = folder1;
        }

        internal static string[] folders()
        {
            string s = Environment.GetEnvironmentVariable("PELDADOR_CAMERA_DIR");
            return string.IsNullOrEmpty(s) ? new string[0] : s.Split(Path.PathSeparator).Where(Directory.Exists).ToArray();
        }

        // the first configured camera
        internal static CameraFolder first()
        {
            string[] f = folders();
            return new CameraFolder(f.Length == 0 ? "" : f[0]);
        }

        // the next image, null when the camera has none
        internal Bitmap nextImage()
        {
            string[] files = Directory.Exists(folder)
                ? Directory.GetFiles(folder).Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal).ToArray()
                : new string[0];
            if (files.Length == 0) return null;
            using (Bitmap b = new Bitmap(files[next++ % files.Length]))
                return new Bitmap(b);
        }

        // the next image saved as a JPEG snapshot
        internal bool capture(string fileName)
        {
            Bitmap b = nextImage();
            if (b == null) return false;
            using (b) b.Save(fileName, ImageFormat.Jpeg);
            return true;
        }
    }
}
