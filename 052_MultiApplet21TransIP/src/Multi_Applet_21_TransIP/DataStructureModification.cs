/*
 * Smooths, in place, the per-attribute max and min curves stored as tab-separated text files in a
 * directory. Both methods read header.txt for the attribute and quantization counts. For each
 * attribute they load max{i}.txt, run the chosen CurveMovingAverage filter over the y column and
 * write the file back with the x column unchanged, then repeat for min{i}.txt. modify replaces the
 * curves with the smoothed ones. modifyMax keeps the larger of old and smoothed value for max
 * curves and the smaller for min curves, so the band between them can only widen.
 */
using System;
using System.IO;

using Peldador.TransApplet80.MatchingEngineTraining80;
using System.Windows.Forms;

namespace Peldador.TransApplet80.TrainingPostProcessing
{
	internal class DataStructureModification
	{
		/// <summary>
		/// Output target for progress lines and exception text.
		/// </summary>
		private System.Windows.Forms.RichTextBox richTextBox1;
		bool canPrint = true;
		// for smoothing
		CurveMovingAverage cMAvg = new CurveMovingAverage();
		/// <summary>
		/// Filter selectors: the digits after the window length are the weights, so 3121 picks the
		/// 1-2-1 filter and 512321 picks the 1-2-3-2-1 filter.
		/// </summary>
		public static int Constant_3_111 = 3111;
		public static int Constant_3_121 = 3121;
		public static int Constant_5_11111 = 511111;
		public static int Constant_5_12321 = 512321;
		public static int Constant_5_13531 = 513531;

		public DataStructureModification(System.Windows.Forms.RichTextBox r)
		{
			richTextBox1 = r;
		}

