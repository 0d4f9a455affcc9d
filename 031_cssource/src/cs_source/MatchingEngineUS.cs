using System;



using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.HarrFilter
{
	/// <summary>
	/// This is the matching engine designed for US drivers licenses.
	/// </summary>
	internal class MatchingEngineUS
	{
		private Helper80.Helper80 h80;
		private bool canPrint = false;
		//default setting constants
		
		public int Bluring=3;
		public int Sensitivity=6;
		public int ToleranceScale=41;
		public int Threshold=60;

		
		public MatchingEngineUS(Helper80.Helper80 h)
		{
			h80=h;
			
		}
		




		/// <summary>
		/// Compare sig and sig1. 
		/// 
		/// </summary>
		/// <param name="sig">first int[]</param>
		/// <param name="sig1">second int[]</param>
		/// <returns>-1  an error occurs;
		///	0 	if sig and sig1 are not similar; 
		/// [0 100] :score if sig and sig1 are similar
		/// </returns>
		public int start(int[] sig,int[] sig1)
		{
			int  s=0;
			try
			{
				if (sig==null){ appendText("No Signature! \n");return -1;}
				if (sig1==null){ appendText("No Signature! \n");return -1;}

				bool b=compareRecord(sig, sig1);
				if (canPrint) appendText("result: "+b+"\n");
				if (b==true)
				{
					s=getScore(sig, sig1, ToleranceScale);
					if (s>Threshold)
					{
						return s;
					}
					else
						return 0;

				}
			}
			catch(Exception e1) 
			{
				appendText(e1.ToString()+"\n");
				return -1;
			}
			return 0;
		}






		/// <summary>
		///	get matching score of two signatures
		/// </summary>
		/// <param name="c1">first signature</param>
		/// <param name="c2">second signature</param>
		/// <param name="bound">tolerance scale</param>
		/// <returns>score</returns>
		internal int getScore(int[] c1,int[] c2,int bound)
		{
			//add score from int
			int M1=c1.Length;
			int M2=c2.Length;
			int M=Math.Min(M1,M2);

			int i1,i2;
			int score=0;
			for(int k=0;k<M;k++)
			{
				i1=c1[k];
				i2=c2[k];
				score+=compareIntScore(i1,i2,k,bound);
			}

			//normalize
			int maxscore=getMaxScore(M);
			score =(int)(score*100f/maxscore);

			if (score>100) score=100;
			return score;
		}
		/// <summary>
		/// Get the maximum score.
		/// </summary>
		/// <param name="M"></param>
		/// <returns></returns>
		private int getMaxScore(int M)
		{
			int K=11;
			return M*K;
		}



		/// <summary>
		/// get matching score
		/// </summary>
		/// <param name="i1">first integer to be compared</param>
		/// <param name="i2">second integer to be compared</param>
		/// <param name="k">index of the feature</param>
		/// <param name="bound">tolerance percentage</param>
		/// <returns></returns>
		private int compareIntScore(int i1,int i2,int k,int bound)
		{
			int tmp=Math.Abs(i1-i2);
			int score=0;

			int bound1=(int)((i1+i2)/2.0f*(bound/100.0f));
			for(int kk=10;kk>=0;kk--)
			{
				if (tmp<=(bound1*kk/10)) score++;
			}
			if (canPrint) appendText("i1, i2, tmp, k, bound1, sum: "+i1+" "+i2+" "+tmp+" "+k+" "+bound1+" "+score+"\n");
			return score;
		}




		/// <summary>
		/// Compares two images.
		/// bound is scale for a tolerance.
		/// </summary>
		/// <param name="c1"></param>
		/// <param name="c2"></param>
		/// <returns></returns>
		internal bool compareRecord(int[] c1,int[] c2)
		{

			int i1,i2;
			bool condition=true;

			int M1=c1.Length;
			int M2=c2.Length;
			int M=Math.Min(M1,M2);
			int Bluring=this.Bluring;
			int Sensitivity=this.Sensitivity;
			int bluring=0;
			int sensitivity=0;
			int bound=this.ToleranceScale;

			if (canPrint) appendText(" "+M1+" "+M2+" "+M+"\n");
			for(int k=0;k<M && condition;k++)
			{
				
				i1=c1[k];
				i2=c2[k];

				
			
				// compare two inters
				if (!compareInt(i1,i2,bound))
				{
					bluring++;
					sensitivity+=getSensitivityContribution(i1,i2,bound);
					condition=(bluring<=Bluring) && (sensitivity<=Sensitivity);

				}
				
			}
			if (canPrint) appendText("Blurring, sensitivity : "+bluring+" "+sensitivity+"\n");
		

			if (!condition) 
				
				return false;
			
			return condition;

		}


		
		/// <summary>
		/// Determines if two integers can be considered that same with a tolerance.
		/// </summary>
		/// <param name="i1"></param>
		/// <param name="i2"></param>
		/// <param name="bound">bound is the tolerance percentage</param>
		/// <returns></returns>
		private bool compareInt(int i1,int i2,int bound)
		{
			//centered at the average
			int ave=(i1+i2)/2;

			bool result=false;

			//Optimizes the equivalence by pulling this scanario out of the
			//method.
			if (i2==i1)
				return true;
			else
				{
				int tmp=Math.Abs(i1-i2);
				float tmp1=(float)tmp/ave;
				float bound1=bound/100.0f;
				if (tmp1<bound1) result=true;
				else result=false;
				if (canPrint) appendText(""+i1+" "+i2+" "+tmp1+" "+bound1+" "+tmp+" "+ave+" "+bound+" "+result+"\n\n");
				return result;
				}
		}
		
		
		private int getSensitivityContribution(int i1,int i2,int bound)
		{
			if (i1==i2) return 0;
			if (i1==0 && i2==0) return 0;
			int ave=(i1+i2)/2;
			int tmp=Math.Abs(i1-i2);
			float tmp1=(float)tmp/ave;
			float bound1=bound/100.0f;
			return (int)(tmp1/bound1);
			
		}



		internal void appendText(String s) { h80.appendText(s); }
	}


}
