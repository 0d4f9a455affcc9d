/*
 * Decides whether a path is accepted as video input. The path must be non-null, name an existing
 * file, and end in one of seven listed extensions, compared without regard to case.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Peldador.TransApplet80.VideoFingerprintGeneratorFFMpeg80
{
    public class VideoFileFormats
    {
        public VideoFileFormats()
        { }

        public bool checkVideoFormats(string sFile)
        {
            if (sFile == null) { return false; }

            if (!File.Exists(sFile)) return false;

            

            // Only the extension decides once the file exists; the file's contents are not
            // inspected.
            return isAVIFile(sFile);
        }


        private bool isAVIFile(string sFile)
        {
            // Upper-casing lets the suffix checks match any casing, so "clip.Avi" and "CLIP.AVI"
            // both pass.
            string sFile1 = sFile.ToUpper();


            if (sFile1.EndsWith(".AVI") ||
                sFile1.EndsWith(".MPG") ||
                sFile1.EndsWith(".WMA") ||
                sFile1.EndsWith(".MOV") ||
                sFile1.EndsWith(".MPEG") ||
               sFile1.EndsWith(".WMV") ||
               sFile1.EndsWith(".FLV")
                )
            {
                return true;
            }

            return false;
        }
    }
}