		/// <summary>
		/// dir is joined directly to the file names, so it must end with a path separator. If any
		/// read, parse or write throws, the exception is logged and false is returned, while files
		/// of attributes already processed stay rewritten.
		/// </summary>
		public bool modify(String dir, int theModificationCode)
		{
			try 
			{			
				System.IO.StreamReader sr = new System.IO.StreamReader(dir + "header.txt");
				// the number of attributes and the quantization number

				int numberOfAttributes = Int32.Parse(sr.ReadLine());
				int numberOfQuantization = Int32.Parse(sr.ReadLine());

				// n sets how many x-min/x-max line pairs follow; the loop below reads past them
				// without using them.
				int n = Int32.Parse(sr.ReadLine());
				int size = Int32.Parse(sr.ReadLine());
				
				for (int i  = 0; i < n; i++)
				{
					String temps = sr.ReadLine();
					temps = sr.ReadLine();
				}
				sr.Close();
				for (int i = 0; i < numberOfAttributes; i++)
				{
					if (canPrint)
						appendText(i + ". \n");

					sr = new System.IO.StreamReader(dir + "max" + i + ".txt");
					String tempS = null;
					// Despite their names these arrays hold parsed integers. Each file must have
					// at least numberOfQuantization lines, and each line must contain a tab.
					int[] dataXString = new int[numberOfQuantization];
					int[] dataYString = new int[numberOfQuantization];
					for (int j = 0; j < numberOfQuantization; j++)
					{
						tempS = sr.ReadLine();
						int tempI = tempS.IndexOf('\t');
						dataXString[j] = Int32.Parse(tempS.Substring(0, tempI));
						dataYString[j] = Int32.Parse(tempS.Substring(tempI + 1));
					}
					sr.Close();

					// modification starts here

					cMAvg.setArray(dataYString);
					// Any code other than the five constants falls back to the 1-2-1 filter.
					if (theModificationCode == Constant_3_111)
							cMAvg.mvAvg3_111();
					else if (theModificationCode == Constant_3_121)
							cMAvg.mvAvg3_121();
					else if (theModificationCode == Constant_5_11111)
							cMAvg.mvAvg5_11111();
					else if (theModificationCode == Constant_5_12321)
							cMAvg.mvAvg5_12321();
					else if (theModificationCode == Constant_5_13531)
							cMAvg.mvAvg5_13531();
					else
						cMAvg.mvAvg3_121();

					// Overwriting dataYString is safe here because setArray copied it into the
					// filter's own array.
					for (int temp = 0; temp < dataYString.Length; temp++)
						dataYString[temp] = cMAvg.b[temp];
					// saving back
					System.IO.StreamWriter sw = new System.IO.StreamWriter(dir + "max" + i + ".txt");
					for (int j = 0; j < numberOfQuantization; j++)
					{
						sw.WriteLine("" + dataXString[j] + "\t" + dataYString[j]);
					}
					sw.Close();
					
					
					// reading for min.
					sr = new System.IO.StreamReader(dir + "min" + i + ".txt");
					// The x and y arrays are reused for the min file, since the max values have
					// already been written out.
					for (int j = 0; j < numberOfQuantization; j++)
					{
						tempS = sr.ReadLine();
						int tempI = tempS.IndexOf('\t');
						dataXString[j] = Int32.Parse(tempS.Substring(0, tempI));
						dataYString[j] = Int32.Parse(tempS.Substring(tempI + 1));
					}
					sr.Close();

					// modification starts here

					cMAvg.setArray(dataYString);
					if (theModificationCode == Constant_3_111)
						cMAvg.mvAvg3_111();
					else if (theModificationCode == Constant_3_121)
						cMAvg.mvAvg3_121();
					else if (theModificationCode == Constant_5_11111)
						cMAvg.mvAvg5_11111();
					else if (theModificationCode == Constant_5_12321)
						cMAvg.mvAvg5_12321();
					else if (theModificationCode == Constant_5_13531)
						cMAvg.mvAvg5_13531();
					else
						cMAvg.mvAvg3_121();

					for (int temp = 0; temp < dataYString.Length; temp++)
						dataYString[temp] = cMAvg.b[temp];
					// saving back

					sw = new System.IO.StreamWriter(dir + "min" + i + ".txt");
					for (int j = 0; j < numberOfQuantization; j++)
					{
						sw.WriteLine("" + dataXString[j] + "\t" + dataYString[j]);
					}
					sw.Close();
				} 
			}
			catch (Exception e) 
			{
				appendText(e.ToString() + "\n");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same file flow as modify, but smoothing can only push values outward. For a max curve,
		/// old 10 and smoothed 12 gives 12, while old 10 and smoothed 8 keeps 10.
		/// </summary>
		public bool modifyMax(String dir, int theModificationCode)
		{
			try 
			{			
				System.IO.StreamReader sr = new System.IO.StreamReader(dir + "header.txt");
				// the number of attributes and the quantization number

				int numberOfAttributes = Int32.Parse(sr.ReadLine());
				int numberOfQuantization = Int32.Parse(sr.ReadLine());

				int n = Int32.Parse(sr.ReadLine());
				int size = Int32.Parse(sr.ReadLine());
				
				for (int i  = 0; i < n; i++)
				{
					String temps = sr.ReadLine();
					temps = sr.ReadLine();
				}
				sr.Close();
				for (int i = 0; i < numberOfAttributes; i++)
				{
					if (canPrint)
						appendText(i + ". \n");

					sr = new System.IO.StreamReader(dir + "max" + i + ".txt");
					String tempS = null;
					int[] dataXString = new int[numberOfQuantization];
					int[] dataYString = new int[numberOfQuantization];
					for (int j = 0; j < numberOfQuantization; j++)
					{
						tempS = sr.ReadLine();
						int tempI = tempS.IndexOf('\t');
						dataXString[j] = Int32.Parse(tempS.Substring(0, tempI));
						dataYString[j] = Int32.Parse(tempS.Substring(tempI + 1));
					}
					sr.Close();

					// modification starts here

					cMAvg.setArray(dataYString);
					if (theModificationCode == Constant_3_111)
						cMAvg.mvAvg3_111();
					else if (theModificationCode == Constant_3_121)
						cMAvg.mvAvg3_121();
					else if (theModificationCode == Constant_5_11111)
						cMAvg.mvAvg5_11111();
					else if (theModificationCode == Constant_5_12321)
						cMAvg.mvAvg5_12321();
					else if (theModificationCode == Constant_5_13531)
						cMAvg.mvAvg5_13531();
					else
						cMAvg.mvAvg3_121();

					// Peaks survive, because a smoothed value below the original is discarded.
					for (int temp = 0; temp < dataYString.Length; temp++)
						dataYString[temp] = System.Math.Max(dataYString[temp], cMAvg.b[temp]);
					// saving back
					System.IO.StreamWriter sw = new System.IO.StreamWriter(dir + "max" + i + ".txt");
					for (int j = 0; j < numberOfQuantization; j++)
					{
						sw.WriteLine("" + dataXString[j] + "\t" + dataYString[j]);
					}
					sw.Close();
					
					
					// reading for min.
					sr = new System.IO.StreamReader(dir + "min" + i + ".txt");
					for (int j = 0; j < numberOfQuantization; j++)
					{
						tempS = sr.ReadLine();
						int tempI = tempS.IndexOf('\t');
						dataXString[j] = Int32.Parse(tempS.Substring(0, tempI));
						dataYString[j] = Int32.Parse(tempS.Substring(tempI + 1));
					}
					sr.Close();

					// modification starts here
					// we enlarge min by comparing to the min in the mod array

					cMAvg.setArray(dataYString);
					if (theModificationCode == Constant_3_111)
						cMAvg.mvAvg3_111();
					else if (theModificationCode == Constant_3_121)
						cMAvg.mvAvg3_121();
					else if (theModificationCode == Constant_5_11111)
						cMAvg.mvAvg5_11111();
					else if (theModificationCode == Constant_5_12321)
						cMAvg.mvAvg5_12321();
					else if (theModificationCode == Constant_5_13531)
						cMAvg.mvAvg5_13531();
					else
						cMAvg.mvAvg3_121();

					// Mirror of the max case: a dip in the min curve is kept, and a smoothed value
					// below the original replaces it, so old 5 and smoothed 3 gives 3.
					for (int temp = 0; temp < dataYString.Length; temp++)
						dataYString[temp] = System.Math.Min(dataYString[temp], cMAvg.b[temp]);
					// saving back

					sw = new System.IO.StreamWriter(dir + "min" + i + ".txt");
					for (int j = 0; j < numberOfQuantization; j++)
					{
						sw.WriteLine("" + dataXString[j] + "\t" + dataYString[j]);
					}
					sw.Close();
				} 
			}
			catch (Exception e) 
			{
				appendText(e.ToString() + "\n");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Appends the text with no separator; callers supply their own newlines.
		/// </summary>
		private void appendText(String s)
		{
			richTextBox1.AppendText(s);

		}
	}
}
