/*
 * Smooths an integer curve with a fixed-weight moving average. The input is copied into a, one of
 * the mvAvg methods writes the smoothed values into b, and the caller reads b afterwards. Each
 * filter copies the end points that lack a full window unchanged. It divides the weighted sum by
 * the weight total using integer division, so results round toward zero.
 */
using System;
using System.IO;

namespace Peldador.TransApplet80.TrainingPostProcessing
{
	public class CurveMovingAverage
	{
		/// <summary>
		/// Input samples; the smoothing methods only read this array.
		/// </summary>
		public int[] a;
		/// <summary>
		/// Output of the last smoothing call, the same length as a; its entries stay 0 until a
		/// mvAvg method runs.
		/// </summary>
		public int[] b;
		/// <summary>
		/// Number of samples that the smoothing and toString loops cover; setArray(int[]) resets it
		/// to the input length.
		/// </summary>
		int N = 100;
		int[] weight_3_111 = {1, 1, 1};
		int[] weight_3_121 = {1, 2, 1};
		int[] weight_5_11111 = {1, 1, 1, 1, 1};
		int[] weight_5_12321 = {1, 2, 3, 2, 1};
		int[] weight_5_13531 = {1, 3, 5, 3, 1};

		public CurveMovingAverage()
		{
			N = 100;
			a = new int[N];
			b = new int[N];
		}

		public CurveMovingAverage(int n)
		{
			N = n;
			a = new int[N];
			b = new int[N];
		}

		/// <summary>
		/// Copies the input rather than keeping a reference, so the caller can later overwrite its
		/// own array with b. Array b is reallocated and so cleared to zeros.
		/// </summary>
		public void setArray(int[] inputArray)
		{
			N = inputArray.Length;
			a = new int[N];
			b = new int[N];
			for (int i = 0; i < N; i++)
			{
				a[i] = inputArray[i];
			}
		}

		/// <summary>
		/// Reads exactly 100 lines of x, tab, y and keeps only the parsed y values in a, reusing
		/// the existing arrays instead of allocating new ones. A line without a tab, or fewer than
		/// 100 lines, throws.
		/// </summary>
		public void setArray(string fileName)
		{
			StreamReader sr = new StreamReader( fileName);

			int numberOfQuantization = 100;
			N = numberOfQuantization;
			String tempS = null;
			String[] dataXString = new String[numberOfQuantization];
			String[] dataYString = new String[numberOfQuantization];
			for (int j = 0; j < numberOfQuantization; j++)
			{
				tempS = sr.ReadLine();
				int tempI = tempS.IndexOf('\t');
				dataXString[j] = tempS.Substring(0, tempI);
				dataYString[j] = tempS.Substring(tempI + 1);
				a[j] = Int32.Parse(dataYString[j]);
			}
			sr.Close();
		}

		/// <summary>
		/// Plain 3-point mean; it needs N of at least 1. Each interior b[i] =
		/// (a[i-1]+a[i]+a[i+1])/3, so 1,2,4 gives 7/3 = 2.
		/// </summary>
		public bool mvAvg3_111()
		{
			b[0] = a[0];
			b[N-1] = a[N-1];
			for (int i = 1; i < N-1; i++)
			{
				int temp = a[i-1]*weight_3_111[0] + 
					a[i]*weight_3_111[1] + 
					a[i+1]*weight_3_111[2];
				int totalW = weight_3_111[0] +
					weight_3_111[1] +
					weight_3_111[2];
				b[i] = temp / totalW;

			}
			return true;
		}

		/// <summary>
		/// Weighted 3-point mean with the centre counted twice: 1,2,4 gives (1+4+4)/4 = 9/4 = 2.
		/// </summary>
		public bool mvAvg3_121()
		{
			b[0] = a[0];
			b[N-1] = a[N-1];
			for (int i = 1; i < N-1; i++)
			{
				int temp = a[i-1]*weight_3_121[0] + 
					a[i]*weight_3_121[1] + 
					a[i+1]*weight_3_121[2];
				int totalW = weight_3_121[0] +
					weight_3_121[1] +
					weight_3_121[2];
				b[i] = temp / totalW;
			}
			return true;
		}

		/// <summary>
		/// Five-point window, so two points at each end are copied unchanged; it needs N of at
		/// least 2.
		/// </summary>
		public bool mvAvg5_11111()
		{
			b[0] = a[0];
			b[1] = a[1];
			b[N-2] = a[N-2];
			b[N-1] = a[N-1];
			for (int i = 2; i < N-2; i++)
			{
				int temp = a[i-2] * weight_5_11111[0] + 
					a[i-1] * weight_5_11111[1] + 
					a[i] * weight_5_11111[2] + 
					a[i+1] * weight_5_11111[3] +
					a[i+2] * weight_5_11111[4];
				int totalW = weight_5_11111[0] +
					weight_5_11111[1] +
					weight_5_11111[2] +
					weight_5_11111[3] +
					weight_5_11111[4];
				b[i] = temp / totalW;

			}
			return true;
		}

		/// <summary>
		/// Triangular weights summing to 9: the sequence 0,0,9,0,0 gives 27/9 = 3 at the centre.
		/// </summary>
		public bool mvAvg5_12321()
		{
			b[0] = a[0];
			b[1] = a[1];
			b[N-2] = a[N-2];
			b[N-1] = a[N-1];

			for (int i = 2; i < N-2; i++)
			{
				int temp = a[i-2] * weight_5_12321[0] + 
					a[i-1] * weight_5_12321[1] + 
					a[i] * weight_5_12321[2] + 
					a[i+1] * weight_5_12321[3] +
					a[i+2] * weight_5_12321[4];
				int totalW = weight_5_12321[0] +
					weight_5_12321[1] +
					weight_5_12321[2] +
					weight_5_12321[3] +
					weight_5_12321[4];
				b[i] = temp / totalW;
			}
			return true;
		}

		/// <summary>
		/// Sharper 5-point weights summing to 13, where the centre counts 5 of 13.
		/// </summary>
		public bool mvAvg5_13531()
		{
			b[0] = a[0];
			b[1] = a[1];
			b[N-2] = a[N-2];
			b[N-1] = a[N-1];

			for (int i = 2; i < N-2; i++)
			{
				int temp = a[i-2] * weight_5_13531[0] + 
					a[i-1] * weight_5_13531[1] + 
					a[i] * weight_5_13531[2] + 
					a[i+1] * weight_5_13531[3] +
					a[i+2] * weight_5_13531[4];
				int totalW = weight_5_13531[0] +
					weight_5_13531[1] +
					weight_5_13531[2] +
					weight_5_13531[3] +
					weight_5_13531[4];
				b[i] = temp / totalW;
			}
			return true;
		}

		/// <summary>
		/// Prints the first N entries of the argument, one per line, using the field N rather than
		/// the argument's own length.
		/// </summary>
		public String toString(int[] a)
		{
			String s = "";
			for (int i = 0; i < N; i++)
			{
				s = s + a[i] + "\n";
			}
			return s;
			
		}
		/// <summary>
		/// Two-column, tab-separated dump, for example of a beside b.
		/// </summary>
		public String toString(int[] a, int[] b)
		{
			String s = "";
			for (int i = 0; i < N; i++)
			{
				s = s + a[i] +"\t" + b[i] + "\n";
			}
			return s;
			
		}
	}
}
