/*
 * Runs an N:M comparison between two image libraries. testNN checks both libraries, stores their
 * signature lists in the fields a1_y and a2_y, and compares the attribute lengths of the first
 * item in each. Compare_doubleLoop_start then pairs every signature of the first list with every
 * signature of the second through singleLoop_Start. Matches that pass the threshold are written
 * out, and countsum holds their running total. test1N does the same checks for matching one
 * signature against the layer's own library.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.Results_1N80;

using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.ImageLibrary80;

namespace Peldador.TransApplet80.MatchingEngineUS80 {
	using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;
    
	public class MatchingEngineUSObjectLow:MatchingEngineUSObjectData{
		
			public MatchingEngineUSObjectLow( MatchingEngineUS80 abmbiln1) :base(abmbiln1) 	{
		}

		/// <summary>
		/// These lists are filled only by testNN, so the loops below depend on it having run first.
		/// </summary>
		ImageSignatureList a2_y = null;
        ImageSignatureList a1_y = null; 
		/// <summary>
		/// Reset at the start of each N:M run and increased once per outer item.
		/// </summary>
		int countsum = 0;       


		/// <summary>
		/// Compares only the lengths of the two attribute arrays, not their values. Lengths 64 and
		/// 64 pass; 64 and 32 fail.
		/// </summary>
		protected bool testTemplateVsLib(ImageSignature80 trainTemplate, ImageSignature80 libTemplate){

			int d1 = trainTemplate.getSignatureAttributes().Length ;
			int d2 = libTemplate.getSignatureAttributes().Length ;
			int dim = d1; 
			bool bool1 = (d1 == d2);
			bool bool2 = (d1==dim);
            return (bool1 && bool2);
		}



		/// <summary>
		/// Stops at the first null library and reports which one it was.
		/// </summary>
		private bool testBothLib(ImageLibrary  a1_lib, ImageLibrary  a2_lib)		{
			if (a1_lib==null){
				appendText("No Input data a1! \n");
				return false;
						   }
			if (a2_lib==null){
				appendText("No Input data a2! \n");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks the list fields that testNN has just assigned.
		/// </summary>
		bool testBothArray()		{
			if (a1_y==null){
				appendText("Signature array 1 fails! \n");
				return false;
						   }
			if (a2_y==null){
				appendText("Signature array 1 fails! \n");
				return false;
			}
			return true;
		}

		//n: m match
		//loop1 on test -it.. train-it
		// This method does  all the checking before going into the pair wise matching
		protected bool Compare_doubleLoop(ImageLibrary a1_lib, ImageLibrary a2_lib) {

			// Must come first, because it loads a1_y and a2_y, which the loops read.
			bool b = testNN(a1_lib, a2_lib);
			if (!b) return false;
			if (verbose) appendText("Test completed.\n");
            return Compare_doubleLoop_start();
		}
        /// <summary>
        /// Compares one signature x against the whole second list and adds its hits to countsum.
        /// The index i is not used here.
        /// </summary>
        bool singleLoop_Start(int i, ImageSignature80 x)
        {
            try{
                
                ImageSignature80 y =null;   

                int countsub = 0;
                appendText1(x.getImagePath()+x.getImageName());
                a2_y.getN();
                // Moves back to the start because the previous call left the list at its end.
                a2_y.Reset();
                while (!a2_y.EndOfList()){
                    
                    y= a2_y.CurrentItem();

                    if ( compareRecord(x, y) ) {
                        // A score is computed only for pairs that compareRecord accepts. A score
                        // equal to the threshold counts: with a threshold of 50, a score of 50 is
                        // a match.
                        int TestScore = abmbiln.meLayer.abmbilnsc.getScoreUS(x, y, UnserpervisedScale);
                        if (TestScore >= abmbiln.getThreshold()) {
                            countsub ++;
                            appendText1(y.getImagePath() + y.getImageName());
                            appendText2("" + abmbiln.meLayer.abmbilnsc.getScoreUS(x, y, UnserpervisedScale));
                            
                        }


                    }

                    a2_y.Advance();
                }
                // Added once, after the full inner pass.
                countsum +=countsub;
                appendText1("");
                
                return true;
            }
            catch(Exception e1)
            {
                // Returning false here makes Compare_doubleLoop_start stop the whole run.
                appendText(e1.ToString() + "\n");
                return false;
            }

        }



		bool  Compare_doubleLoop_start()		{
            // Cleared so that running the comparison again does not add to the previous total.
            countsum = 0;
			try{


                a1_y.getN();
                ImageSignature80 x=null;
				int i = 0;
                a1_y.Reset();
				while (!a1_y.EndOfList()){
                    // i values of 9, 19, 29 and so on give a line break after every tenth outer
                    // item.
                    if (i % 10 ==9) abmbiln.setText("\n");
                    x = a1_y.CurrentItem();
                    bool b = singleLoop_Start( i, x);
                    // Ends early without printing the total.
                    if (!b) return false;

					a1_y.Advance();
				
					i++;
				}

			}
			catch(Exception e){
				appendText( e.ToString() + "\n" );
				return false;
			}
			appendText2("Total Number of Matches = " + countsum);
			return true;
		}

		/// <summary>
		/// Checks before a 1:N search. Success is reported only when the signature exists, the
		/// library and its list exist, and the lengths match the library's first item.
		/// </summary>
		protected bool test1N(ImageSignature80 sig){
			if (sig==null){
				appendText("1. No Signature! \n");
				return false;
			}
            ImageSignature80 sig1 = sig;
			if (sig1 == null){
				appendText("2. Signature convertion fails! \n");
				return false;
			}
			if (abmbiln.meLayer.imgLib==null){
				appendText("3. No Image Library! \n");
				return false;
			}
			// A local list taken from the layer's image library, not the a2_y field used by the
			// N:M loops.
			ImageSignatureList a2_y = abmbiln.meLayer.imgLib.getList();
			if (a2_y ==null){
				appendText("4. Image Library signature conversion fails! \n");
				return false;
			}
			if (verbose) appendText("4. Lib: " + a2_y.getN() + "\n");
			ImageSignature80 c1 = sig1; 
            a2_y.Reset();
			// Only the library's first item is checked for length.
			bool b=testTemplateVsLib(c1, a2_y.CurrentItem());
			if (!b) {
				setText("5. Image Template MisMatch in 1: N Matching:\n");
				appendText("1 Length: " + c1.getSignatureAttributes().Length + "\n");
				appendText("N Length: " + a2_y.CurrentItem().getSignatureAttributes().Length + "\n");
				
				return false;
			}
			
			// Cleared only after every check has passed.
			out63.clear();
			return true;
		}
		
		
		//n: m match
		protected bool testNN(ImageLibrary a1_lib, ImageLibrary a2_lib)		{
			
			if (verbose) appendText("1. test both lib.\n");
			bool b  = testBothLib(a1_lib, a2_lib);
			if (!b) return false;

			if (verbose) appendText("2. test both array.\n");
			
			a1_y = a1_lib.getList();

			if (a1_y==null){
				appendText("2A. Getting first library fails.\n");
				return false;
			}
			if (verbose) appendText("2A. First Array OK.\n");
			long l = a1_y.getN();
			if (verbose) appendText("Array1: " + l + "\n");
			
			a2_y = a2_lib.getList();	
			
			// A null second list is shown as 0 and then rejected by testBothArray.
			long l1 = a2_y == null ? 0 : a2_y.getN(); 
			if (verbose) appendText("Array1: " + l1 + "\n");
			
			b = testBothArray();
			if (!b) return false;

			if (verbose) appendText("3. test both array.\n");
            
            a1_y.Reset();
            a2_y.Reset();
			// Only the first item of each list is compared, so all other items are assumed to have
			// the same length.
			b=testTemplateVsLib(a1_y.CurrentItem(), a2_y.CurrentItem());
			if (!b) {
				setText("Image Template MisMatch in N: M Matching:\n");
				appendText("a1.txt file: " + a1_y.CurrentItem().getSignatureAttributes().Length + "\n");
				appendText("a2.txt file: " + a2_y.CurrentItem().getSignatureAttributes().Length + "\n");
				return false;
			}

			return true;
		}
	}
	
}
