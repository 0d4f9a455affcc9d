/*
 * Compares two image signatures attribute by attribute, treating two values as equal when their
 * difference stays within a percentage of their mean, and writes diagnostic text along the way.
 * The constructor takes the layer, display and message sink from the owning engine. compareRecord
 * tallies mismatches and a weighted sensitivity score against the engine's blurring and
 * sensitivity limits, while compareRecord_Diagnosis encodes the first mismatching index in its
 * return value. doCompare filters a signature by its first attribute using cuts set through
 * setTrainingInput. currentSum is written from the first attribute pair by both comparisons.
 */
using System;

using System.Windows.Forms;
using System.Text;

using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.Results_1N80;

using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.ImageLibrary80;

namespace Peldador.TransApplet80.MatchingEngineUS80 {
	using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

	public class MatchingEngineUSObjectData {

		public MatchingEngineUSObjectData(MatchingEngineUS80 abmbiln1) 	{
			abmbiln = abmbiln1;
			me = abmbiln.meLayer;
			out63 = new Results_1N80.Results_1N( abmbiln1.display);
			abmf = new abmFile(abmbiln1.msg);
			abmf1 = new abmFile(abmbiln1.msg);
			abmf2 = new abmFile(abmbiln1.msg);
		}

		public MatchingEngineUS80 abmbiln 	= null; 
		public MatchingEngineUSLayer me 	= null;


		protected bool  verbose = true;
        
		/// <summary>
		/// Percentage tolerance shared by compareIntUntrained and getSensitivityContribution.
		/// </summary>
		private int unserpervisedScale = 20;
		internal int UnserpervisedScale {
			get {return unserpervisedScale;}
			set {unserpervisedScale = value;}
		}
        
		protected char  carriageReturn = (char)13;
		private int iOutputType;
		public Results_1N out63 = null;
		protected StringBuilder sb = null;
		internal abmFile abmf;
		internal abmFile abmf1;
		internal abmFile abmf2;


        int lowCut = 0;
        int highCut = 10000;
        /// <summary>
        /// The iOut argument is ignored; the cuts only affect doCompare, and the result is always
        /// true.
        /// </summary>
        public bool setTrainingInput(int lCut, int hCut, int iOut)
        {
            lowCut = lCut;
            highCut = hCut;
            return true;
        }

		int currentSum = 0;


		bool compareInt(int i1, int i2, int bound)
		{
			return compareIntUntrained( i1,  i2,  bound);
		}

	
		/// <summary>
		/// Equal values always match; otherwise the difference must be strictly below bound percent
		/// of the integer mean. For 100 and 110 with bound 20, the limit is 2100/100 = 21 and the
		/// difference is 10, so they match; for 0 and 5 the limit is 0, so they don't.
		/// </summary>
		bool compareIntUntrained(int i1, int i2, int bound)
		{

			int average = (i1+i2)/2;
			if (i2==i1)	return true;
			bool b = false;
			int difference = Math.Abs(i1-i2);
			if (difference < (average*bound)/100) b = true;
			else b=false;
			
			return b;
		}        




		bool belowLowCuts( int sum)	{	
			if (verbose){
				appendText(" sum < lowCut : " + sum + " " + lowCut);				
			}
			if (sum < lowCut) return true;
			else return false;
		}
		
	
		bool aboveHighCuts( int sum){	
			if (sum > highCut) return true;
			else return false;
		}


