/*
 * Builds a fingerprint library file. Each path in a list is fingerprinted into the shared
 * StringBuilder, and the file then gets the count of successful fingerprints followed by those
 * lines.
 */
using System;

namespace Peldador.TransApplet80.VideoFingerprintFilter80
{
    class VideoFingerprintFilterLayer:VideoFingerprintFilterLayerLow
    {
        internal VideoFingerprintFilterLayer(VideoFingerprintFilter80 a1) : base(a1) { }
        /// <summary>
        /// The order matters: saveSignature_1_N leaves the success count in localListLength, and
        /// save writes that count as the file's first line. Any exception is reported and returns
        /// false.
        /// </summary>
        public bool getVideoLibrary(string[] videoPath, string fileName)
        {
            try
            {
                if (videoPath == null) return false;
                bool tmb = saveSignature_1_N(videoPath);
                if (!tmb) return false;
                if (!save(fileName, localListLength)) return false;
                appendText("Save fingerprints to file : " + fileName + "\n");
                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
        }

        public bool saveSignature_1_N(string[] localList)
        // Save video fingerprints of all video clips in the localList
        // 1 means 1-segment (1 piece)
        {
            if (canPrint) appendText("Run throu segment list. \n");
            if (localList == null)
            { appendText("Please enter a valid image list! \n"); return false; }
            string x = "";
            setText("");
            // Clears the buffer so a second run does not carry over lines from the first.
            init();
            localListLength = localList.Length;
            Peldador.TransApplet80.VideoFingerPrint.VideoFingerPrint80 vfp70;
            string s = "";
            int tfpc = 0;
            for (int k = 0; k < localListLength; k++)
            {
                // Clears the display every tenth item, so progress output does not grow without
                // bound.
                searchPaging(k);
                appendText("" + k + ". ");
                x = localList[k];
                appendText(x + "\n");
                vfp70 = a.finGen.getFingerprint(x);
                // Null results and a status of zero or less are skipped and not counted. For
                // example, five paths with two failures produce three lines and a header of 3.
                if (vfp70 != null && vfp70.getStatus() > 0)
                {
                    s = vfp70.toString();
                    tfpc++;
                    sb.Append(s + '\r' + '\n');
                }
            }
            if (canPrint) appendText(sb.ToString());
            // Replaces the list length with the number of fingerprints actually written.
            localListLength = tfpc;
            // Returns true even when no video produced a fingerprint.
            return true;
        }
        public bool save(string s, int i1)
        {
            return abmbilFile.save(s, i1, sb);
        }
    }
}
