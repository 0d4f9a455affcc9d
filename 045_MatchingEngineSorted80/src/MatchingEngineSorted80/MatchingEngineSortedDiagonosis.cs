/*
 * Runs a one-to-one diagnostic comparison of two images and reports the outcome as an int code.
 * The path overload loads two bitmaps. The bitmap overload turns them into signatures with the
 * supplied generator and prints each signature as text. It then asks the layer's
 * findMatch11_Diagnosis for a score. Each failing step returns its own negative code. All printed
 * text goes through the layer's appendText.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.SignatureGenerator80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.MatchingEngine80;
using Peldador.TransApplet80.MatchingEngineTraining80;
using Peldador.TransApplet80.ImageLibrary80;

namespace Peldador.TransApplet80.MatchingEngineSorted80 
{
	  public class MatchingEngineSortedDiagonosis
	  {
		 Peldador.TransApplet80.ImageSignature80.ImageSignature80 imgSig1;
		 Peldador.TransApplet80.ImageSignature80.ImageSignature80 imgSig2;

        Peldador.TransApplet80.SignatureGenerator80.SignatureGenerator sigGen;
		MatchingEngineSortedLayer mr;
        public MatchingEngineSortedDiagonosis(SignatureGenerator sigGen1, MatchingEngineSortedLayer mr1)
		{
			 mr = mr1;
			 sigGen = sigGen1;
		}
       public int runDiagonosis(Bitmap b1, Bitmap b2)
        {
            try
            {
                // Failures are numbered by step: -1 for the first image, -2 for the second, -3 or
                // -4 when a signature has status zero or below.
                imgSig1 = sigGen.getSignature(b1);
                appendLine(imgSig1.toString());
            }
            catch (Exception e)
            {
                appendLine(e.ToString());
                return -1;
            }

            try
            {
                imgSig2 = sigGen.getSignature(b2);
                appendLine(imgSig2.toString());
            }
            catch (Exception e)
            {
                appendLine(e.ToString());
                return -2;
            }

            if (imgSig1.getStatus() <= 0)
            {
                return -3;
            }
            if (imgSig2.getStatus() <= 0)
            {
                return -4;
            }

            return runDiagonosis(imgSig1, imgSig2);
        }

        public int runDiagonosis(string s1, string s2)
        {
            Bitmap b1, b2;
            try
            {
                // A path that cannot be loaded gives the same -1 or -2 code that a failed
                // signature gives in the bitmap overload.
                b1 = new Bitmap(s1);
            }
            catch (Exception e)
            {
                appendLine(e.ToString());
                return -1;
            }

            try
            {
                b2 = new Bitmap(s2);
            }
            catch (Exception e)
            {
                appendLine(e.ToString());
                return -2;
            }

            return runDiagonosis(b1, b2);
        }			   

       private int runDiagonosis(ImageSignature80.ImageSignature80 i1, ImageSignature80.ImageSignature80 i2)
        {
            long result = 0;
            // Compares the signatures stored in imgSig1 and imgSig2 by the bitmap overload,
            // passing 1 as the third argument.
            result = mr.findMatch11_Diagnosis(imgSig1, imgSig2,1);
            // A positive score is returned as it is, and zero or a negative score both become 0,
            // so the result never collides with the negative error codes.
            if (result > 0)
                return (int)result;
            else
                return 0;
        }

       private void appendText(String s)
       {
           mr.appendText(s);
       }
       private void appendLine(String s)
       {
           mr.appendText(s + "\n");
       }
	   }
	   
	 }
