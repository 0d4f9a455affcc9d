/*
 * Matches image signatures and gathers the results. Single-query searches walk the signature list
 * of abmbiln.meLayer.imgLib and gate each candidate with compareRecord. Each candidate that passes
 * is scored with abmbiln.meLayer.abmbilnsc.getScore, and those at or above abmbiln.getThreshold()
 * are added to out63. out63 is cleared at the start of each search and returned by getOutput. The
 * percent search limits the walk to a window of list positions taken from
 * abmbiln.meLayer.bSearchtable, so that table must have been filled from the same sorted list.
 * match_NToM opens three report files, runs one of the inherited N:M loops and then closes all
 * three.
 */
using System;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;
using System.Text;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.MatchingEngineSorted80
{
   using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

   public class MatchingEngineSortedObject : MatchingEngineSortedObjectLow
   {
       public MatchingEngineSortedObject(MatchingEngine abmbiln1) : base(abmbiln1) { }

       /// <summary>
       /// Wraps the windowed search. Any exception is logged and turned into false, and a forced
       /// garbage collection follows each search that returns normally.
       /// </summary>
       public bool match_1ToN(ImageSignature80 sig, int percent)
       {
           try
           {
               bool b = neuralFilterMatch_1ToN(sig, percent);
               GC.Collect();
               return b;
           }
           catch (Exception e1)
           {
               appendText(e1.ToString() + "\n");
               return false;
           }
       }


       /// <summary>
       /// Scans every signature in the library, with no window. pos records how far setup got, so
       /// the error log shows which step threw.
       /// </summary>
       public bool neuralFilterMatch_1ToN(ImageSignature80 sig)
       {
           long i; int matchingScore;
           int n=0;  ImageSignature80 y;
           int counts;
           int pos = 0;
           try
           {
               pos = 1;
               if (sig == null)
               {
                   appendText("No Signature! \n");
                   return false;
               }

               ImageSignature80 x = sig;
               pos = 2;
               if (x == null)
               {
                   appendText("Signature convertion fails! \n");
                   return false;
               }

               appendText(x.getImagePath() + x.getImageName() + "\n");

               pos = 3;
               if (abmbiln.meLayer.imgLib == null) { appendText("No Image Library! \n"); return false; }

               pos = 4;
               ImageSignatureList list = abmbiln.meLayer.imgLib.getList();
               if (list == null) { appendText("Image Library fails! \n"); return false; }
               
               if (canPrint) appendText("2. Lib: " + list.getN() + "\n");

               counts = 0;
               pos = 5;
               // Only the first library item is checked against the query and bound_type; the rest
               // of the list is taken to have the same attribute count.
               list.Reset();
               bool b = testTemplateVsLib(x, list.CurrentItem());
               if (b == false)
               {
                   setText("Image Template MisMatch in 1: N Matching:\n");
                   appendText("1 Length: " + x.getNumberOfAttributes() + "\n");
                   appendText("N Length: " + list.getM() + "\n");
                   appendText("Training Length: " + bound_type.Length + "\n");
                   return false;
               }//end if;

               pos = 6;
               // Earlier results are discarded only after the checks pass, so a failed check
               // leaves out63 as it was.
               out63.clear();

               int total =
               (int)(list.getN());

               pos = 7;
               i = 0;

               list.Reset();
               while (!list.EndOfList())
               {
                   y = list.CurrentItem();

                 // compareRecord works as a gate; only records that pass it are scored and
                 // compared with the threshold.
                 if (compareRecord(x, y))
                 {
                     matchingScore = abmbiln.meLayer.abmbilnsc.getScore(x, y, bound, abmtga);

                     if (matchingScore >= abmbiln.getThreshold())
                     {
                         counts++;

                         // Signature type 1 adds the record with its keyword fields. Any other
                         // type adds only path, name, ID, score and the box values.
                         if (abmbiln.getSignatureType() == 1)
                         { outputRecordWithKey(y, matchingScore); }
                         else
                         { outputRecordWithoutKey(y, matchingScore); }

                       appendText(y.getID() + " " + y.getImageName() + "\n" + matchingScore+ "\n");
                     }

                 }

                 list.Advance();
                 i++;
             }//end of while;

             // n starts at zero, so the reported total equals the matches of this single query.
             n += counts;
              
               appendText("Total Number of Matches = " + n + "\n");
           }
           catch (Exception e1)
           {
               appendText("Error Position: " + pos + "\n" + e1.ToString() + "\n");
               return false;
           }

           return true;
       } //end of neuralFilterMatch_1ToN;

       /// <summary>
       /// Same scan as the overload above, but limited to a range of list positions derived from
       /// attribute 0 of the query.
       /// </summary>
       public bool neuralFilterMatch_1ToN(ImageSignature80 sig, int percent)
       {
           long i; int matchingScore;
           int n = 0; ImageSignature80 y;
           int counts;
           int pos = 0;

           try
           {

               pos = 1;
               if (sig == null)
               {
                   appendText("No Signature! \n");
                   return false;
               }

               ImageSignature80 x = sig;
               pos = 2;
               if (x == null)
               {
                   appendText("Signature convertion fails! \n");
                   return false;
               }

               appendText(x.getImagePath() + x.getImageName() + "\n");

               pos = 3;
               if (abmbiln.meLayer.imgLib == null) { appendText("No Image Library! \n"); return false; }

               pos = 4;
               ImageSignatureList list = abmbiln.meLayer.imgLib.getList();
               if (list == null) { appendText("Image Library fails! \n"); return false; }
               if (canPrint) appendText("2. Lib: " + list.getN() + "\n");

               counts = 0;
               pos = 5;
               list.Reset();
               bool b = testTemplateVsLib(x, list.CurrentItem());
               if (b == false)
               {
                   setText("Image Template MisMatch in 1: N Matching:\n");
                   appendText("1 Length: " + x.getNumberOfAttributes() + "\n");
                   appendText("N Length: " + list.getM() + "\n");
                   appendText("Training Length: " + bound_type.Length + "\n");
                   return false;
               }//end if;

               pos = 6;
               out63.clear();

               list.Reset();

               // The half-width of the value window is the larger of bound[0] and
               // abmtga.getYMax(0, xSum), so whichever filter allows more spread decides.
               int xSum = x.getSignatureAttributes(0);
               int xSumDeltaBioFilter = bound[0];
               int xSumDeltaNeuralFilter = abmtga.getYMax(0, xSum);
               int xSumDelta = Math.Max(xSumDeltaBioFilter, xSumDeltaNeuralFilter);
               if (abmbiln.canPrint)
               {
                   appendText("xSum = " + xSum + "\n");
                   appendText("xSumDeltaBioFilter = " + xSumDeltaBioFilter + "\n");
                   appendText("xSumDeltaNeuralFilter = " + xSumDeltaNeuralFilter + "\n");
                   appendText("xSumDelta = " + xSumDelta + "\n");
               }

               // The value window [xSum - delta, xSum + delta] and the percent window around xSum
               // are intersected by taking the later start and the earlier end. Example with sums
               // 3,3,5,7,7,7, xSum 5, delta 1 and percent 0: the value window gives positions 0 to
               // 5 and the percent window gives 2 to 3, so only positions 2 and 3 are scored.
               long xBinerySearchStartSum = abmbiln.meLayer.bSearchtable.getTheStart(xSum - xSumDelta);
               long xBinerySearchStartPercent = abmbiln.meLayer.bSearchtable.getTheStartXPercent(xSum, percent);

               long xBinerySearchStart = Math.Max(xBinerySearchStartSum, xBinerySearchStartPercent);

               long xBinerySearchEndSum = abmbiln.meLayer.bSearchtable.getTheEnd(xSum + xSumDelta);
               long xBinerySearchEndPercent = abmbiln.meLayer.bSearchtable.getTheEndXPercent(xSum, percent);

               long xBinerySearchEnd = Math.Min(xBinerySearchEndSum, xBinerySearchEndPercent);

               if (abmbiln.canPrint)
               {
                   appendText("xBinerySearchStartSum = " + xBinerySearchStartSum + "\n");
                   appendText("xBinerySearchStartPercent = " + xBinerySearchStartPercent + "\n");
                   appendText("xBinerySearchStart = " + xBinerySearchStart + "\n");

                   appendText("xBinerySearchEndSum = " + xBinerySearchEndSum + "\n");
                   appendText("xBinerySearchEndPercent = " + xBinerySearchEndPercent + "\n");
                   appendText("xBinerySearchEnd = " + xBinerySearchEnd + "\n");
               }

               i = xBinerySearchStart;

               // AdvanceN moves the freshly reset cursor to the first position of the window. i
               // mirrors the cursor position, so the loop stops after xBinerySearchEnd, which is
               // included.
               list.AdvanceN((int)(xBinerySearchStart));
               while ((!list.EndOfList()) && (i <= xBinerySearchEnd))
               {
                   if (abmbiln.canPrint) appendText("" + i + "\n");
                   i++;
                   y = list.CurrentItem();

                   if (compareRecord(x, y))
                   {
                       matchingScore = abmbiln.meLayer.abmbilnsc.getScore(x, y, bound, abmtga);

                       if (matchingScore >= abmbiln.getThreshold())
                       {
                           counts++;

                           if (abmbiln.getSignatureType() == 1)
                           { outputRecordWithKey(y, matchingScore); }
                           else
                           { outputRecordWithoutKey(y, matchingScore); }

                           appendText(y.getID() + " " + y.getImageName() + "\n" + matchingScore+"\n");
                       }

                   }

                   list.Advance();
               }//end of while;
               n += counts;
               appendText("Total Number of Matches = " + n + "\n");
           }
           catch (Exception e1)
           {
               appendText("Error Position: " + pos + "\n" + e1.ToString() + "\n");
               return false;
           }

           return true;
       } //end of neuralFilterMatch_1ToN;

       /// <summary>
       /// Returns out63 itself rather than a copy, so its contents change with the next search on
       /// this object.
       /// </summary>
       public Results_1N match_1To1(ImageSignature80 sig, ImageSignature80 sig1)
       {

           match_1To1_long(sig, sig1);

           return out63;
       }

       /// <summary>
       /// Scores one pair. Returns -1 on a null argument or an exception and 0 when compareRecord
       /// rejects the pair. Otherwise it returns the score, which is reported as 0 when below the
       /// threshold.
       /// </summary>
       internal long match_1To1_long(ImageSignature80 sig, ImageSignature80 sig1)
       {
           ImageSignature80 x;
           ImageSignature80 y;
           long matchingScore = 0;

           // out63 is cleared before the argument checks, so even a call that fails leaves no
           // earlier results in it.
           out63.clear();

           try
           {
               if (sig == null)
               {
                   appendText("No Signature! \n");
                   return -1;
               }

               if (sig1 == null)
               {
                   appendText("No Signature! \n");
                   return -1;
               }

               x = sig;
               if (x == null)
               {
                   appendText("Signature convertion fails! \n");
                   return -1;
               }

               appendText("" +
                   x.getImagePath() +
                   x.getImageName() +
                   "\n");


               x = sig;
               y = sig1;



               if (compareRecord(x, y))
               {
                   matchingScore = abmbiln.meLayer.abmbilnsc.getScore(x, y, bound, abmtga);

                   if (matchingScore >= abmbiln.getThreshold())
                   {
                       appendText(y.getID() + " " + y.getImageName() + "\n" + matchingScore + "\n");
                   }
                   else matchingScore = 0;

                   // Once the pair passes compareRecord, a record is added even when the score was
                   // zeroed for falling below the threshold.
                   if (abmbiln.getSignatureType() == 1)
                   { outputRecordWithKey(y, matchingScore); }
                   else
                   { outputRecordWithoutKey(y, matchingScore); }
               }

           }
           catch (Exception e1)
           {
               appendText(e1.ToString() + "\n");
               return -1;
           }


           return matchingScore;
       } //end of match_1To1 ;

       /// <summary>
       /// Checks both signatures and passes the pair to compareRecord_Diagnosis with iLevel. Unlike
       /// match_1To1_long, it leaves out63 untouched; it returns -1 on null input or an exception.
       /// </summary>
       public long match_1To1_Diagnosis(ImageSignature80 sig, ImageSignature80 sig1, int iLevel)
       {
           ImageSignature80 x;
           ImageSignature80 y;
           long matchingScore = 0;

           try
           {
               if (sig == null)
               {
                   appendText("No Signature! \n");
                   return -1;
               }

               if (sig1 == null)
               {
                   appendText("No Signature! \n");
                   return -1;
               }

               x = sig;
               if (x == null)
               {
                   appendText("Signature convertion fails! \n");
                   return -1;
               }

               y = sig1;
               if (y == null)
               {
                   appendText("Signature convertion fails! \n");
                   return -1;
               }

               matchingScore = compareRecord_Diagnosis(x, y, iLevel);

           }
           catch (Exception e1)
           {
               appendText(e1.ToString() + "\n");
               return -1;
           }


           return matchingScore;
       } //end of match_1To1_Diagnosis;

       /// <summary>
       /// Adds one full result row: R and S are always written as "0", and keyword slots 0 to 9 are
       /// copied as text.
       /// </summary>
       private void outputRecordWithKey(ImageSignature80 imgSigTmp, long matchingScore)
       {
           out63.addImagePath(imgSigTmp.getImagePath());
           out63.addImageName(imgSigTmp.getImageName());
           out63.addImageID(imgSigTmp.getID());
           out63.addScore("" + matchingScore);
           out63.addX("" + imgSigTmp.getImageX());
           out63.addY("" + imgSigTmp.getImageY());
           out63.addW("" + imgSigTmp.getImageW());
           out63.addH("" + imgSigTmp.getImageH());
           out63.addR("0");
           out63.addS("0");
           out63.addKey0("" + imgSigTmp.getKeyWords(0));
           out63.addKey1("" + imgSigTmp.getKeyWords(1));
           out63.addKey2("" + imgSigTmp.getKeyWords(2));
           out63.addKey3("" + imgSigTmp.getKeyWords(3));
           out63.addKey4("" + imgSigTmp.getKeyWords(4));
           out63.addKey5("" + imgSigTmp.getKeyWords(5));
           out63.addKey6("" + imgSigTmp.getKeyWords(6));
           out63.addKey7("" + imgSigTmp.getKeyWords(7));
           out63.addKey8("" + imgSigTmp.getKeyWords(8));
           out63.addKey9("" + imgSigTmp.getKeyWords(9));
       }

       /// <summary>
       /// Shorter row used for signature types other than 1: no R, S or keyword fields are added.
       /// </summary>
       private void outputRecordWithoutKey(ImageSignature80 imgSigTmp, long matchingScore)
       {
           out63.addImagePath(imgSigTmp.getImagePath());
           out63.addImageName(imgSigTmp.getImageName());
           out63.addImageID(imgSigTmp.getID());
           out63.addScore("" + matchingScore);
           out63.addX("" + imgSigTmp.getImageX());
           out63.addY("" + imgSigTmp.getImageY());
           out63.addW("" + imgSigTmp.getImageW());
           out63.addH("" + imgSigTmp.getImageH());
       }

       /// <summary>
       /// Same full row as outputRecordWithKey, but built from values already in string form.
       /// </summary>
       private 
       void outputRecord(
              string matchingDir,
              string matchingFileName,
              string matchingID,
              long matchingScore,
              string x,
              string y,
              string w,
              string h,
              string k0,
              string k1,
              string k2,
              string k3,
              string k4,
              string k5,
              string k6,
              string k7,
              string k8,
              string k9
           )
       {
           out63.addImagePath(matchingDir);
           out63.addImageName(matchingFileName);
           out63.addImageID(matchingID);
           out63.addScore("" + matchingScore);
           out63.addX("" + x);
           out63.addY("" + y);
           out63.addW("" + w);
           out63.addH("" + h);
           out63.addR("0");
           out63.addS("0");
           out63.addKey0("" + k0);
           out63.addKey1("" + k1);
           out63.addKey2("" + k2);
           out63.addKey3("" + k3);
           out63.addKey4("" + k4);
           out63.addKey5("" + k5);
           out63.addKey6("" + k6);
           out63.addKey7("" + k7);
           out63.addKey8("" + k8);
           out63.addKey9("" + k9);
       }

       /// <summary>
       /// Short-row counterpart taking string values, matching the fields of
       /// outputRecordWithoutKey.
       /// </summary>
       private void outputRecord(
              string matchingDir,
              string matchingFileName,
              string matchingID,
              long matchingScore,
              string x,
              string y,
              string w,
              string h
           )
       {
           out63.addImagePath(matchingDir);
           out63.addImageName(matchingFileName);
           out63.addImageID(matchingID);
           out63.addScore("" + matchingScore);
           out63.addX("" + x);
           out63.addY("" + y);
           out63.addW("" + w);
           out63.addH("" + h);
       }

       public Results_1N getOutput()
       {
           return out63;
       }

       /// <summary>
       /// Writes an N:M comparison of a1_lib against a2_lib into fnb and its .htm and .html
       /// siblings. close() runs on every exit after open, so files opened before a failure are
       /// still closed.
       /// </summary>
       public bool match_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string fnb)
       {
           setText("Neural Filter Matching:\n Query Set + Target Set...\n");

       sb = new StringBuilder();
           bool b = open(fnb);
           if (b == false)
           {
               b = close();
               return false;
           }

           // isVersion2007 picks between the two inherited loops, which compare in the same way
           // but keep their lists in separate fields.
           if (isVersion2007)
           {
               b = Compare_doubleLoop_2007(a1_lib, a2_lib);
           } //end if;
           else
           {
               b = Compare_doubleLoop(a1_lib, a2_lib);
           }//end else;

           if (b == false)
           {
               b = close();
               return false;
           }

           appendText(fnb + " generated!\n");

           // A failed close turns an otherwise completed run into false.
           b = close();
           if (b == false) return false;

           return true;
       }

       /// <summary>
       /// Opens fnb as given through abmf, then the same path with .htm through abmf1 and with
       /// .html through abmf2. The opening html and body tags go to the last two. Any failure
       /// returns false at once and leaves the files opened so far for close() to handle.
       /// </summary>
       private bool open(string fnb)
       {
           bool b = abmf.open(fnb);
           if (b == false) return false;

           string fnb1 = System.IO.Path.ChangeExtension(fnb, ".htm");
           b = abmf1.open(fnb1);
           if (b == false) return false;

           abmf1.print("<html>");
           abmf1.print("<body>");

           string fnb2 = System.IO.Path.ChangeExtension(fnb, ".html");
           b = abmf2.open(fnb2);
           if (b == false) return false;
           abmf2.print("<html>");
           abmf2.print("<body>");

           return true;
       }

      /// <summary>
      /// Single-file variant: wraps the output in html only when getNeuralOutputType() is 1.
      /// </summary>
      bool open_old(string fnb)
      {
         bool b = abmf.open(fnb);
         if (b == false) return false;

         switch (abmbiln.getNeuralOutputType())
         {
            case 1:
            abmf.print("<html>");
            abmf.print("<body>");
               break;
            default:
               break;

         }//end switch;
         return true;
      }

        /// <summary>
        /// All three files are closed whatever happened before; the result is true only if each
        /// close succeeds.
        /// </summary>
        bool close()
        {
            bool b = abmf.outputClose();

            abmf1.print("</html>");
            abmf1.print("</body>");
            bool b1 = abmf1.outputClose();

            abmf2.print("</html>");
            abmf2.print("</body>");
            bool b2 = abmf2.outputClose();

            if (b == true && b1 == true && b2 == true) return true;
            return false;
        }

      /// <summary>
      /// Counterpart of open_old: the same output-type switch decides whether closing tags are
      /// written before abmf is closed.
      /// </summary>
      bool close_old()
      {
         switch (abmbiln.getNeuralOutputType())
         {
            case 1:
                abmf.print("</html>");
                abmf.print("</body>");
               break;
            default:
               break;

         }//end switch;

         return abmf.outputClose();
      }

   }//end of MatchingEngineSortedObject;
}
