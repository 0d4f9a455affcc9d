/*
 * Runs the 1:1, 1:N and N:M matching loops over image signatures. The inherited record comparison
 * acts as a first filter and the layer's scorer gives the score. Each loop clears the shared out63
 * result, checks that the signatures fit the training template, and keeps only scores at or above
 * the engine's threshold. The N:M forms also write three report files through the inherited abmf,
 * abmf1 and abmf2 writers, which open starts and close finishes.
 */
using System;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.MatchingEngine80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

    // The match loops of 012's engine over MatchingEngineObjectData's record comparison
    // (045's MatchingEngineSortedObject is its pattern). The score variant is the one that
    // abmBioLayerNeuralScore fixes, so the code overloads run the same loops.
    public class MatchingEngineObject : MatchingEngineObjectData
    {
        public MatchingEngineObject(MatchingEngine abmbiln1) : base(abmbiln1) { }

        /// <summary>
        /// The same out63 object is returned by every match, so each later match overwrites what an
        /// earlier caller holds.
        /// </summary>
        public Results_1N getOutput() { return out63; }

        private int score(ImageSignature80 x, ImageSignature80 y)
        {
            // Scores through the layer's scorer with the inherited bound and abmtga tables.
            return abmbiln.meLayer.abmbilnsc.getScore(x, y, bound, abmtga);
        }

        private void output(ImageSignature80 y, long score)
        {
            // Type 1 signatures are written with their key words, all other types without.
            if (abmbiln.getSignatureType() == 1) outputRecordWithKey(y, score);
            else outputRecordWithoutKey(y, score);
        }

        private bool sameTemplate(ImageSignature80 x, ImageSignature80 y)
        {
            // A null y passes without any check. Otherwise both attribute counts must equal each
            // other and the training length; for example, 20 and 20 against a training length of
            // 18 is a mismatch. x must not be null.
            if (y == null || (x.getNumberOfAttributes() == y.getNumberOfAttributes() && x.getNumberOfAttributes() == bound_type.Length))
                return true;
            setText("Image Template MisMatch:\n" + x.getNumberOfAttributes() + " " + y.getNumberOfAttributes()
                + "\nTraining Length: " + bound_type.Length + "\n");
            return false;
        }

        public bool match_1ToN(ImageSignature80 sig)
        {
            if (sig == null) { appendText("No Signature! \n"); return false; }
            ImageSignatureList list = abmbiln.meLayer.imgLib.getList();
            // Reset comes before the template check, so the library is checked through its first
            // record only.
            list.Reset();
            if (!sameTemplate(sig, list.CurrentItem())) return false;
            // On a template mismatch the previous results stay in out63, because the clear only
            // happens here.
            out63.clear();
            int counts = 0;
            for (; !list.EndOfList(); list.Advance())
            {
                ImageSignature80 y = list.CurrentItem();
                // The cheaper record comparison comes first, and only records that pass it are
                // scored.
                if (!compareRecord(sig, y)) continue;
                int s = score(sig, y);
                // The threshold is inclusive: with a threshold of 70, a score of 70 is kept and 69
                // is dropped.
                if (s < abmbiln.getThreshold()) continue;
                counts++;
                output(y, s);
            }
            appendText("Total Number of Matches = " + counts + "\n");
            return true;
        }

        public bool match_1ToN(ImageSignature80 sig, int code)
        {
            return match_1ToN(sig);
        }

        // one row, the score (0 below the threshold), when the records compare; no row otherwise
        public Results_1N match_1To1(ImageSignature80 sig, ImageSignature80 sig1)
        {
            // The result is cleared first, so even a failed call returns no rows from an earlier
            // match.
            out63.clear();
            if (sig == null || sig1 == null) { appendText("No Signature! \n"); return out63; }
            if (!sameTemplate(sig, sig1)) return out63;
            // A pair that fails the record comparison gives no row. A pair that passes gives a row
            // even when its score is below the threshold, but with the score set to 0 (see
            // passing).
            if (compareRecord(sig, sig1)) output(sig1, passing(score(sig, sig1)));
            return out63;
        }

        public Results_1N match_1To1(ImageSignature80 sig, ImageSignature80 sig1, int code)
        {
            return match_1To1(sig, sig1);
        }

        // as match_1To1, printing the comparison of each attribute
        public Results_1N match_1To1_Diagnosis(ImageSignature80 sig, ImageSignature80 sig1, int level)
        {
            out63.clear();
            if (sig == null || sig1 == null) { appendText("No Signature! \n"); return out63; }
            if (!sameTemplate(sig, sig1)) return out63;
            appendText("Diagnosis (level " + level + "): attribute --- values, sum --- bounds\n");
            if (compareRecord_diagnosis(sig, sig1))
            {
                int s = score(sig, sig1);
                appendText("Score = " + s + ", threshold = " + abmbiln.getThreshold() + "\n");
                output(sig1, passing(s));
            }
            else appendText("No Match!\n");
            return out63;
        }

        private long passing(int s)
        {
            // For example, with a threshold of 60, a score of 45 becomes a row scored 0.
            return s >= abmbiln.getThreshold() ? s : 0;
        }

        public bool match_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile)
        {
            return nToM(a1_lib, a2_lib, outputFile, false);
        }

        public bool match_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile, int code)
        {
            return nToM(a1_lib, a2_lib, outputFile, false);
        }

        public Results_1N match_N_To_M(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile)
        {
            // Returns the shared result on success and null when the run did not start.
            return nToM(a1_lib, a2_lib, outputFile, false) ? out63 : null;
        }

        public bool tag_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile)
        {
            return nToM(a1_lib, a2_lib, outputFile, true);
        }

        public Results_1N tagResult_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile)
        {
            return nToM(a1_lib, a2_lib, outputFile, true) ? out63 : null;
        }

        // Each a1 record against each a2 record, written to outputFile (text), .htm (links) and .html
        // (images). Matching lists every a2 record that matches; tagging gives each a1 record the key
        // words of its best match.
        private bool nToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile, bool tag)
        {
            if (a1_lib == null || a2_lib == null) { appendText("No Input data! \n"); return false; }
            ImageSignatureList a1 = a1_lib.getList(), a2 = a2_lib.getList();
            a1.Reset();
            a2.Reset();
            // An empty a1 stops the run before any file is opened.
            if (a1.EndOfList() || !sameTemplate(a1.CurrentItem(), a2.CurrentItem())) return false;
            // The result is only cleared once the files are open, so an early failure keeps the
            // previous rows.
            if (!open(outputFile)) return false;
            out63.clear();
            int countsum = 0;
            try
            {
                for (; !a1.EndOfList(); a1.Advance())
                {
                    ImageSignature80 x = a1.CurrentItem(), best = null;
                    int bestScore = 0;
                    appendText1(x.getImagePath() + x.getImageName());
                    // a2 is reset for every a1 record, so each a1 record is compared with the
                    // whole of a2.
                    for (a2.Reset(); !a2.EndOfList(); a2.Advance())
                    {
                        ImageSignature80 y = a2.CurrentItem();
                        if (!compareRecord(x, y)) continue;
                        int s = score(x, y);
                        if (s < abmbiln.getThreshold()) continue;
                        if (!tag)
                        {
                            countsum++;
                            appendText1(y.getImagePath() + y.getImageName());
                            appendText2("" + s);
                            // Matching mode writes rows with key words whatever the signature
                            // type, unlike output.
                            outputRecordWithKey(y, s);
                        }
                        else if (best == null || s > bestScore)
                        {
                            best = y;
                            bestScore = s;
                        }
                    }
                    // When no a2 record reaches the threshold, nothing is written for this a1
                    // record apart from the blank line below.
                    if (tag && best != null)
                    {
                        countsum++;
                        appendText1(best.getImagePath() + best.getImageName());
                        appendText2(bestScore + "\t" + string.Join("\t", keyWords(best)));
                        string[] k = keyWords(best);
                        // The row carries x's path, ID and region but the best match's score and
                        // key words, which is how x is tagged.
                        outputRecord(x.getImagePath(), x.getImageName(), x.getID(), bestScore, x.getImageX(), x.getImageY(),
                            x.getImageW(), x.getImageH(), "0", k[0], k[1], k[2], k[3], k[4], k[5], k[6], k[7], k[8], k[9]);
                    }
                    appendText1("");
                }
                appendText2("Total Number of Matches = " + countsum);
            }
            finally
            {
                // The finally block writes the closing HTML tags and closes all three files, even
                // if a comparison throws.
                close();
            }
            appendText(outputFile + " generated!\nTotal Number of Matches = " + countsum + "\n");
            return true;
        }

        private static string[] keyWords(ImageSignature80 s)
        {
            string[] k = new string[10];
            // Key word slots 0 to 9 are read. outputRecord relies on exactly ten.
            for (int i = 0; i < 10; i++) k[i] = s.getKeyWords(i);
            return k;
        }

        private bool open(string fnb)
        {
            int dot = fnb.LastIndexOf('.');
            // A dot only counts as an extension when it is not the first character. "res.txt"
            // gives res.htm and res.html, while "results" gives results.htm.
            string stem = dot > 0 ? fnb.Substring(0, dot) : fnb;
            // The opening HTML tags are written only when all three files have opened.
            if (!abmf.open(fnb) || !abmf1.open(stem + ".htm") || !abmf2.open(stem + ".html")) return false;
            abmf1.print("<html>");
            abmf1.print("<body>");
            abmf2.print("<html>");
            abmf2.print("<body>");
            return true;
        }

        private void close()
        {
            abmf1.print("</body>");
            abmf1.print("</html>");
            abmf2.print("</body>");
            abmf2.print("</html>");
            abmf.outputClose();
            abmf1.outputClose();
            abmf2.outputClose();
        }
    }
}
