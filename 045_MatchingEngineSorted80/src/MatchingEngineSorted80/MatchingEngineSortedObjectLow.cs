/*
 * Carries out the N:M comparison for match_NToM, scoring every signature of the first library
 * against every signature of the second. compareRecord is the gate and abmbiln.getThreshold() the
 * cutoff. For each query, appendText1 receives its path and name, then the path and name of each
 * hit, then an empty entry. appendText2 receives each hit's score and, at the end, the total.
 * There are two copies of the loop: one keeps its lists in a1_y and a2_y, the other in a1_list and
 * a2_list. countsum is shared and reset at the start of either.
 */
using System;
using System.Windows.Forms;

using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;

namespace Peldador.TransApplet80.MatchingEngineSorted80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

    public class MatchingEngineSortedObjectLow : MatchingEngineSortedObjectData
    {
        ImageSignatureList a2_y;
        ImageSignatureList a1_y;
        int countsum;
        ImageSignatureList a1_list;
        ImageSignatureList a2_list;
        public MatchingEngineSortedObjectLow(MatchingEngine abmbiln1) : base(abmbiln1) { }

        /// <summary>
        /// Compatible only when both signatures and bound_type all have the same length; for
        /// example, 64, 64 and 64 pass, while 64, 64 and 32 fail.
        /// </summary>
        protected bool testTemplateVsLib(ImageSignature80 trainTemplate, ImageSignature80 libTemplate)
        {
            int a = trainTemplate.getNumberOfAttributes();
            int b = libTemplate.getNumberOfAttributes();
            int c = bound_type.Length;
            if (a == b && a == c) return true;
            return false;
        } //end of test Template vs lib;

        bool testBothLib(ImageLibrary a1_lib, ImageLibrary a2_lib)
        {
            if (a1_lib == null) { appendText("No Input data a1! \n"); return false; }
            if (a2_lib == null) { appendText("No Input data a2! \n"); return false; }

            return true;
        }

       bool testBothArray()
       {
           if (a1_y == null) { appendText("Signature array 1 fails! \n"); return false; }
           if (a2_y == null) { appendText("Signature array 1 fails! \n"); return false; }

           return true;
       }

       /// <summary>
       /// Checks both libraries, fetches their lists and checks that the first items are compatible
       /// before starting the nested loop. A mismatch logs the attribute lengths and stops.
       /// </summary>
       protected bool Compare_doubleLoop(ImageLibrary a1_lib, ImageLibrary a2_lib)
       {
           if (canPrint) appendText("1. test both lib.\n");
           bool bb = testBothLib(a1_lib, a2_lib);
           if (bb == false) return false;

           if (canPrint) appendText("2. test both array.\n");
           a1_y = a1_lib.getList();
           long n = a1_y.getN();
           if (canPrint) appendText("Array1: " + n + "\n");

           a2_y = a2_lib.getList();
           long m = a2_y.getN();
           if (canPrint) appendText("Array1: " + m + "\n");

           bb = testBothArray();
           if (bb == false) return false;

           if (canPrint) appendText("3. test both array.\n");
           a1_y.Reset();
           a2_y.Reset();
           bb = testTemplateVsLib(a1_y.CurrentItem(), a2_y.CurrentItem());
           if (bb == false)
           {
              setText("Image Template MisMatch in N: M Matching:\n");
              appendText("a1.txt file: " + a1_y.getM() + "\n");
              appendText("a2.txt file: " + a2_y.getM() + "\n");
              appendText("Training Length: " + bound_type.Length + "\n");
              return false;
           }//end if;

           if (canPrint) appendText("Test completed.\n");

           return Compare_doubleLoop_start();
        }

        /// <summary>
        /// Inner loop for one query: it resets a2_y and walks all of it, so every query sees the
        /// whole second list. getScore is called twice for each hit, once for the threshold test
        /// and once for the text written.
        /// </summary>
        bool singleLoop_Start(int i, ImageSignature80 x)
        {
           try
           {
              int counts = 0;

              ImageSignature80 y;
              appendText1(x.getImagePath() + x.getImageName());
              long m = a2_y.getN();
              int cnt = 0;
              a2_y.Reset();
              while (!a2_y.EndOfList())
              {
                 y = a2_y.CurrentItem();
                 bool b = compareRecord(x, y);
                 if (b == true)
                 {
                    int score = abmbiln.meLayer.abmbilnsc.getScore(x, y, bound, abmtga);
                    if (score >= abmbiln.getThreshold())
                    {
                       counts++;
                       appendText1(y.getImagePath() + y.getImageName());
                       appendText2("" + abmbiln.meLayer.abmbilnsc.getScore(x, y, bound, abmtga));
                    }
                 }
                 a2_y.Advance();
                 cnt++;
              }//end of while;
              // countsum accumulates over all queries and is printed as the total by
              // Compare_doubleLoop_start.
              countsum += counts;
              appendText1("");
              return true;
           }
           catch (Exception e1)
           {
              appendText(e1.ToString() + "\n");
              return false;
           }
       }//end of singleLoop_Start;

        /// <summary>
        /// Outer loop over a1_y. The first failing query stops the whole run and returns false
        /// before the total is written.
        /// </summary>
        bool Compare_doubleLoop_start()
        {
            countsum = 0;

            try
            {
                a1_y.getN();
                ImageSignature80 x;
                int i = 0;
                a1_y.Reset();
                while (!a1_y.EndOfList())
                {
                    // Writes a line break through abmbiln every tenth query, at i = 9, 19, 29 and
                    // so on.
                    if ((i % 10) == 9) abmbiln.setText("\n");
                    x = a1_y.CurrentItem();
                    bool b = singleLoop_Start(i, x);
                    if (b == false) return false;
                    a1_y.Advance();
                    i++;
                } //end of while;
            }
            catch (Exception e1)
            {
                appendText(e1.ToString() + "\n");
                return false;
            }

            appendText2("Total Number of Matches = " + countsum);

            return true;
        }//end of Compare_doubleLoop_start;

        //****************************************
        //****************************************
        
        bool testBothArray_2007()
        {
            if (a1_list == null) { appendText("Signature array 1 fails! \n"); return false; }
            if (a2_list == null) { appendText("Signature array 2 fails! \n"); return false; }

            return true;
        }

        /// <summary>
        /// Same setup as Compare_doubleLoop, but the lists go into a1_list and a2_list and their
        /// counts are cast to int for the log.
        /// </summary>
        protected bool Compare_doubleLoop_2007(ImageLibrary a1_lib, ImageLibrary a2_lib)
        {
            if (canPrint) appendText("1. test both lib.\n");
            bool bb = testBothLib(a1_lib, a2_lib);
            if (bb == false) return false;

            if (canPrint) appendText("2. test both array.\n");
            a1_list = a1_lib.getList();
            int n = (int)a1_list.getN();
            if (canPrint) appendText("Array1: " + n + "\n");

            a2_list = a2_lib.getList();
            int m = (int)a2_list.getN();
            if (canPrint) appendText("Array1: " + m + "\n");

            bb = testBothArray_2007();
            if (bb == false) return false;

            if (canPrint) appendText("3. test both array.\n");
            a1_list.Reset();
            a2_list.Reset();
            bb = testTemplateVsLib(a1_list.CurrentItem(), a2_list.CurrentItem());
            if (bb == false)
            {
                setText("Image Template MisMatch in N: M Matching:\n");
                appendText("a1.txt file: " + a1_list.getM() + "\n");
                appendText("a2.txt file: " + a2_list.getM() + "\n");
                appendText("Training Length: " + bound_type.Length + "\n");
                return false;
            }//end if;

            if (canPrint) appendText("Test completed.\n");

            return Compare_doubleLoop_start_2007();
        }

        /// <summary>
        /// Outer loop of the 2007 variant. Like Compare_doubleLoop_start, it resets countsum first
        /// and stops at the first failing query.
        /// </summary>
        bool Compare_doubleLoop_start_2007()
        {
            countsum = 0;

            try
            {
                a1_list.Reset();
                ImageSignature80 x;
                int i = 0;
                while (!a1_list.EndOfList())
                {
                    if ((i % 10) == 9) abmbiln.setText("\n");
                    x = a1_list.CurrentItem();
                    bool b = singleLoop_Start_2007(i, x);
                    if (b == false) return false;
                    i++;
                    a1_list.Advance();
                } //end of while;
            }
            catch (Exception e1)
            {
                appendText(e1.ToString() + "\n");
                return false;
            }

            appendText2("Total Number of Matches = " + countsum);

            return true;
        }//end of Compare_doubleLoop_start_2007;

        /// <summary>
        /// Inner loop of the 2007 variant; it is the same as singleLoop_Start but walks a2_list
        /// from its start for each query.
        /// </summary>
        bool singleLoop_Start_2007(int i, ImageSignature80 x)
        {
            try
            {
                int counts = 0;
                appendText1(x.getImagePath() + x.getImageName());

                ImageSignature80 y;
                a2_list.Reset(); int cnt = 0;
                while (!a2_list.EndOfList())
                {
                    y = a2_list.CurrentItem();
                    bool b = compareRecord(x, y);
                    if (b == true)
                    {
                        int score = abmbiln.meLayer.abmbilnsc.getScore(x, y, bound, abmtga);
                        if (score >= abmbiln.getThreshold())
                        {
                            counts++;
                            appendText1(y.getImagePath() + y.getImageName());

                            appendText2("" + abmbiln.meLayer.abmbilnsc.getScore(x, y, bound, abmtga));
                        }
                    }
                    cnt++;
                    a2_list.Advance();
                } //end of while;
                // The per-query count is added only after the whole second list is walked; an
                // exception part-way through returns false and drops the partial count.
                countsum += counts;
                appendText1("");
                return true;
            }
            catch (Exception e1)
            {
                appendText(e1.ToString() + "\n");
                return false;
            }
        }//end of singleLoopStart;

    }

}
