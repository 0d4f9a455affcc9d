/*
 * Turns video files into fingerprints through the generator built in the constructor from the
 * image components passed in. getVideoLibrary fingerprints the files in order, gathers the usable
 * records in memory and writes the library file once, after the last video.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Peldador.TransApplet80.VideoFingerPrint;

namespace Peldador.TransApplet80.VideoFingerprintFilterFFMPeg80
{
    // 007's VideoFingerprintFilter80 over 030's generator (013's FFmpeg reader, .flv too): video files
    // to fingerprints and to a library file (the count, then one record a line, CR LF).
    public class VideoFingerprintFilter80
    {
        public RichTextBox display;
        internal VideoFingerprintGeneratorFFMpeg80.VideoFingerprintGenerator80 finGen;
        internal Helper80.Helper80 h80;

        public VideoFingerprintFilter80(RichTextBox display1, PictureBox pictureBox11, ImagePacket80.ImagePacket80 imgpk1,
            ImagePreProcessing80.ImagePreProcessing80 imgpp1, ImageProcessing80.ImageProcessing80 ip70_1, ReductionFilter80.ReductionFilter80 rd70_1)
        {
            display = display1;
            h80 = new Helper80.Helper80(display);
            finGen = new VideoFingerprintGeneratorFFMpeg80.VideoFingerprintGenerator80(display1, pictureBox11, imgpk1, imgpp1, ip70_1, rd70_1);
        }

        public VideoFingerPrint80 getFingerprint(string videoFile)
        {
            return finGen.getFingerprint(videoFile);
        }

        // as 007: the fingerprints with status > 0, the screen cleared every 10 videos
        public bool getVideoLibrary(string[] videoFiles, string libraryFile)
        {
            // A null list is refused, but an empty one writes a file holding only the count 0.
            if (videoFiles == null)
            {
                h80.appendText("Please enter a valid image list! \n");
                return false;
            }
            StringBuilder sb = new StringBuilder();
            int count = 0;
            h80.setText("");
            for (int k = 0; k < videoFiles.Length; k++)
            {
                // At k = 9, 19, 29 and so on, the display is replaced before that video's line is
                // added, so it never holds more than ten file lines.
                if (k % 10 == 9) h80.setText("Scanning ...\n");
                h80.appendText(k + ". " + videoFiles[k] + "\n");
                VideoFingerPrint80 vfp = finGen.getFingerprint(videoFiles[k]);
                // Failed or zero-status fingerprints are skipped without a message, so count can
                // be lower than the number of files; it always equals the number of records
                // written.
                if (vfp == null || vfp.getStatus() <= 0) continue;
                sb.Append(vfp.toString() + "\r\n");
                count++;
            }
            try
            {
                // The file is written in one call after all videos, so an existing file is
                // overwritten and a write failure loses every fingerprint of the run.
                File.WriteAllText(libraryFile, count + "\r\n" + sb);
            }
            catch (Exception e)
            {
                h80.appendText("Cannot write to file: " + libraryFile + " " + e.Message + "\n");
                return false;
            }
            h80.appendText("Save fingerprints to file : " + libraryFile + "\n");
            return true;
        }
    }
}
