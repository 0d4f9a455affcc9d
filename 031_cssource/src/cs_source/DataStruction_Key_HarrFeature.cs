/*
 * Holds N scales, each with a width, a height and M integer values, and writes them as text: N,
 * then M, then for each scale a size line and a line of values.
 */
using System;
using System.Text;

namespace Peldador.TransApplet80.HarrFilter
{
	/// <summary>
	/// DataStructure for storing the training result
	/// </summary>
	public class DataStruction_Key_HarrFeature
	{
		public int[] Width;
		public int[] Height;
		public int[][] values;
		public int N=-1;
		public int M=-1;

		public DataStruction_Key_HarrFeature()
		{
		}


		/// <summary>
		///  Convert  DataStruction_Key_HarrFeature to string
		/// </summary>
		/// <returns></returns>
		public string toString()
		{
			// Either count left at -1 marks data not yet filled in, and gives an empty string.
			if (N==-1) return "";
			if (M==-1) return "";
			StringBuilder fullRes=new StringBuilder();

			fullRes.Append(N+"\n");
			fullRes.Append(M+"\n");
			for(int i=0;i<N;i++)
			{
				fullRes.Append(Width[i]+"  ");
				fullRes.Append(Height[i]+"\n");
				for(int j=0;j<M;j++)
				{
					fullRes.Append(values[i][j]+" ");
				}
				fullRes.Append("\n");
			}

			return fullRes.ToString();
		}
	}

}
