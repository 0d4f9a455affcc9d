/*
 * Takes a picture from the owning form, saves it as a JPEG in the form's output folder under a
 * name built from the step number modulo 20, and records the saved path. Each path goes into a
 * 20-slot ring. After inserting, the file recorded five slots earlier is deleted, then the ring
 * position advances. Any exception is written to the form's text output and reported by returning
 * false.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;

using Microsoft.Win32;



namespace MainRegionImageMatching
{
    internal class GetImage
    {
        MainRegionImageMatchingLow f;
             public GetImage(MainRegionImageMatchingLow f1)
        {
            f = f1;
        }

        /// <summary>
        /// Distance in ring slots between the newest recorded path and the one whose file is
        /// deleted.
        /// </summary>
        private int SlidingWindowLength = 5;

        internal Bitmap bTemp = null;
        internal Bitmap bTemp1 = null;

        internal string sAbsPath = null;
        internal string sAbsPath1 = null;

        //start:   For Image generation
        internal bool createImageFile(int step)
        {
            try
            {
                bTemp1 = null;

                bTemp1 = (Bitmap)f.lv63.getPicture(f.Parent);

                string folder = f.imageOutputFolder;

                string startTimeString1, startTimeString;
                startTimeString1 = "" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_"
                    + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + DateTime.Now.Millisecond / 10;

                // Steps 3, 23 and 43 all give "3.jpg", so file names repeat in a cycle of 20.
                string tmp1 = step % 20 + "";
                string tmp2 = tmp1 + ".jpg";
                string createdImage = startTimeString1 + ".jpg";

                tmp2 = f.imageOutputFolder + tmp2;

                bTemp1.Save(tmp2, System.Drawing.Imaging.ImageFormat.Jpeg);

                sAbsPath = tmp2;
                sAbsPath1 = tmp2;

                sReplaceImage = tmp2;



                //do replacement
                insertReplaceSignatureIndex();
                deleteReplaceSignatureIndex();
            
                updateReplaceSignatureIndex();


                bTemp1 = null;

                GC.Collect();

                return true;

            }
            catch (Exception e)
            {
                f.h80.appendText(e.ToString());
                return false;


            }



        }

        static int NumberOfReplaceImage = 20;
        private int ReplaceSignatureIndex = 0;

        private string sReplaceImage = "";
        private string[] ReplaceImage = new string[NumberOfReplaceImage];

        private void updateReplaceSignatureIndex()
        {
            // Wraps 19 back to 0 so the ring index stays within the array.
            ReplaceSignatureIndex = (ReplaceSignatureIndex + 1) % (NumberOfReplaceImage);

        }

        private void insertReplaceSignatureIndex()
        {

            ReplaceImage[ReplaceSignatureIndex] = sReplaceImage;



        }

        private void deleteReplaceSignatureIndex()
        {


            // Adding 20 minus 5 rather than subtracting 5 keeps the index non-negative: index 2
            // gives 17, the slot written five calls earlier. During the first five calls that slot
            // is still null, File.Exists returns false, and nothing is deleted.
            int tmpIndex = (ReplaceSignatureIndex + (NumberOfReplaceImage - SlidingWindowLength)) % (NumberOfReplaceImage);

            if (File.Exists(ReplaceImage[tmpIndex]))
            {

                File.Delete(ReplaceImage[tmpIndex]);

            }


        }

    }
}