		/// <summary>
		/// Rejects a signature whose first attribute lies outside lowCut..highCut; both bounds are
		/// inclusive.
		/// </summary>
		bool 	doCompare(ImageSignature80 c1){
			bool b = true;
			int sum = c1.getSignatureAttributes(0) ;
			
		
			b = belowLowCuts(sum);	
			if (verbose)appendText(" " + b);
			if (b) return false;
			b = aboveHighCuts(sum);	
			if (verbose)appendText(" " + b);
			if (b) return false;
			return true;
		}
	
	
	
	
		/// <summary>
		/// k is unused. The bound is 1 plus scale percent of the mean. For 100 vs 150 at scale 20,
		/// bound = 1 + 2500/100 = 26 and dif = 50, giving 1 + 240/26 = 10.
		/// </summary>
		int getSensitivityContribution( int i1, int i2, int k){
		int bound = 0;
			if (i1 == i2) return 0;
			if (i1 ==0 && i2==0) return 0;
			bound = 1+ (UnserpervisedScale *  ((i1+i2)/2)  )/100 ; 
			int dif = Math.Abs ( i1 - i2);
			if (dif <= bound) return 0;
			else 
			{
				int sen = 1 + ((dif - bound)*10)/bound;
				return sen;
			}
		
		}
		
	
		/// <summary>
		/// Only the first min(t1, t2) attributes are compared. Each mismatch raises both counters,
		/// and the result turns false once either exceeds getBlurring or getSensitivity; the loop
		/// then stops on its next pass.
		/// </summary>
		internal bool 	compareRecord(ImageSignature80 c1, ImageSignature80 c2)		{ 
			// get the attribute list
			int i1=0, i2=0;
			bool ret=true;
			
			int t1 = c1.getSignatureAttributes().Length;
			int t2 = c2.getSignatureAttributes().Length;
			int dim = Math.Min(t1,t2  );
	
			

			int bio = abmbiln.getBlurring();
			int neur = abmbiln.getSensitivity();

			int countBioFilter = 0;
			int countNeuralFilter = 0;

			int page = 0;
			for (int l1=0; l1<dim; l1++){		
				if (ret == false ) break;
				page = 0;
				switch (page){
					case 0:
							
					   i1 = c1.getSignatureAttributes(l1);
					 i2 = c2.getSignatureAttributes(l1);
					
					  if (l1 ==0){
						currentSum = (i1+i2)/2;
					  }
							 
						// signature value comparison
						if (!compareInt(i1, i2,  UnserpervisedScale)){
							// increment No Match Count 
							countBioFilter++;
							countNeuralFilter += getSensitivityContribution(i1, i2, l1);
							bool boo = ( countBioFilter <= bio );
							bool boo1 = (countNeuralFilter <= neur);
							if (boo && boo1) ret = true;
							else ret = false;
							
							
						}
						break;
				 }
			}
			
			if (!ret ) return false; 
			
			
			// set the final result

			return ret;
}
		
		
	
		
		/// <summary>
		/// When ret turns false, r1 has already advanced past the failing index, so r1-1 is that
		/// index. A mismatch at index 3 returns -1003, and -999 means all compared attributes
		/// matched.
		/// </summary>
		internal long 	compareRecord_Diagnosis(ImageSignature80 c1, ImageSignature80 c2, int iLevel)		{
			if (iLevel <= 0 )
				return -2;
			if (iLevel > 2)
				return -1;      // over bound

			// get the attribute list
			int i1=0, i2=0;
			bool ret=true;
			
			int t1 = c1.getSignatureAttributes().Length;
			int t2 = c2.getSignatureAttributes().Length;
			int dim = Math.Min(t1,t2  );
			
			int r1 =0;
            appendText("Dimension: " + t1 + " " + t2 + " " + dim + "\n");

			for (r1=0; r1<dim; r1++)		{		
				int page = 0;
				if (ret == false ) break;

				// Runs once per attribute, since case 0 sets page to 3.
				while (page != 3){
					switch (page){
						case 0:
							
							i1 = c1.getSignatureAttributes(r1);
							i2 = c2.getSignatureAttributes(r1);
			
							if (r1 ==0){
								currentSum = (i1+i2)/2;
							}
							

							
							ret = ret 
								&& compareInt(i1, i2, UnserpervisedScale); 
								

							page = 3;
							break;

							
					}
					
				}
			}
			
			if (!ret ) {
				appendText("BioFilter + neural Filter: \n");
				appendText("index = " + (r1-1) + "\nimage 1 = " + i1 + "\nimage 2 = " + i2 + "\n" ); 
				return -1*(1000 + (r1 -1));
				
			}
			

			return -999;
		}
		


		/// <summary>
		/// An empty string becomes a horizontal rule; any other string becomes a link to itself.
		/// </summary>
		string getHtmlString1(string s){
			if (s.Equals("")) return "<hr>";
			
			string s1;
			s1 = "<P><A HREF= \"" + s + "\">" + s +"</A></P>";
			return s1;
		}
		string getHtmlString2(string s){
			if (s.Equals("")) return "<hr>";
			string s1;
			s1 = "<P><A HREF= \"" + s + "\">" + s +"</A></P>" + "<img  src=\"" + s + "\"  ><P></P>";
			return s1;
		}

		/// <summary>
		/// Sends the same text to the three files as plain text, as a link, and as a link followed
		/// by an image.
		/// </summary>
		internal void appendText1(string  s)		{
			
			abmf.print(s); 
			abmf1.print(getHtmlString1(s));
			abmf2.print(getHtmlString2(s));
			
		}
		

		
		internal void appendText2(string  s)		{
			
			abmf.print(s); 
			abmf1.print(s); 
			abmf2.print(s); 
        }




		/// <summary>
		/// Diagnostic text goes to the owning engine, not to the abmFile sinks.
		/// </summary>
		internal void appendText(string  s){
			abmbiln.appendText(s);
		}
		
		internal void setText(string s){
			abmbiln.setText(s);
		}
		
	}
}
