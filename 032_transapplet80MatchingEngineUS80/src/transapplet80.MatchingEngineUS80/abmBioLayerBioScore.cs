/*
 * Scores the similarity of two image signatures attribute by attribute. compareInt awards 0 to 11
 * points depending on how small the difference is compared with a tolerance bound for that
 * attribute. The getScore overloads add up these points. getScoreUS and the percent overload build
 * the bounds from the average of the two attribute values. When the layer's relative-score flag is
 * 1, the bounded getScore turns the sum into a percentage of the self-match maximum. The field M
 * is overwritten on every call.
 */
using System;

using Peldador.TransApplet80.Helper80;

using Peldador.TransApplet80.ImageSignature80;

namespace Peldador.TransApplet80.MatchingEngineUS80 {
	using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

	internal class abmBioLayerBioScore {
		private int M;
		private MatchingEngineUSLayer abmbilb;

		public abmBioLayerBioScore(MatchingEngineUSLayer abmbilb1) {
			abmbilb = abmbilb1;
		}

		/// <summary>
		/// Only the first min(length) attributes are compared, so any extra attributes on the
		/// longer signature are ignored.
		/// </summary>
		internal int getScore(ImageSignature80 c1, ImageSignature80 c2, int [] bound ) {
			// get the attribute list
			int t1 = c1.getSignatureAttributes().Length;
			int t2 = c2.getSignatureAttributes().Length;
			   M = Math.Min(t1,t2  );
			int result = 0;
			int i1, i2;  
			for (int l1=0; l1<M; l1++)				{					
					i1 = c1.getSignatureAttributes(l1);
					i2 = c2.getSignatureAttributes(l1);
					result += compareInt(i1, i2, l1, bound); 
			}
			
			if (abmbilb.getUseRelativeScore() == 1){ 
				// set the final result
				int s = getMaxScore(M, c1, bound); 
				// The long multiplication avoids int overflow. Example: if each bound is
				// non-negative, a self-match gives 11 points per attribute, so with M=10, s=110,
				// and a raw score of 77 becomes 77*100/110 = 70.
				result = (int)(result*100L/s);
				if (result > 100) result = 100;
			}
			return result;
		}



		internal int getScoreUS(ImageSignature80 c1, ImageSignature80 c2, int scale) {
			// get the attribute list
			int t1 = c1.getSignatureAttributes().Length;
			int t2 = c2.getSignatureAttributes().Length;
			   M = Math.Min(t1,t2  );
			int [] bound = new int[M];
			int i1, i2;  
			for (int l1=0; l1<M; l1++)				{					
					i1 = c1.getSignatureAttributes(l1);
					i2 = c2.getSignatureAttributes(l1);
					// Example: i1=40, i2=60, scale=50 gives (100*50)/2/100 = 25, plus 1 = 26. The
					// +1 keeps some tolerance even when the scale is 0.
					bound[l1] = 1 + ((i1+i2) * scale)/2/100  ; 
			}
			return getScore(c1, c2, bound);
		}
		
		int getMaxScore(int M, ImageSignature80 c1 , int [] bound){
			int i1;
			int i2;
			int result = 0;
			for (int l1=0; l1<M; l1++){					
				i1 = c1.getSignatureAttributes(l1);
				i2 = i1;
				result += compareInt(i1, i2, l1, bound); 
			}
			return result;
		}
	
		/// <summary>
		/// M comes from c1 only. The bound has no +1, so with values 3 and 4 at 50 percent it is
		/// 7/2*50/100 = 1, and a bound of 0 gives points only for equal values.
		/// </summary>
		internal int getScore(ImageSignature80 c1, ImageSignature80 c2, int percent){
			M = c1.getSignatureAttributes().Length;
			int [] bound = new int[M];
			// get the attribute list
			int i1;
			int i2;
			for (int l1=0; l1<M; l1++){					
				i1 = c1.getSignatureAttributes(l1);
				i2 = c2.getSignatureAttributes(l1);
				bound[l1] = (i1+i2)/2*percent/100 ;
			}
			int result = 0;
			for (int l1=0; l1<M; l1++){			

				i1 = c1.getSignatureAttributes(l1);
				i2 = c2.getSignatureAttributes(l1);
				result += compareInt(i1, i2, l1, bound); 
			}
			return result;
		}
		
		/// <summary>
		/// Each rule divides after multiplying, so bound 20 gives the steps 20, 18, 16 and so on
		/// down to 0. A difference of 5 meets 8 of them (20 down to 6), so it scores 8, and a
		/// difference of 0 scores 11.
		/// </summary>
		int compareInt(int i1, int i2, int k, int [] bound)			{
			int difference = Math.Abs(i1-i2);
			int result=0;
			if (difference <= bound[k]*10/10) result++;
			if (difference <= bound[k]*9/10) result++;
			if (difference <= bound[k]*8/10) result++;
			if (difference <= bound[k]*7/10) result++;
			if (difference <= bound[k]*6/10) result++;
			if (difference <= bound[k]*5/10) result++;
			if (difference <= bound[k]*4/10) result++;
			if (difference <= bound[k]*3/10) result++;
			if (difference <= bound[k]*2/10) result++;
			if (difference <= bound[k]*1/10) result++;
			if (difference <= bound[k]*0/10) result++;
			return result;
		}

		void appendText(string s){abmbilb.appendText(s);}
			void setText(string s){abmbilb.setText(s);}
	}
}
