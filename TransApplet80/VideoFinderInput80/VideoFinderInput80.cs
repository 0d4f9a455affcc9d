using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Peldador.TransApplet80.VideoFinderInput80
{
    // Finds the video files (030's formats) of a folder and its subfolders.
    public class VideoFinderInput80
    {
        private static readonly string[] videoExtensions = { ".avi", ".mpg", ".wma", ".mov", ".mpeg", ".wmv", ".flv" };
        private Helper80.Helper80 h80;

        public VideoFinderInput80(RichTextBox display)
        {
            h80 = new Helper80.Helper80(display);
        }

        // the absolute paths in ordinal order, null (after a message) when the folder cannot be read
        public string[] getSubDirList(string folder)
        {
            try
            {
                string[] files = Directory.GetFiles(Path.GetFullPath(folder), "*", SearchOption.AllDirectories)
                    .Where(f => videoExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).ToArray();
                Array.Sort(files, StringComparer.Ordinal);
                return files;
            }
            catch (Exception e)
            {
                h80.appendText("Cannot read the folder " + folder + ": " + e.Message + "\n");
                return null;
            }
        }
    }
}
