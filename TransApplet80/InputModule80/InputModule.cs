/*
 * Lists the image files under a folder and fills an InputList80 with parallel arrays: absolute
 * path, file name, ID, folder and five key-word columns, with one entry per file at the same index
 * in each.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Peldador.TransApplet80.InputModule80
{
    // 028's InputModuleVideo for images: the image files (jpg, bmp, png, gif) of a folder and its
    // subfolders, with ID (file name without extension), name, folder and key words.
    public class InputModule
    {
        private static readonly string[] extensions = { ".jpg", ".jpeg", ".bmp", ".png", ".gif" };
        private Helper80.Helper80 h80;
        private InputList80.InputList80 iList = new InputList80.InputList80();

        public InputModule(RichTextBox display)
        {
            h80 = new Helper80.Helper80(display);
        }

        public bool setSubDirList(string cDir)
        {
            if (!Directory.Exists(cDir))
            {
                h80.appendText("Data Source fails!\n");
                return false;
            }
            string[] files = Directory.GetFiles(cDir, "*", SearchOption.AllDirectories)
                .Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            int d = files.Length;
            iList.imageAbsoultePath = files;
            iList.VideoName = files.Select(h80.getFileName).ToArray();
            // For "Cat.PNG" the name stays "Cat.PNG" and the ID is "Cat".
            iList.VideoID = iList.VideoName.Select(h80.getIDFromFileName).ToArray();
            iList.VideoPath = files.Select(h80.getDirectory).ToArray();
            // Every image gets the same five key words.
            iList.key0 = Enumerable.Repeat("key0", d).ToArray();
            iList.key1 = Enumerable.Repeat("key1", d).ToArray();
            iList.key2 = Enumerable.Repeat("key2", d).ToArray();
            iList.key3 = Enumerable.Repeat("key3", d).ToArray();
            iList.key4 = Enumerable.Repeat("key4", d).ToArray();
            // An empty folder still succeeds, leaving zero-length arrays.
            h80.appendText(cDir + ": " + d + " images\n");
            return true;
        }

        public InputList80.InputList80 getList()
        {
            return iList;
        }
    }
}
