/*
 * Holds the two comparison paths of the sorted engine. abmBioLayerNeuralScore turns a signature
 * comparison into a weighted, optionally normalised score, and MatchingEngineSortedObjectData
 * decides whether two signatures match under per-attribute bounds. Both compare attributes
 * position by position, up to two short of the shorter signature, and test each difference against
 * a bio bound array and against filter limits from DataStructureNF.getYMax. The match path needs
 * setTrainingInput first, because its arrays and filters start null. compareRecord sets the
 * currentSum that the later attribute checks read. Result lines are written as text and as HTML
 * through three abmFile outputs.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.MatchingEngineTraining80;
using Peldador.TransApplet80.MatchingEngineTrainingBF80;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.MatchingEngineSorted80 
{
	  /// <summary>
	  /// getScore overwrites the M and MaxScore fields, so concurrent calls on one instance share
	  /// them.
	  /// </summary>
	  internal class abmBioLayerNeuralScore
	  {
		int M;
		/// <summary>
		/// Fixed divisor for the TNS scale. getScore replaces it whenever the non-TNS relative path
		/// runs.
		/// </summary>
		int MaxScore = 570043+190014;
		
		MatchingEngineSortedLayer abmbiln;
		
		/// <summary>
		/// When true, the score is divided by the fixed MaxScore and reshaped by TNSScore. When
		/// false, it is divided by the signature's own best score instead.
		/// </summary>
		internal bool isTNS = true;
		/// <summary>
		/// TNSScore maps an actual percentage of 14 to 50 and 35 to 80, linear in between and on
		/// either side, reaching 0 and 100 at the ends.
		/// </summary>
		int Threshold_upper_Required = 80;
		int Threshold_lower_required = 50;
		int Threshold_upper_Actual = 35;
        int Threshold_lower_Actual = 14;

		public abmBioLayerNeuralScore(MatchingEngineSortedLayer abmbiln1)
		{
			abmbiln = abmbiln1;
		}
		/// <summary>
		/// Weights: attribute 0 counts six times, attributes 3 and 5 four times, attributes 1, 2, 4
		/// and 6 three times, and every later attribute once. Each compareInt grade lies between 2
		/// and 2071. With fewer than three attributes the loop is skipped and the total is 0.
		/// </summary>
		internal int getScore(ImageSignature80.ImageSignature80 c1, ImageSignature80.ImageSignature80 c2, int[] bound, DataStructureNF abmtga)
		{
			int i, i1;
			int n1 = c1.getNumberOfAttributes();
			int n2 = c2.getNumberOfAttributes();
			M = Math.Min(n1, n2);


			int result1, result2;
			int total=0, temp=0;
			for (i = 0; i < M-2; i++)
			{
				result1 = c1.getSignatureAttributes(i);
				result2 = c2.getSignatureAttributes(i);
				temp = compareInt(result1, result2, i, bound, abmtga);
				total = total+temp;
				if (i == 0)
				{
					total = total +5*temp;
				}
				else if (i == 3 || i == 5)
				{ 
					total = total +3*temp;
				}	
				else if (i == 1 || i == 2 || i == 4 || i == 6)
				{ 
					total = total + 2*temp;
				}
			}
 			
			// The raw weighted total is returned unless relative scoring is switched on with
			// exactly 1.
			if (abmbiln.getUseRelativeScore() != 1)
				return total;
			else
			{ 
				// relative scale = (plain scale )*MaxScore/100
				if (isTNS)
				{
					// Takes the percent of the fixed maximum, caps it at 100, then reshapes it
					// with TNSScore. The long arithmetic keeps total*100 within range.
					if (MaxScore > 0)
						total = (int)(total*100L/MaxScore);
					if (total > 100)
						total = 100;
					return TNSScore(total);
				}
				// use relative score
				MaxScore = getMaxScore(M, c1, bound, abmtga);
				if (MaxScore > 0)
					total = (int)(total*100L/MaxScore);
				if (total > 100)
					total = 100;
				return total;

			}
		}
		/// <summary>
		/// Inputs are clamped to 0..100 and the result is truncated to int. 35 gives exactly 80, 7
		/// gives about 25, and 28 gives about 70.
		/// </summary>
		private int TNSScore(int x)
		{
			if (x < 0)
				x = 0;
			if (x > 100)
				x = 100;
			
			if (x < Threshold_lower_Actual)
				return TNSScore_low(x);
			if (x < Threshold_upper_Actual)
				return TNSScore_middle(x);
			return TNSScore_high(x);
		}
		private int TNSScore_low(int x)
		{
			double y = (double)Threshold_lower_required/Threshold_lower_Actual*x;
			return (int)(y);
		}
		
		private int TNSScore_middle(int x)
			
		{
			double y = Threshold_lower_required + (double)(Threshold_upper_Required-Threshold_lower_required)/(Threshold_upper_Actual-Threshold_lower_Actual)*(x-Threshold_lower_Actual);
			return (int)(y);
		}
		
		private int TNSScore_high(int x)
		{
			double y = Threshold_upper_Required + (double)(100-Threshold_upper_Required)/(100-Threshold_upper_Actual)*(x-Threshold_upper_Actual);
			return (int)(y);
		}
		/// <summary>
		/// Uses the same weighting as getScore with both sides equal to c1, so every difference is
		/// 0. Each attribute then gets its top grade when its limits are not negative. For example,
		/// three compared attributes with weights 6, 3 and 3 give 12 × 2071 = 24852.
		/// </summary>
		private int getMaxScore(int M, ImageSignature80.ImageSignature80 c1, int[] bound, DataStructureNF abmtga)
		{
			int i, i1;
			int result1, result2;
			int total=0, temp=0;
			for (i = 0; i < M-2; i++)
			{
				result1 = c1.getSignatureAttributes(i);
				result2 = result1;
				temp = compareInt(result1, result2, i, bound, abmtga);
				total = total+temp;
				if (i == 0)
				{
					total = total +5*temp;
				}
				else if (i == 3 || i == 5)
				{ 
					total = total +3*temp;
				}	
				else if (i == 1 || i == 2 || i == 4 || i == 6)
				{ 
					total = total + 2*temp;
				}
			}
			return total;
		}
		
		private int modify(int sum, int k)
		{
			return sum;
		}
		private int modify_old1(int sum, int k)
		{
			return (int)(Math.Pow(2, (int)sum/2))/10;
		}
		
		private int modify_old(int sum, int k)
		{
			switch (k)
			{ 
				case 0:
					return sum*10;
				case 1:
					return sum*9;
				case 2:
					return sum*8;
				case 3:
					return sum*7;
				case 4:
					return sum*6;
				case 5:
					return sum;
				case 6:
					return sum;
				case 7:
					return sum;
				case 8:
					return sum;
				case 9:
					return sum;
				case 10:
					return sum/2;
			}
			return 0;
		}
		/// <summary>
		/// Grades one attribute on two ladders of eleven steps, limit × i / 10 for i from 10 down
		/// to 0. Each step met adds 2 to result1 (bio bound) and doubles result2 (filter limit at
		/// the pair's mean), so result1 is 1..23 and result2 is 1..2048. Example: diff 35 with
		/// bound 100 meets i = 4..10, giving 15; a filter limit of 50 meets i = 7..10, giving 16;
		/// the grade is 31.
		/// </summary>
		private int compareInt(int i1, int i2, int k, int[] bound, DataStructureNF abmtga)
		{
			int i;
			int diff = Math.Abs(i1-i2);
			int sum = (int)((i1+i2)/2);
			int result1 = 1; 
			int b = 2; 
			int factor = 2;
			//  compare against BioLib
			for (i = 10; i >= 0; i--)
			{
				if (diff <= bound[k]*i/10)
				{ 
					result1 = result1+factor;
				}
			}

			
			int result2 = 1;
			//  compare against tGA
			for (i = 10; i >= 0; i--)
			{
				if (diff <= abmtga.getYMax(k, sum)*i/10)
				{ 
					result2 = result2*b;
				}
			}
			
			return result1+result2;
		}
		
		private int compareInt_old(int i1, int i2, int k, int[] bound, DataStructureNF abmtga)
		{
			int i;
			int diff = Math.Abs(i1-i2);
			int sum = (int)((i1+i2)/2);
			int result1 = 0; 
			int b = 2; 
			int factor = 1;
			//  compare against BioLib
			for (i = 10; i >= 0; i--)
			{
				if (diff <= bound[k]*i/10)
				{ 
					result1 = result1+factor;
				}
			}
			
			int result2 = 0;
			//  compare against tGA
			for (i = 10; i >= 0; i--)
			{
				if (diff <= abmtga.getYMax(k, sum)*i/10)
				{ 
					result2 = result2 + b;
				}
			}
			return modify(result1+result2, k);
		}

		private void appendText(String s)
		{
			abmbiln.appendText(s);
		}
		
		private void setText(String s)
		{
			abmbiln.setText(s);
		}
	  }
	  /// <summary>
	  /// bound, bound_percent and bound_type are indexed by attribute position and must cover every
	  /// attribute compared. All of them stay null until setTrainingInput succeeds.
	  /// </summary>
	  public class MatchingEngineSortedObjectData
	  {
	    public MatchingEngine abmbiln;
        protected StringBuilder sb;
		public Results_1N out63;
		/// <summary>
		/// Plain text, HTML links and HTML links with images. appendText1 and appendText2 write to
		/// all three together.
		/// </summary>
		internal abmFile abmf, abmf1, abmf2;
		protected int[] bound;
		protected int[] bound_percent;
		protected int[] bound_type;
		protected DataStructureNF abmtga;
		
		protected DataStructureNF abmtga1;
		protected char c = '\r';
		
		private int lowCut;
		private int highCut = 10000;
		private int iOutputType = 0;
		/// <summary>
		/// The mean of attribute 0 for the pair being compared. Filter limits for later attributes
		/// are looked up at this value.
		/// </summary>
		private int currentSum = 0;
		internal bool canPrint = false;
		internal bool isVersion2007 = true;
		
		public MatchingEngineSortedObjectData(MatchingEngine abmbiln1)
		{
			abmbiln = abmbiln1;
		    out63 = new Results_1N(abmbiln1.display);
			abmf = new abmFile(abmbiln1.msg);
			abmf1 = new abmFile(abmbiln1.msg);
			abmf2 = new abmFile(abmbiln1.msg);
		}
		/// <summary>
		/// Fields are replaced one at a time, so a null argument returns false after the earlier
		/// fields have already been replaced. The cut values are stored without range checks.
		/// </summary>
		public bool setTrainingInput(DataStructureNF abmtga_in, 
			DataStructureNF abmtga1_in,
			int[] bound1, 
			int[] bound_percent1,
			int[] bound_type1,
			int lCut, int hCut, 
			int iOut)
		{
			if (abmtga_in == null)
				return false;
			abmtga = abmtga_in;

			if (abmtga1_in == null)
				return false;
			abmtga1 = abmtga1_in;

			if (bound1 == null)
				return false;
			bound = bound1;

			if (bound_percent1 == null)
				return false;
			bound_percent = bound_percent1;

			if (bound_type1 == null)
				return false;
			bound_type = bound_type1;
			
			lowCut = lCut;
			highCut = hCut;
			return true;
		}
		/// <summary>
		/// Types 1 and 2 use the alternative distances below; type 0 and any other value use the
		/// plain one. Type 3 never reaches here, because its callers skip it and compareRecord
		/// compares those attributes in pairs.
		/// </summary>
		private bool compareInt(int i1, int i2, int k)
		{
			int result = bound_type[k];
			if (result == 0)
				return compareInt0(i1, i2, k);
			if (result == 1)
				return compareInt_x(i1, i2, k);
			if (result == 2)
				return compareInt_y(i1, i2, k);
			return compareInt0(i1, i2, k);
		}
		
		/// <summary>
		/// Four limits must all hold: the absolute difference within bound[k]; for k &gt; 0, within
		/// abmtga's limit at currentSum; the difference as a percent of the mean, diff*200/sum,
		/// within bound_percent[k]; and for k &gt; 0, that percent within abmtga1's limit. Example:
		/// 90 and 110 give a diff of 20 and a percent of 20.
		/// </summary>
		private bool compareInt0(int i1, int i2, int k)
		{
			int diff = Math.Abs(i1-i2);
			bool result1 = true, result2 = true;
			if (diff <= bound[k])
				result1 = true;
			else
				result1 = false;
			
			if (result1 == false)
				return false;
			

			if (k > 0)
			{			
				if (diff <= abmtga.getYMax(k, currentSum))
						result1 = true;
				else
						result1 = false;
			}

			if (result1 == false)
				return false;

			
			int sum = i1+i2;
			int diff1;
			// A zero sum counts as a relative difference of 0, which also avoids dividing by zero.
			if (sum == 0)
			{
				 result2 = true;
				 diff1 = 0;
			}
			else
			{
				diff1 =(int)(diff*200/sum);
				if (diff1 <= bound_percent[k])
						result2 = true;
				else
						result2 = false;
			}
			if (result2 == false)
				return false;

			
			if (k > 0)
			{			
				if (diff1 <= abmtga1.getYMax(k, currentSum))
						result2 = true;
				else
						result2 = false;
			}

			return result2;
		}
		/// <summary>
		/// Takes the smaller of the plain difference and |i1 + i2 - 72|. For example, 70 and 1 give
		/// min(69, 1) = 1. The remaining checks are those of compareInt0, with the percent taken
		/// against that smaller difference.
		/// </summary>
		private bool compareInt_x(int i1, int i2, int k)
		{
			int diff1 = Math.Abs(i1-i2);
			int diff2 = Math.Abs(i1-72+i2);
			int diff = Math.Min(diff1, diff2);

			bool result1 = true, result2 = true;
			if (diff <= bound[k])
				result1 = true;
			else
				result1 = false;
			
			if (result1 == false)
				return false;
			

			if (k > 0)
			{			
				if (diff <= abmtga.getYMax(k, currentSum))
						result1 = true;
				else
						result1 = false;
			}

			if (result1 == false)
				return false;

			
			int sum = i1+i2;
			int diff3;
			if (sum == 0)
			{
				 result2 = true;
				 diff3 = 0;
			}
			else
			{
				diff3 =(int)(diff*200/sum);
				if (diff3 <= bound_percent[k])
						result2 = true;
				else
						result2 = false;
			}
			if (result2 == false)
				return false;

			
			if (k > 0)
			{			
				if (diff3 <= abmtga1.getYMax(k, currentSum))
						result2 = true;
				else
						result2 = false;
			}

			return result2;
		}
		/// <summary>
		/// Same as compareInt_x with 93 in place of 72. For example, 90 and 2 give min(88, 1) = 1
		/// and a percent of 1*200/92 = 2.
		/// </summary>
		private bool compareInt_y(int i1, int i2, int k)
		{
			int diff1 = Math.Abs(i1-i2);
			int diff2 = Math.Abs(i1-93+i2);
			int diff = Math.Min(diff1, diff2);

			bool result1 = true, result2 = true;
			if (diff <= bound[k])
				result1 = true;
			else
				result1 = false;
			
			if (result1 == false)
				return false;
			

			if (k > 0)
			{			
				if (diff <= abmtga.getYMax(k, currentSum))
						result1 = true;
				else
						result1 = false;
			}

			if (result1 == false)
				return false;

			
			int sum = i1+i2;
			int diff3;
			if (sum == 0)
			{
				 result2 = true;
				 diff3 = 0;
			}
			else
			{
				diff3 = (int)(diff*200/sum);
				if (diff3 <= bound_percent[k])
						result2 = true;
				else
						result2 = false;
			}
			if (result2 == false)
				return false;

			
			if (k > 0)
			{			
				if (diff3 <= abmtga1.getYMax(k, currentSum))
						result2 = true;
				else
						result2 = false;
			}

			return result2;
		}

		/// <summary>
		/// Compares attributes k and k+1 as a pair, with i1 and j1 from one signature and i2 and j2
		/// from the other. Each first-side value may match either second-side value, so a swapped
		/// pair passes the absolute checks. The percent checks, however, use only the straight
		/// differences. Example: (10, 50) against (50, 10) gives absolute differences of 0, but
		/// fails when bound_percent[k] is below 133 (40*200/60).
		/// </summary>
		private bool compareInt(int i1, int i2, int j1, int j2, int k)
		{			
				int diff1, diff2, diff;
				bool result1 = true, result2 = true;
				diff1 = Math.Abs(i1-i2);
				diff2 = Math.Abs(i1-j2);
				diff = Math.Min(diff1, diff2);
				if (diff <= bound[k])
					result1 = true;
				else
					return false;
			
				if (k > 0)
				{			
					if (diff <= abmtga.getYMax(k, currentSum))
						result1 = true;
					else
						return false;
				}
				
				diff1 = Math.Abs(j1-j2);
				diff2 = Math.Abs(j1-i2);
				diff = Math.Min(diff1, diff2);
				
				if (diff <= bound[k+1])
					result1 = true;
				else
					return false;
			
				if (k > 0)
				{			
					if (diff <= abmtga.getYMax(k+1, currentSum))
						result1 = true;
					else
						return false;
				}

				int diff3;
				int sum = i1+i2;
				diff = Math.Abs(i1-i2);
				if (sum == 0)
				{
					 result2 = true;
					 diff3 = 0;
				}
				else
				{
					diff3 = (int)(diff*200/sum);
					if (diff3 <= bound_percent[k])
							result2 = true;
					else
						return false;
				}
			
				if (k > 0)
				{			
					if (diff3 <= abmtga1.getYMax(k, currentSum))
							result1 = true;
					else
							return false;
				}

				sum = j1+j2;
				diff = Math.Abs(j1-j2);
				if (sum == 0)
				{
					 result2 = true;
					 diff3 = 0;
				}
				else
				{
					diff3 = (int)(diff*200/sum);
					if (diff3 <= bound_percent[k+1])
							result2 = true;
					else
						return false;
				}
			
				if (k > 0)
				{			
					if (diff3 <= abmtga1.getYMax(k+1, currentSum))
							result1 = true;
					else
							return false;
				}

				if (result1)
					return result2;
				else
					return false;
		}
		private bool belowLowCuts(int sum)
		{
			if (canPrint)
				appendText(" sum < lowCut : " + sum + " " + lowCut);
			if (sum < lowCut)
				return true;
			return false;
		}
		
		private bool aboveHighCuts(int sum)
		{
			if (sum > highCut)
				return true;
			return false;
		}

		private bool doCompare(ImageSignature80.ImageSignature80 c1)
		{
			bool flag = true;
			int sum = c1.getSignatureAttributes(0);

			flag = belowLowCuts(sum);
			if (canPrint)
				appendText(" " + flag);
			if (flag)
				return false;
	
			flag = aboveHighCuts(sum);
			if (canPrint)
				appendText(" " + flag);
			if (flag)
				return false;

			return true;
		}

		/////////////////
		// Sensitivity
		/////////////////

		private int getSensitivityContribution(int i1, int i2, int k)
		{
			// Returns zero while the difference is within the limit: bound[0] for attribute 0,
			// otherwise abmtga's limit at currentSum. Beyond the limit it returns 1 plus the
			// excess in tenths of (threshold + 1). Example: threshold 9 and diff 29 give 1 +
			// 20*10/10 = 21.
			int threshold = 0;
			if (k > 0)
				threshold = abmtga.getYMax(k, currentSum);
			else
				threshold = bound[0];

			int diff = Math.Abs(i1-i2);
			if (diff <= threshold)
			{	
				return 0;
			}    
			
			diff = 1 + (int)((diff-threshold)*10/(1+threshold));
			return diff;
		}
      /// <summary>
      /// Makes two passes over attributes up to M-3. The first handles every non-pair type; the
      /// second compares each type-3 attribute together with the attribute that follows it,
      /// counting failures against blurring only.
      /// </summary>
      internal bool compareRecord(ImageSignature80.ImageSignature80 c1, ImageSignature80.ImageSignature80 c2)
      {
        // return true if both image signatures match.
        //  return false if not match
		 
        bool result = true;
        int i, i1;
        int result1, result2; 
		int k;
        int n1 = c1.getNumberOfAttributes();
        int n2 = c2.getNumberOfAttributes();
        int M = Math.Min(n1, n2);
		int blurring = abmbiln.getBlurring();
		int sensitivity = abmbiln.getSensitivity();
		int counter = 0;
		int sensitivity_counter = 0;

		
		for (i = 0; i < M-2 && result !=false; i++)
        {
			k = bound_type[i];
		    if (k == 3)
				continue;
			result1 = c1.getSignatureAttributes(i);
			result2 = c2.getSignatureAttributes(i);
			// currentSum is taken from attribute 0, which is compared first, so the filter limits
			// of every later attribute in this pass are read at the pair's mean.
			if (i == 0)
				currentSum = (int)(result1 + result2)/2;
			
			if (!compareInt(result1, result2, i))
			{
				counter ++;
				sensitivity_counter += getSensitivityContribution(result1, result2, i);
				// The pair is rejected as soon as the failure count exceeds blurring or the summed
				// contributions exceed sensitivity. With both at 0, a single failure rejects; with
				// blurring 2 and sensitivity 30, up to two failures whose contributions total at
				// most 30 are tolerated.
				result = counter <= blurring && sensitivity_counter <= sensitivity ;
			}
        }
		if (result == false)
			return false;

		
		

		if (result)
		{ 
			int p, q;

		
			for (i = 0; i < M-2 && result !=false; i++)
			{
				k = bound_type[i];
				if (k != 3)
					continue;
				result1 = c1.getSignatureAttributes(i);
				result2 = c2.getSignatureAttributes(i);
				// The partner is attribute i+1. Since i stays below M-2, i+1 is still within both
				// signatures.
				p = c1.getSignatureAttributes(i+1);
				q = c2.getSignatureAttributes(i+1);
				
				if (!compareInt(result1, result2, p, q, i))
				{	
					counter ++;
				}
				if (counter > blurring)
					result = false;

				// Skips the partner so it is not treated as the start of another pair.
				i ++;
			}
		}
        return result;
	  }

      /// <summary>
      /// iLevel must be 1 or 2: 0 or less gives -2 and above 2 gives -1, while the two valid levels
      /// behave alike. Walks the non-pair attributes like compareRecord's first pass, but without
      /// blurring, and stops at the first failure; index has then moved one past it, hence index -
      /// 1. A failure at attribute 4 prints its limits and values and returns -1004. If no
      /// attribute fails the result is -999, and type-3 pairs are never examined.
      /// </summary>
      internal long compareRecord_Diagnosis(ImageSignature80.ImageSignature80 c1, ImageSignature80.ImageSignature80 c2, int iLevel)
      {
          if (iLevel <= 0)
              return -2;
          if (iLevel > 2)
              return -1;

          int result1 = 0, result2 = 0;
		  int k;
		  int index = 0;
		  bool result = true;
		  int n1 = c1.getNumberOfAttributes();
          int n2 = c2.getNumberOfAttributes();
          int M = Math.Min(n1, n2);

		  appendText("Dimension: " + n1 + " " + n2 + " " + M+"\n");


		  for (index = 0; index < M - 2 && result != false; index++)
		  {
			  k = bound_type[index];
			  if (k == 3)
				  continue;
			  result1 = c1.getSignatureAttributes(index);
			  result2 = c2.getSignatureAttributes(index);
			  if (index == 0)
				  currentSum = (int)(result1 + result2) / 2;

			  result = result && compareInt(result1, result2, index);
		  }
		  if (result == false)
              {

			  appendText("BioFilter + neural Filter: \n");
			  appendText("index = " + (index - 1) + "\n" +  
				  "BioFilter scale = " + bound[index - 1] + "\n" +
				  "BioFilter relative = " + bound_percent[index - 1] + "\n" +
				  "Neural Filter sum = " + currentSum + "\n" +
				  "Neural Filter scale = " + abmtga.getYMax(index - 1, currentSum) + "\n" +
				  "image 1 = " + result1 + "\n" +
				  "image 2 = " + result2 + "\n");
              return -1 * (1000+index-1);
              }

		return -999;
	  }
		
		 /// <summary>
		 /// An empty string becomes a horizontal rule; any other string becomes a paragraph linking
		 /// to s, with s as the link text.
		 /// </summary>
		 private String getHtmlString1(String s)
		 {
		   if (s.Equals(""))
			return "<hr>";
		   String ss = "<P><A HREF= \"" + s + "\">" + s + "</A></P>";
		   return ss;
		 }
		 /// <summary>
		 /// Like getHtmlString1, but also shows s as an image below the link.
		 /// </summary>
		 private String getHtmlString2(String s)
		 {
		   if (s.Equals(""))
			return "<hr>";
		   String ss = "<P><A HREF= \"" + s + "\">" + s + "</A></P><img  src=\"" + s + "\"  ><P></P>";
		   return ss;
		 }
	
		/// <summary>
		/// Writes one result line in all three forms: raw to abmf, as a link to abmf1, and as a
		/// link plus image to abmf2. An empty line gives a rule in both HTML outputs.
		/// </summary>
		internal void appendText1(String s)
		{
		  abmf.print(s);
		  abmf1.print(getHtmlString1(s));
		  abmf2.print(getHtmlString2(s));
		}

		/// <summary>
		/// Writes s unchanged to all three outputs, without the link wrapping that appendText1
		/// applies.
		/// </summary>
		internal void appendText2(String s)
		{
		  abmf.print(s);
		  abmf1.print(s);
		  abmf2.print(s);
		}

		internal void appendText(String s)
		{
		  abmbiln.appendText(s);
		}
	
		internal void setText(String s)
		{
			abmbiln.setText(s);
		}
		
		
	  }
}
