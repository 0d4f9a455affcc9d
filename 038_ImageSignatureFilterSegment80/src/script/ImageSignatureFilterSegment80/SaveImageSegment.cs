/*
 * Cuts rectangles out of image files and saves each one as a 24-bit JPEG. The string overload of
 * getSegmentImage parses the coordinate texts into ints, and the int overload passes the arrays on
 * to createImages. createImages walks the image list in order. For each entry, createImageFile
 * loads the image, crops it and converts it with f.script.imagePreProcessingFilter, then writes
 * it. The run stops at the first file that fails, and files written before it stay on disk.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImagePreProcessing80;

namespace Peldador.TransApplet80.ImageSignatureFilterSegment80
{
    internal class SaveImageSegmentTOFiles
    {
        internal ImageSignatureFilterSegmentLayer f;

        /// <summary>
        /// Working bitmap, reassigned at each step of createImageFile; it holds the last image
        /// produced.
        /// </summary>
        private Bitmap bTemp;

        /// <summary>
        /// True by default; when false, searchPaging prints nothing.
        /// </summary>
        protected bool paging = true;

        public SaveImageSegmentTOFiles(ImageSignatureFilterSegmentLayer f1)
        {
            f = f1;
        }

        /// <summary>
        /// The loop length comes from the path array. A coordinate text that is missing, null or
        /// unparsable becomes 0.
        /// </summary>
        public bool getSegmentImage(string[] imageAbsolutePath, String[] IDs, String[] xs, String[] ys, String[] ws, String[] hs, String fileName)
        {
            int len = imageAbsolutePath.Length;

            int[] theXs = new int[len];
            int[] theYs = new int[len];
            int[] theWs = new int[len];
            int[] theHs = new int[len];

            for (int j = 0; j < len; j++)
            {
                // Each bare catch also catches index errors, so "15" gives 15, "abc" gives 0, and
                // an xs shorter than the path list also gives 0.
                int a = 0, b = 0, c = 0, d = 0;

                try
                {
                    a = int.Parse(xs[j]);
                }
                catch
                {
                    a = 0;
                }
                try
                {
                    b = int.Parse(ys[j]);
                }
                catch
                {
                    b = 0;
                }
                try
                {
                    c = int.Parse(ws[j]);
                }
                catch
                {
                    c = 0;
                }
                try
                {
                    d = int.Parse(hs[j]);
                }
                catch
                {
                    d = 0;
                }

                theXs[j] = a;
                theYs[j] = b;
                theWs[j] = c;
                theHs[j] = d;
            }
            return getSegmentImage(imageAbsolutePath, IDs, theXs, theYs, theWs, theHs, fileName);
        }

        /// <summary>
        /// Returns false only for a null path list or a failed createImages; the arrays are passed
        /// on unchanged.
        /// </summary>
        public bool getSegmentImage(string[] imageAbsolutePath, String[] IDs, int[] xs, int[] ys, int[] ws, int[] hs, String fileName)
        {
            if (imageAbsolutePath == null)
                return false;

            string[] localList = imageAbsolutePath;

            string[] blocksID = IDs;
            int[] blocksX = xs;
            int[] blocksY = ys;
            int[] blocksW = ws;
            int[] blocksH = hs;

            bool r = createImages(localList, blocksID, blocksX, blocksY, blocksW, blocksH, fileName);

            if (!r)
                return false;

            return true;
        }

        /// <summary>
        /// blocksID and the four coordinate arrays are indexed by i with no guard, so each must be
        /// at least as long as localList.
        /// </summary>
        public bool createImages(String[] localList, string[] blocksID, int[] blocksX, int[] blocksY, int[] blocksW, int[] blocksH, string fileName)
        {
            if (f.canPrint)
            {
                f.appendText("Run throu segment list. \n");
            }

            if (localList == null)
            {
                f.appendText("Please enter a valid image list! \n");
                return false;
            }
            
            string top = "";

            for (int i = 0; i < localList.Length; i++)
            {
                // Called with the index before each file is saved, so progress text appears at i =
                // 9, 19, 29 and so on.
                searchPaging(i, fileName);

                f.appendText("" + i + ". ");
                top = localList[i];

                f.appendText("Save segment: " + top + "\t" + blocksX[i] + "\t" + blocksY[i] + "\t" + blocksW[i] + "\t" + blocksH[i] + "\nTo: " + fileName + "\n");
                bool result = createImageFile(top, blocksID[i], blocksX[i], blocksY[i], blocksW[i], blocksH[i], fileName);
                // The first failed file ends the whole run with false, and later entries are not
                // attempted.
                if (!result)
                {
                    f.appendText("Save Image Error!\n");
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// An exception during load, crop, conversion or save is written to the layer text and
        /// returns false; a null from either filter step returns false with no message.
        /// </summary>
        private bool createImageFile(string path, string ID, int x, int y, int w, int h, string fileName)
        {
            String savedFile;

            try
            {
                bTemp = (Bitmap)Bitmap.FromFile(path);
                GC.Collect();

                bTemp = f.script.imagePreProcessingFilter.getROIImagePixel(bTemp, x, y, w, h);

                if (bTemp == null)
                    return false;

                bTemp = f.script.imagePreProcessingFilter.get24BitsImage(bTemp);

                if (bTemp == null)
                    return false;

                // fileName is a plain prefix with no separator added, so "out/", ID "A", x 10, y
                // 20, w 30, h 40 give "out/A_10_20_30_40.jpg".
                savedFile = fileName + ID + "_" + x + "_"  + y + "_"  + w + "_"  + h  + ".jpg";

                bTemp.Save(savedFile, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (Exception e)
            {
                f.appendText(e + "\n");
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// With paging on, tempi % 10 == 9 holds once per ten files, the tenth, twentieth and so
        /// on, and the text goes through setText rather than appendText.
        /// </summary>
        public void searchPaging(int tempi, string path)
        {
            if (paging && tempi % 10 == (10 - 1))
            {
                f.setText("Save To " + path + " ...\n");
            }

        }



    }
}
