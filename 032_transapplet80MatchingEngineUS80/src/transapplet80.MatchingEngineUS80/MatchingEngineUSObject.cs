/*
 * Runs the unsupervised 1:1, 1:N and N:M matches and collects their rows in the inherited
 * Results_1N out63. A pair counts only when the inherited compareRecord accepts it. It is then
 * scored by the layer's abmbilnsc, with UnserpervisedScale as the allowed difference, and compared
 * with the owner's threshold. For N:M it opens three output files, wraps the two HTML files in
 * html and body tags, and leaves the pairing to the inherited Compare_doubleLoop.
 */
using System;
using System.IO;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.MatchingEngineUS80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

    // The match loops behind MatchingEngineUSLayer.meo (012's MatchingEngineObject is the pattern):
    // a record matches when compareRecord passes it and its getScoreUS reaches the threshold.
    public class MatchingEngineUSObject : MatchingEngineUSObjectLow
    {
        public MatchingEngineUSObject(MatchingEngineUS80 abmbiln1) : base(abmbiln1) { }

        /// <summary>
        /// Returns the same out63 object the match methods fill, not a copy taken at this moment.
        /// </summary>
        public Results_1N getOutput() { return out63; }

        /// <summary>
        /// The scale goes with every call, so a changed UnserpervisedScale applies from the next
        /// pair on.
        /// </summary>
        private int score(ImageSignature80 x, ImageSignature80 y)
        {
            return abmbiln.meLayer.abmbilnsc.getScoreUS(x, y, UnserpervisedScale);
        }

        /// <summary>
        /// Writes one row for record y. For signature type 1 it also adds R and S as "0" and y's
        /// key words 0..9 in order into Key0..Key9. For any other type the row ends after the box
        /// fields.
        /// </summary>
        private void output(ImageSignature80 y, int score)
        {
            out63.addImageID(y.getID());
            out63.addImageName(y.getImageName());
            out63.addImagePath(y.getImagePath());
            out63.addScore("" + score);
            out63.addX(y.getImageX());
            out63.addY(y.getImageY());
            out63.addW(y.getImageW());
            out63.addH(y.getImageH());
            if (abmbiln.getSignatureType() != 1) return;
            out63.addR("0");
            out63.addS("0");
            Action<string>[] keys = { out63.addKey0, out63.addKey1, out63.addKey2, out63.addKey3, out63.addKey4,
                out63.addKey5, out63.addKey6, out63.addKey7, out63.addKey8, out63.addKey9 };
            // The delegate array pairs index i with addKey i, so key word 3 of y lands in Key3.
            for (int i = 0; i < keys.Length; i++) keys[i](y.getKeyWords(i));
        }

        // the score, 0 below the threshold
        public Results_1N match_1To1(ImageSignature80 x, ImageSignature80 y)
        {
            // Clearing first means a 1:1 call returns at most one row, whatever earlier calls left
            // in out63.
            out63.clear();
            if (compareRecord(x, y))
            {
                int s = score(x, y);
                // A pair that compares but scores below the threshold still gives a row, with
                // score 0. For example, threshold 60 and score 45 records 0. A pair that
                // compareRecord rejects gives no row at all.
                output(y, s >= abmbiln.getThreshold() ? s : 0);
            }
            return out63;
        }

        public bool match_1ToN(ImageSignature80 sig)
        {
            // test1N is inherited. When it fails, the method returns before any row is added or
            // any count is printed.
            if (!test1N(sig)) return false;
            ImageSignatureList list = abmbiln.meLayer.imgLib.getList();
            int counts = 0;
            // The library list's own cursor is used, so after this walk the cursor stands at the
            // end of the list.
            for (list.Reset(); !list.EndOfList(); list.Advance())
            {
                ImageSignature80 y = list.CurrentItem();
                if (!compareRecord(sig, y)) continue;
                int s = score(sig, y);
                // Unlike 1:1, a score below the threshold is skipped here rather than written as
                // 0, so every 1:N row reaches the threshold.
                if (s < abmbiln.getThreshold()) continue;
                counts++;
                output(y, s);
            }
            // The count is of rows added by this call only.
            appendText("Total Number of Matches = " + counts + "\n");
            return true;
        }

        public bool match_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile)
        {
            // The three outputs share outputFile's base name: out.txt gives out.htm for the links
            // and out.html for the images. The opens are tried in order, and the first failure
            // returns false.
            if (!abmf.open(outputFile) || !abmf1.open(Path.ChangeExtension(outputFile, ".htm"))
                || !abmf2.open(Path.ChangeExtension(outputFile, ".html")))
                return false;
            html("<html>", "<body>");
            // The closing tags and all three closes run whatever the double loop returns, so the
            // HTML files are closed with their tags even when the compare fails.
            bool b = Compare_doubleLoop(a1_lib, a2_lib);
            html("</body>", "</html>");
            abmf.outputClose();
            abmf1.outputClose();
            abmf2.outputClose();
            if (b) appendText(outputFile + " generated!\n");
            return b;
        }

        /// <summary>
        /// Each line goes to both HTML files in the same order, so their openings and endings stay
        /// identical.
        /// </summary>
        private void html(params string[] lines)
        {
            foreach (string s in lines)
            {
                abmf1.print(s);
                abmf2.print(s);
            }
        }
    }
}
