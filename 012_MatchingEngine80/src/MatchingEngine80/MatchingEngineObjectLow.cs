/*
 * Decides whether two image signatures match by comparing them attribute by attribute against
 * per-attribute limits from training data, and writes matches and trace text out. setTrainingInput
 * must run first to supply the two training structures and the bound, percent and type arrays.
 * compareRecord then sets currentSum from attribute 0, and every getYMax lookup in compareInt0 and
 * getSensitivityContribution reads that value. Each failing attribute adds one to a blurring count
 * and up to 2 to a sensitivity count, and the pair fails as soon as either count exceeds the
 * engine's limit. The diagnosis variants take the same path while logging each step, and the
 * outputRecord methods append one row per match to the out63 result columns.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing.Drawing2D;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.MatchingEngine80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80;

namespace Peldador.TransApplet80.MatchingEngine80
{
    public class MatchingEngineObjectData
    {
        /// <summary>
        /// Carriage-return character, (char)13.
        /// </summary>
        protected char c = (char)13;
        /// <summary>
        /// Upper limit on attribute 0, used by aboveHighCuts; it is 10000 until setTrainingInput
        /// replaces it.
        /// </summary>
        private int highCut = 10000;
        internal bool canPrint;
        internal bool isVersion2007 = true; // default
        /// <summary>
        /// When set, compareInt0_diagnosis passes every attribute at index 324 or above without
        /// testing it.
        /// </summary>
        internal bool isZalmelio = false;
        public MatchingEngine abmbiln;

        private int iOutputType;

        /// <summary>
        /// Result columns that the outputRecord methods append to; built from the engine's display.
        /// </summary>
        public Results_1N80.Results_1N out63;

        protected StringBuilder sb;
        /// <summary>
        /// Three logs written by appendText1 and appendText2: plain text, HTML links, and HTML
        /// links with embedded images.
        /// </summary>
        internal abmFile abmf, abmf1, abmf2;

        /// <summary>
        /// Per-attribute absolute limit on the difference; getSensitivityContribution uses bound[0]
        /// for attribute 0.
        /// </summary>
        protected int[] bound;
        /// <summary>
        /// Per-attribute limit on the relative difference, in the units of (|i1 - i2| * 200) / (i1
        /// + i2).
        /// </summary>
        protected int[] bound_percent;
        /// <summary>
        /// Per-attribute type, indexed like the signature attributes; compareRecord skips any
        /// attribute whose type is 3.
        /// </summary>
        protected int[] bound_type;
        /// <summary>
        /// Training data whose getYMax(k, currentSum) gives the largest absolute difference allowed
        /// for attribute k at the current sum.
        /// </summary>
        protected MatchingEngineTraining80.DataStructureNF abmtga;
        /// <summary>
        /// Same kind of lookup as abmtga, but it limits the relative difference instead of the
        /// absolute one.
        /// </summary>
        protected MatchingEngineTraining80.DataStructureNF abmtga1;
        /// <summary>
        /// Lower limit on attribute 0, used by belowLowCuts; it is 0 until setTrainingInput sets
        /// it.
        /// </summary>
        private int lowCut;
        /// <summary>
        /// Integer average of the two records' attribute 0. compareRecord sets it at k == 0, and
        /// every getYMax call reads it, so it must be set before later attributes are compared.
        /// </summary>
        private int currentSum;
        /// <summary>
        /// Creates the result collector from the engine's display and the three logs from its msg,
        /// so both must exist on the engine beforehand.
        /// </summary>
        public MatchingEngineObjectData(MatchingEngine abmbiln1)
        {
            this.abmbiln = abmbiln1;

            this.out63 = new Results_1N80.Results_1N(abmbiln1.display);
            this.abmf = new Helper80.abmFile(abmbiln1.msg);
            this.abmf1 = new Helper80.abmFile(abmbiln1.msg);
            this.abmf2 = new Helper80.abmFile(abmbiln1.msg);
        }

        /// <summary>
        /// Stores references to the caller's training structures and arrays, checking each in turn.
        /// It returns false at the first null, leaving any field assigned before that point
        /// replaced and both cuts unchanged. Only when all five are present are lowCut and highCut
        /// set and true returned.
        /// </summary>
        public bool setTrainingInput(MatchingEngineTraining80.DataStructureNF abmtga_in, MatchingEngineTraining80.DataStructureNF abmtga1_in, int[] bound1, int[] bound_percent1, int[] bound_type1, int lCut, int hCut, int iOut)
        {
            // get reference pointer from abmt
            if (null == abmtga_in)
                return false;
            abmtga = abmtga_in;
            if (null == abmtga1_in)
                return false;
            abmtga1 = abmtga1_in;
            if (null == bound1)
                return false;
            bound = bound1;
            if (null == bound_percent1)
                return false;
            bound_percent = bound_percent1;
            if (null == bound_type1)
                return false;
            bound_type = bound_type1;

            lowCut = lCut;
            highCut = hCut;

            return true;
        }

        /// <summary>
        /// compareRecord calls this once per compared attribute.
        /// </summary>
        private bool compareInt(int i1, int i2, int k)
        {
            return compareInt0(i1, i2, k);
        }

        private bool compareInt_diagnosis(int i1, int i2, int k)
        {
            return compareInt0_diagnosis(i1, i2, k);

        }
        // used lookup table for fact of speedup
        // boythe relative and aboslute
        private bool compareInt0(int i1, int i2, int k)
        { // used in both training and in finding similiar
            // Tests whether attribute k of two records is close enough. For k > 0 the absolute
            // difference tmp must not exceed abmtga.getYMax(k, currentSum), and the relative
            // difference must not exceed abmtga1.getYMax(k, currentSum); attribute 0 skips both
            // lookups.
            int tmp = Math.Abs(i1 - i2);
            int relative;
            int sum_int;

            // for relative scoring
            // if sum_int == 0, set it to always
            if (canPrint)
            {
                this.appendText(" " + k + " --- " + i1 + " " + i2 + " " + currentSum + " --- " + bound[k] + " " + abmtga.getYMax(k, currentSum) + " " + bound_percent[k] + " " + abmtga1.getYMax(k, currentSum) + "\n");
            }
            bool c1_1 = true;
            bool c2_1 = true;
            if (tmp <= bound[k])
            {
                c1_1 = true; // <= bound[k]
            }
            else
            {
                c1_1 = false;
            }

            c1_1 = true;
            if (canPrint)
            {
                this.appendText(" b1_1= " + c1_1 + "\n");
            }
            if (!c1_1)
                return false; // even for absolute value score return false;

            if (k > 0) // for X- coordiate go to bound[k] 
            { // for Attrbute k >0, call the method with appropriate key
                // The allowed absolute difference depends on both the attribute and currentSum, so
                // compareRecord must set currentSum before calling this.
                if (tmp <= abmtga.getYMax(k, currentSum)) // if its above this ymax(x) then boundHigh = false
                {
                    c1_1 = true; // <= 
                }
                else
                {
                    c1_1 = false; // < 
                }
            }
            if (canPrint)
            {
                this.appendText(" b1_2 = " + c1_1 + "\n");
            }
            if (!c1_1)
                return false; // its above the maximum ymax for this record, fails

            sum_int = (i1 + i2);
            // A zero sum would divide by zero, so relative is set to 0 and treated as a match.
            if (sum_int == 0)
            {
                c2_1 = true;
                relative = 0;
            }
            else
            {
                // Relative difference as a percentage of the pair's mean: i1 = 60 and i2 = 40 give
                // tmp 20, sum 100, and relative (20*200)/100 = 40. Integer division truncates.
                relative = (tmp * 200) / sum_int;
                if (relative <= bound_percent[k])
                {
                    c2_1 = true;
                }
                else
                {
                    c2_1 = false;
                }
                c2_1 = true;
            }
            if (canPrint)
            {
                this.appendText(" b2_1 = " + c2_1 + "\n");
            }

            if (!c2_1)
                return false; // relative distance if already lower, no need to pass... Didn; find in the center

            if (k > 0)
            {
                // Second lookup uses the relative-difference training data, so for k > 0 both tmp
                // and relative must be within their trained limits for the attribute to match.
                if (relative <= abmtga1.getYMax(k, currentSum)) // if its above this ymax(x) then boundHigh = false
                {
                    c2_1 = true; // < 
                }
                else
                {
                    c2_1 = false; // < 
                }
            }

            if (canPrint)
            {
                this.appendText(" b2_2 = " + c2_1 + "\n");
            }
            return c2_1;
        }

        private bool compareInt0_diagnosis(int i1, int i2, int k)
        { // used in both training and in finding similiar

            // Applies the same test as compareInt0 but always logs the inputs, limits and outcome
            // to the engine, whether or not canPrint is set.
            if (isZalmelio && k >= 324) return true;

            int tmp = Math.Abs(i1 - i2);
            int relative = 0;
            int sum_int;

            // for relative scoring
            // if sum_int == 0, set it to always

            this.appendText(" " + k + " --- " + i1 + " " + i2 + " sum= " + currentSum + " abs: " + bound[k] + " " + abmtga.getYMax(k, currentSum) + " rel:  " + bound_percent[k] + " " + abmtga1.getYMax(k, currentSum) + "  ");

            bool c1_1 = true;
            bool c2_1 = true;
            if (tmp <= bound[k])
            {
                c1_1 = true; // <= bound[k]
            }
            else
            {
                c1_1 = false;
            }

            c1_1 = true;
            if (canPrint)
            {
                this.appendText(" b1_1= " + c1_1 + "\n");
            }
            if (!c1_1)
            { 
                return false; // even for absolute value score return false;
            }

            if (k > 0) // for X- coordiate go to bound[k] 
            { // for Attrbute k >0, call the method with appropriate key
                if (tmp <= abmtga.getYMax(k, currentSum)) // if its above this ymax(x) then boundHigh = false
                {
                    c1_1 = true; // <= 
                }
                else
                {
                    c1_1 = false; // < 
                }
            }
            if (canPrint)
            {
                this.appendText(" b1_2 = " + c1_1 + "\n");
            }
            if (!c1_1)
            { 
                // Logs relative as 0 here, because the relative difference has not been computed
                // yet at this point.
                this.appendText(">> "+ tmp + " " + relative + " " +c1_1 + "\n");
                return false; // its above the maximum ymax for this record, fails
            }

            sum_int = (i1 + i2);
            if (sum_int == 0)
            {
                c2_1 = true;
                relative = 0;
            }
            else
            {
                relative = (tmp * 200) / sum_int;
                if (relative <= bound_percent[k])
                {
                    c2_1 = true;
                }
                else
                {
                    c2_1 = false;
                }
                c2_1 = true;
            }

            if (!c2_1)
            { 
                this.appendText(">> "+ tmp + " " + relative + " " +c2_1 + "\n");
                return false; // relative distance if already lower, no need to pass... Didn; find in the center
            }
            if (k > 0)
            {
                if (relative <= abmtga1.getYMax(k, currentSum)) // if its above this ymax(x) then boundHigh = false
                {
                    c2_1 = true; // < 
                }
                else
                {
                    c2_1 = false; // < 
                }
            }

            // The closing log line shows tmp, the relative difference and this attribute's result.
            this.appendText(">> "+ tmp + " " + relative + " " +c2_1 + "\n");
            return c2_1;
        }

        // compare two number, if belowed lowCut or above highCut
        private bool belowLowCuts(int sum)
        {
            // True when the sum is under lowCut; with lowCut still 0 from construction, only
            // negative sums are under it.
            if (canPrint)
            {
                this.appendText(" sum < lowCut : " + sum + " " + this.lowCut);
            }
            if (sum < lowCut)
                return true;
            else
                return false;
        }
        private bool aboveHighCuts(int sum)
        {
            // True only when the sum exceeds highCut, so a sum equal to either cut passes both
            // checks.
            if (sum > highCut)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Screens a single signature by its attribute 0 alone. With lowCut 100 and highCut 9000,
        /// sums of 50 or 9500 fail, while 100 or 9000 pass.
        /// </summary>
        private bool doCompare(ImageSignature80.ImageSignature80 c1)
        {
            bool fail_relative;

            fail_relative = true;

            int sum = c1.getSignatureAttributes(0);
            // add relative to recording purpoe
            fail_relative = this.belowLowCuts(sum);

            if (canPrint)
            {
                this.appendText(" " + fail_relative); 
            }
            if (fail_relative)
                return false;
            fail_relative = this.aboveHighCuts(sum);

            if (canPrint)
            {
                this.appendText(" " + fail_relative); 
            }
            if (fail_relative)
                return false;

            return true;
        }

        /// <summary>
        /// Scores how far a difference lies beyond its allowed bound, in tenths of (bound + 1).
        /// Attribute 0 uses bound[0]; other attributes use the trained limit at currentSum.
        /// Example: bnd 10 and tmp 30 give 1 + (20*10)/11 = 19, tmp 11 gives 1 + 10/11 = 1, and any
        /// tmp within the bound gives 0.
        /// </summary>
        private int getSensitivityContribution(int i1, int i2, int k)
        {
            int bnd = 0;

            if (k > 0)
            {
                bnd = abmtga.getYMax(k, currentSum);
            }
            else
            {
                bnd = bound[0];
            }
            int tmp = Math.Abs(i1 - i2);
            if (tmp <= bnd)
                return 0;
            else
                return 1 + ((tmp - bnd) * 10) / (1 + bnd);

        }

        /// <summary>
        /// Returns whether two signatures match. It compares attributes up to the smallest of the
        /// two attribute counts and bound_type.Length, and the loop stops as soon as rst turns
        /// false.
        /// </summary>
        internal bool compareRecord(ImageSignature80.ImageSignature80 c1, ImageSignature80.ImageSignature80 c2)
        {

            int s1;
            int s2;
            int k;
            int j;
            int sen;

            bool rst = true;
            int c1Size = c1.getNumberOfAttributes();
            int c2Size = c2.getNumberOfAttributes();
            int boundSize = bound_type.Length;
            int size = Math.Min(c1Size, c2Size);
            size = Math.Min(size, boundSize);

            // Tolerance limits from the engine: blurring caps how many attributes may fail, and
            // sensitivity caps the sum of their capped contributions.
            int blurring = this.abmbiln.getBlurring();
            int sensitivity = this.abmbiln.getSensitivity();
            int blurringCounter = 0;
            int sensitivityCounter = 0;

            for (k = 0; k < size && rst != false; k++)
            {
                j = bound_type[k];// bound type : 0,1,2, or 3
                if (j == 3) // not to compare this attribute, since its never found in training
                {
                    continue;
                }

                s1 = c1.getSignatureAttributes(k);
                s2 = c2.getSignatureAttributes(k);
                if (k == 0) // first field is sum
                {
                    // Integer average of the two sums; for example, 1200 and 1301 give 1250.
                    currentSum = (s1 + s2) / 2;
                }


                if (k == 0)  // check sum
                {
                    // A non-positive sum on either side rejects the pair outright.
                    if (s1 <= 0)
                        return false;
                    if (s2 <= 0)
                        return false;
                    // When both sums are at most 800, or both are at least 9500, the pair is
                    // accepted without comparing any other attribute.
                    if (s1 <= 800 && s2 <= 800)
                        return true;
                    if (s1 >= 9500 && s2 >= 9500)
                        return true;


                }

                if (canPrint)
                {
                    this.appendText(" " + s1 + " " + s2 + " " + k + "\n");
                }
                    
                // A failed attribute adds 1 to blurringCounter and its contribution, capped at 2,
                // to sensitivityCounter. Example: with blurring 2 and sensitivity 3, failures
                // scoring 19 and 1 give counters 2 and 3, which still match; a third failure
                // raises blurringCounter to 3 and the pair fails.
                if (!this.compareInt(s1, s2, k))
                {
                    blurringCounter++;
                    sen = this.getSensitivityContribution(s1, s2, k);
                    if (sen > 2)
                        sen = 2;
                    sensitivityCounter += sen;
                    bool b1 = (blurringCounter <= blurring);
                    bool b2 = (sensitivityCounter <= sensitivity);
                    rst = b1 && b2;
                }

            }
            if (!rst)
                return false;
            return rst;
        }



        /// <summary>
        /// Makes the same decision as compareRecord while writing each step to the engine's log.
        /// Unlike compareRecord, it does not reject non-positive sums at attribute 0.
        /// </summary>
        internal bool compareRecord_diagnosis(ImageSignature80.ImageSignature80 c1, ImageSignature80.ImageSignature80 c2)
        {

            int s1;
            int s2;
            int k;
            int j;
            int sen;

            bool rst = true;
            int c1Size = c1.getNumberOfAttributes();
            int c2Size = c2.getNumberOfAttributes();
            int boundSize = bound_type.Length;
            int size = Math.Min(c1Size, c2Size);
            size = Math.Min(size, boundSize);

            int blurring = this.abmbiln.getBlurring();
            int sensitivity = this.abmbiln.getSensitivity();
            int blurringCounter = 0;
            int sensitivityCounter = 0;

            for (k = 0; k < size && rst != false; k++)
            {
                j = bound_type[k];// bound type : 0,1,2, or 3
                if (j == 3) // not to compare this attribute, since its never found in training
                {
                    continue;
                }

                s1 = c1.getSignatureAttributes(k);
                s2 = c2.getSignatureAttributes(k);
                if (k == 0) // first field is sum
                {
                    currentSum = (s1 + s2) / 2;
                }


                if (k == 0)  // check sum
                {
                    if (s1 <= 800 && s2 <= 800)
                        return true;
                    if (s1 >= 9500 && s2 >= 9500)
                        return true;
                   
                }

                if (canPrint)
                {
                    this.appendText(" " + k + ". " + s1 + " " + s2 + "\n");
                }
                // add diagnosis 
                bool b0 = compareInt_diagnosis(s1, s2, k);
                // Logs each attribute's result whether or not canPrint is set.
                this.appendText(" " + b0 + "\n");
                
                if (!b0)
                {
                    blurringCounter++;
                    sen = this.getSensitivityContribution(s1, s2, k);
                    if (sen > 2)
                        sen = 2;
                    sensitivityCounter += sen;
                    bool b1 = (blurringCounter <= blurring);
                    bool b2 = (sensitivityCounter <= sensitivity);
                    rst = b1 && b2;
                    // Calls getSensitivityContribution a second time only to print it, so the
                    // printed value is uncapped and can exceed the 2 actually added.
                    this.appendText("add blurring: 1, current blurring " + blurringCounter + "   " + blurring + "\nAdd  sen: " +
                      this.getSensitivityContribution(s1, s2, k) + " Current sen " + sensitivityCounter + " " + sensitivity + "\n");
                }
                // end diagnosis

            }
            if (!rst) // failed same senitivity
            {
                return false;
            }
            // The summary is printed only for a matching pair, because a failed pair has already
            // returned above.
            this.appendText(" Blur: " + blurringCounter + " " + blurring + "  sen" + sensitivityCounter + " " + sensitivity + "\n" + rst + "\n");
            return rst;
        }

        /// <summary>
        /// Wraps a file name in an HTML paragraph that links to it; an empty string becomes a
        /// horizontal rule instead.
        /// </summary>
        private string getHtmlString1(string s)
        {
            if (s.Equals(""))
                return "<hr>";
            string inhtml;
            inhtml = "<P><A HREF= \"" + s + "\">" + s + "</A></P>"; // s is now a name on disk ready for HTML
            return inhtml;
        }

        /// <summary>
        /// Like getHtmlString1, but it also embeds the file as an image after the link.
        /// </summary>
        private string getHtmlString2(string s)
        {
            if (s.Equals(""))
                return "<hr>";
            string inhtml;
            inhtml = "<P><A HREF= \"" + s + "\">" + s + "</A></P>" + "<img  src=\"" + s + "\"  >" + "<P></P>"; // s is now a name on disk ready for HTML
            return inhtml;
        }


        /// <summary>
        /// Appends one matched signature as a row across out63's columns. Null position and keyword
        /// values become empty strings, R and S get "0", and the score is stored as text.
        /// </summary>
        protected void outputRecordWithKey(ImageSignature80.ImageSignature80 imgSigTmp, long matchingScore)
        {
            out63.addImagePath(imgSigTmp.getImagePath());
            out63.addImageName(imgSigTmp.getImageName());
            out63.addImageID(imgSigTmp.getID());
            out63.addScore("" + matchingScore);
            out63.addX(imgSigTmp.getImageX() == null ? "" : imgSigTmp.getImageX());
            out63.addY(imgSigTmp.getImageY() == null ? "" : imgSigTmp.getImageY());
            out63.addW(imgSigTmp.getImageW() == null ? "" : imgSigTmp.getImageW());
            out63.addH(imgSigTmp.getImageH() == null ? "" : imgSigTmp.getImageH());
            out63.addR("0");
            out63.addS("0");

            out63.addKey0(imgSigTmp.getKeyWords(0) == null ? "" : imgSigTmp.getKeyWords(0));
            out63.addKey1(imgSigTmp.getKeyWords(1) == null ? "" : imgSigTmp.getKeyWords(1));
            out63.addKey2(imgSigTmp.getKeyWords(2) == null ? "" : imgSigTmp.getKeyWords(2));
            out63.addKey3(imgSigTmp.getKeyWords(3) == null ? "" : imgSigTmp.getKeyWords(3));
            out63.addKey4(imgSigTmp.getKeyWords(4) == null ? "" : imgSigTmp.getKeyWords(4));
            out63.addKey5(imgSigTmp.getKeyWords(5) == null ? "" : imgSigTmp.getKeyWords(5));
            out63.addKey6(imgSigTmp.getKeyWords(6) == null ? "" : imgSigTmp.getKeyWords(6));
            out63.addKey7(imgSigTmp.getKeyWords(7) == null ? "" : imgSigTmp.getKeyWords(7));
            out63.addKey8(imgSigTmp.getKeyWords(8) == null ? "" : imgSigTmp.getKeyWords(8));
            out63.addKey9(imgSigTmp.getKeyWords(9) == null ? "" : imgSigTmp.getKeyWords(9));

        }
        /// <summary>
        /// Appends only path, name, ID, score and position, so R, S and the ten keyword columns
        /// receive nothing for this row.
        /// </summary>
        protected void outputRecordWithoutKey(ImageSignature80.ImageSignature80 imgSigTmp, long matchingScore)
        {
            out63.addImagePath(imgSigTmp.getImagePath());
            out63.addImageName(imgSigTmp.getImageName());
            out63.addImageID(imgSigTmp.getID());
            out63.addScore("" + matchingScore);
            out63.addX(imgSigTmp.getImageX() == null ? "" : imgSigTmp.getImageX());
            out63.addY(imgSigTmp.getImageY() == null ? "" : imgSigTmp.getImageY());
            out63.addW(imgSigTmp.getImageW() == null ? "" : imgSigTmp.getImageW());
            out63.addH(imgSigTmp.getImageH() == null ? "" : imgSigTmp.getImageH());
        }

        /// <summary>
        /// Appends a row from explicit values with nulls blanked; S is written as "0" whatever is
        /// passed.
        /// </summary>
        protected void outputRecord(string matchingDir, string matchingFileName, string matchingID, long matchingScore, string x, string y, string w, string h, string r, string k0, string k1, string k2, string k3, string k4, string k5, string k6, string k7, string k8, string k9)
        {
            out63.addImagePath(matchingDir);
            out63.addImageName(matchingFileName);
            out63.addImageID(matchingID);
            out63.addScore("" + matchingScore);
            out63.addX(x == null ? "" : x);
            out63.addY(y == null ? "" : y);
            out63.addW(w == null ? "" : w);
            out63.addH(h == null ? "" : h);
            out63.addR(r == null ? "" : r);
            out63.addS("0");

            out63.addKey0(k0 == null ? "" : k0);
            out63.addKey1(k1 == null ? "" : k1);
            out63.addKey2(k2 == null ? "" : k2);
            out63.addKey3(k3 == null ? "" : k3);
            out63.addKey4(k4 == null ? "" : k4);
            out63.addKey5(k5 == null ? "" : k5);
            out63.addKey6(k6 == null ? "" : k6);
            out63.addKey7(k7 == null ? "" : k7);
            out63.addKey8(k8 == null ? "" : k8);
            out63.addKey9(k9 == null ? "" : k9);
        }

        /// <summary>
        /// Appends a row from explicit position values, with R and S set to "0" and the keyword
        /// columns filled with the fixed text "key0" through "key9".
        /// </summary>
        protected void outputRecord(string matchingDir, string matchingFileName, string matchingID, long matchingScore, string x, string y, string w, string h)
        {
            out63.addImagePath(matchingDir);
            out63.addImageName(matchingFileName);
            out63.addImageID(matchingID);
            out63.addScore("" + matchingScore);
            out63.addX(x == null ? "" : x);
            out63.addY(y == null ? "" : y);
            out63.addW(w == null ? "" : w);
            out63.addH(h == null ? "" : h);

            String k0 = "key0";
            String k1 = "key1";
            String k2 = "key2";
            String k3 = "key3";
            String k4 = "key4";
            String k5 = "key5";
            String k6 = "key6";
            String k7 = "key7";
            String k8 = "key8";
            String k9 = "key9";
            out63.addR("" + 0);
            out63.addS("0");
            out63.addKey0(k0 == null ? "" : k0);
            out63.addKey1(k1 == null ? "" : k1);
            out63.addKey2(k2 == null ? "" : k2);
            out63.addKey3(k3 == null ? "" : k3);
            out63.addKey4(k4 == null ? "" : k4);
            out63.addKey5(k5 == null ? "" : k5);
            out63.addKey6(k6 == null ? "" : k6);
            out63.addKey7(k7 == null ? "" : k7);
            out63.addKey8(k8 == null ? "" : k8);
            out63.addKey9(k9 == null ? "" : k9);
        }

        /// <summary>
        /// Sends one entry to all three logs, each in its own form: plain text, a link, and a link
        /// with an image.
        /// </summary>
        internal void appendText1(string s)
        {
            this.abmf.print(s);
            this.abmf1.print(this.getHtmlString1(s));
            this.abmf2.print(this.getHtmlString2(s));
        }
        /// <summary>
        /// Writes s to all three logs unchanged, without the HTML wrapping that appendText1 adds.
        /// </summary>
        internal void appendText2(string s)
        {
            this.abmf.print(s);
            this.abmf1.print(s);
            this.abmf2.print(s);
        }

        internal void appendText(string s)
        {
            // Every trace line in this class goes to the engine through here.
            this.abmbiln.appendText(s);
        }
        internal void setText(string s)
        {
            // Forwards to the engine's setText.
            this.abmbiln.setText(s);
        }
    }
}
