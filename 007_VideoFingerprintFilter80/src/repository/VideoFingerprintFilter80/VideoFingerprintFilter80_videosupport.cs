/*
 * Decides by file extension alone whether a path names a supported video file. It compares
 * case-insensitively against six fixed extensions and never inspects file contents.
 */
using System;

namespace Peldador.TransApplet80.VideoFingerprintFilter80
{
    public class VideoFileFormats
    {
        public VideoFileFormats() { }

        public bool checkVideoFormats(string sFile)
        {
            return isAVIFile(sFile);
        }
        private bool isAVIFile(string sFile)
        {
            // Uppercasing lets ".avi" and ".Avi" match alike; a null path throws here.
            string sTmp = sFile.ToUpper();
            bool isAviFile = sTmp.EndsWith(".AVI") || sTmp.EndsWith(".MPG")
                || sTmp.EndsWith(".WMA") || sTmp.EndsWith(".MOV") ||sTmp.EndsWith(".MPEG")
                || sTmp.EndsWith(".WMV");

            return isAviFile;
        }
    }
}
