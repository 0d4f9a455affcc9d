/*
 * Moves a DataStructureNF between a single combined text file, a directory of split files and the
 * in-memory object. The combined file holds, one number per line, the attribute count, the
 * quantization count, N and size, then N x-min/x-max pairs. After those, for each attribute, it
 * holds the max curve's x values, its y values, and then the min curve's x and y values. split
 * writes the same content as header.txt plus max{i}.txt and min{i}.txt with tab-separated x and y,
 * which is the form the smoothing code edits. combine joins those files back into the combined
 * layout that loadSingledataStructure reads.
 */
using System;

using System.IO;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.MatchingEngineTraining80;
using System.Windows.Forms;

namespace Peldador.TransApplet80.TrainingPostProcessing
{
	public class DataStructureSaveOpen
	{
		private System.Windows.Forms.RichTextBox richTextBox1;
		/// <summary>
		/// Structure created by init_AdvBatch, with its sizes taken from the file's first two
		/// lines.
		/// </summary>
		internal DataStructureNF abmtga;
		internal MessageWindow msg;
		bool canPrint = true;

		public DataStructureSaveOpen(System.Windows.Forms.RichTextBox r)
		{
			richTextBox1 = r;
			msg = new MessageWindow(richTextBox1);
		}

		/// <summary>
		/// Reads only the first two header lines to size a new DataStructureNF;
		/// loadSingledataStructure fills in the curves later. If either line fails to parse, the
		/// exception is logged and false is returned.
		/// </summary>
		internal bool init_AdvBatch(String fileName) 
		{	
			System.IO.StreamReader sr = new System.IO.StreamReader( fileName);
			
			int numberOfAttributes = 0;
			int numberOfQuantization = 0;

			try 
			{ 
				// the number of attributes

				numberOfAttributes = Int32.Parse(sr.ReadLine());
			} 
			catch (Exception ee) 
			{
				appendText(ee.ToString());
				return false;
			}
			try 
			{
				// the number of quantizations
				numberOfQuantization = Int32.Parse(sr.ReadLine());
			}
			catch (Exception ee) 
			{
				appendText(ee.ToString());
				return false;
			}

			abmtga = new DataStructureNF(numberOfAttributes, numberOfQuantization, msg);
			sr.Close();
			if (canPrint)
			{
				appendText("Read header size: \n");
				appendText("Number Of Attributes: " + numberOfAttributes + 
					"\nNumber Of Quantization: " + numberOfQuantization + "\n");
			}

			return true;
		}

		/// <summary>
		/// Loads the combined layout into an existing structure, which must already hold a gap for
		/// every attribute because getGap is called for each index. Parse failures in the first
		/// four header lines are swallowed and leave 0. A failure later on logs the exception and
		/// returns false.
		/// </summary>
		internal bool loadSingledataStructure(DataStructureNF abmtga, String fileName) 
		{
			try 
			{
				System.IO.StreamReader sr = new System.IO.StreamReader( fileName);
			
				int numberOfAttributes = 0;
				int numberOfQuantization = 0;

				try 
				{ 
					// the number of attributes

					numberOfAttributes = Int32.Parse(sr.ReadLine());
				} 
				catch {}
				try 
				{
					// the number of quantizations
					numberOfQuantization = Int32.Parse(sr.ReadLine());
				}
				catch {}

				int thisNum = 0;

				try 
				{
					thisNum = Int32.Parse(sr.ReadLine());
				}
				catch {}
				// N from the file decides how many x-min/x-max pairs are read next; a header line
				// that failed to parse gives 0, so none are read.
				abmtga.setN(thisNum);
				if (canPrint)
					appendText(" N =  " + thisNum + "\n");
				
				try 
				{
					thisNum = Int32.Parse(sr.ReadLine());
				}
				catch {}
				abmtga.setSize(thisNum);
				if (canPrint)
					appendText(" Size =  " + thisNum + "\n");
				
				for (int i  = 0; i < abmtga.getN(); i++)
				{
					thisNum = Int32.Parse(sr.ReadLine());
					abmtga.setXMin(i, thisNum);
					if (canPrint)
						appendText(" Attraibute: " + i + " (xmin, xmax) = " + thisNum);
					
					thisNum = Int32.Parse(sr.ReadLine());
					abmtga.setXMax(i, thisNum);
					if (canPrint)
						appendText(" " + thisNum + "\n");
				}

				DataStructureNFSingleCell myMax = null;
				DataStructureNFSingleCell myMin = null;
				DataStructureNFGapCell thisGap = null;
				for (int i = 0; i < numberOfAttributes; i++)
				{
					if (canPrint)
						appendText("Attribute  "+ i +":\n");
					thisGap = abmtga.getGap(i);
					myMax = thisGap.getMax();
					myMin = thisGap.getMin();

					if (canPrint)
						appendText("Max  " + i + ":\n");
					int[] dataX = new int[numberOfQuantization];
					int[] dataY = new int[numberOfQuantization];
					for (int j = 0; j < numberOfQuantization; j++)
					{
						dataX[j] = Int32.Parse(sr.ReadLine());
						// Per-value output is printed only for attribute index 1.
						if (canPrint && (i == 1))
							appendText(" x [ " + j + "]= " + dataX[j] + "\n");
					}
					for (int j = 0; j < numberOfQuantization; j++)
					{
						dataY[j] = Int32.Parse(sr.ReadLine());
						if (canPrint && (i == 1))
							appendText(" y [ " + j + "]= " + dataY[j] + "\n");
					}
					// New arrays are allocated for every curve, so this loop never hands the same
					// array to two cells.
					myMax.setDataX(dataX);
					myMax.setDataY(dataY);
					
					if (canPrint)
						appendText("Min  " + i + ":\n");

					int[] dataX1 = new int[numberOfQuantization];
					int[] dataY1 = new int[numberOfQuantization];
					for (int j = 0; j < numberOfQuantization; j++)
					{
						dataX1[j] = Int32.Parse(sr.ReadLine());
						if (canPrint && (i == 1))
							appendText(" x1 [ " + j + "]= " + dataX1[j] + "\n");
					}
					for (int j = 0; j < numberOfQuantization; j++)
					{
						dataY1[j] = Int32.Parse(sr.ReadLine());
						if (canPrint && (i == 1))
							appendText(" y1 [ " + j + "]= " + dataY1[j] + "\n");
					}
					myMin.setDataX(dataX1);
					myMin.setDataY(dataY1);
				} 
				sr.Close();
			}
			catch (Exception eee) 
			{
				appendText(eee.ToString() + "\n");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the combined layout that loadSingledataStructure reads. The quantization count
		/// comes from gap 0's max x array and is applied to every curve. getN() is written both as
		/// the attribute count and as N. Exceptions are logged and the method returns true either
		/// way; only a null structure gives false.
		/// </summary>
		internal bool saveSingledataStructureNewLine(DataStructureNF myDataStructure, String fileName) 
		{
			if (myDataStructure == null)
			{
				appendText("Load First!\n");
				return false;
			}

			try 
			{				
				System.IO.StreamWriter sr = new System.IO.StreamWriter(fileName);
				
				// the number of attributes and the quantization number

				int numberOfAttributes = myDataStructure.getN();
				int thisNum = myDataStructure.getGap(0).getMax().getDataX().Length;
				sr.WriteLine("" + numberOfAttributes);
				sr.WriteLine("" + thisNum);

				// save n, size

				sr.WriteLine("" + myDataStructure.getN());
				sr.WriteLine("" + myDataStructure.getSize());
				
				for (int i  = 0; i < myDataStructure.getN(); i++)
				{
					sr.WriteLine("" + myDataStructure.getXMin(i));
					sr.WriteLine("" + myDataStructure.getXMax(i));
				}

				for (int i = 0; i < numberOfAttributes; i++)
				{
					DataStructureNFGapCell thisGap = myDataStructure.getGap(i);
					DataStructureNFSingleCell myMax = thisGap.getMax();
					DataStructureNFSingleCell myMin = thisGap.getMin();
					int[] dataX = myMax.getDataX();
					int[] dataY = myMax.getDataY();
					for (int j = 0; j < thisNum; j++)
					{
						sr.WriteLine("" + dataX[j]);
					}
					for (int j = 0; j < thisNum; j++)
					{
						sr.WriteLine("" + dataY[j]);
					}

					dataX = myMin.getDataX();
					dataY = myMin.getDataY();
					for (int j = 0; j < thisNum; j++)
					{
						sr.WriteLine("" + dataX[j]);
					}
					for (int j = 0; j < thisNum; j++)
					{
						sr.WriteLine("" + dataY[j]);
					}

				} 
				sr.Close();
			}
			catch (Exception e) 
			{
				appendText(e.ToString() + "\n");
			}
			return true;
		}
		/// <summary>
		/// Compares two text files line by line and logs the first differing line with its
		/// zero-based index. The files also count as different if one has lines left after the
		/// other ends, so files of 3 and 4 identical lines return false with nothing logged.
		/// </summary>
		internal bool compareFiles(String fileName1, String fileName2) 
		{
			try 
			{	
				appendText(fileName1 + "\n");
				appendText(fileName2 + "\n");
				System.IO.StreamReader sr1 = new System.IO.StreamReader( fileName1);
				System.IO.StreamReader sr2 = new System.IO.StreamReader( fileName2);
				int indx = 0;
				// Peek returns -1 at the end of a stream, so the loop stops as soon as either file
				// runs out.
				while (sr1.Peek() != -1 && sr2.Peek() != -1)
				{
					String s1 = sr1.ReadLine();
					String s2 = sr2.ReadLine();
					if (!s1.Equals(s2))
					{
						sr1.Close();
						sr2.Close();
						appendText(indx + ". " + s1 + " " + s2 + "\n");
						return false;
					}
					indx++;
				}
				if (sr1.Peek() != -1)
				{
					sr1.Close();
					sr2.Close();
					return false;
				}

				if (sr2.Peek() != -1)
				{
					sr1.Close();
					sr2.Close();
					return false;
				}

				sr1.Close();
				sr2.Close();
			}
			catch (Exception e) 
			{
				appendText(e.ToString());
				return false;
			}
			if (canPrint)
				appendText("Files match! \n");
			return true;
		}

		/// <summary>
		/// Produces the directory form that modify and combine expect: header.txt with the counts
		/// and x-min/x-max pairs, then one tab-separated x/y file per curve. dir is joined without
		/// a separator, so it must end with one.
		/// </summary>
		internal bool split(DataStructureNF myDataStructure, String dir)
		{
			if (myDataStructure == null)
			{
				appendText("Load First!\n");
				return false;
			}

			try 
			{				
				System.IO.StreamWriter sr = new System.IO.StreamWriter(dir + "header.txt");
				// the number of attributes and the quantization number

				int numberOfAttributes = myDataStructure.getN();
				// The quantization count comes from gap 0 and is used for every attribute, as in
				// saveSingledataStructureNewLine.
				int thisNum = myDataStructure.getGap(0).getMax().getDataX().Length;
				sr.WriteLine("" + numberOfAttributes);
				sr.WriteLine("" + thisNum);

				// save n, size

				sr.WriteLine("" + myDataStructure.getN());
				sr.WriteLine("" + myDataStructure.getSize());
				
				for (int i  = 0; i < myDataStructure.getN(); i++)
				{
					sr.WriteLine("" + myDataStructure.getXMin(i));
					sr.WriteLine("" + myDataStructure.getXMax(i));
				}
				sr.Close();

				for (int i = 0; i < numberOfAttributes; i++)
				{
					sr = new System.IO.StreamWriter(dir + "max" + i + ".txt");
					DataStructureNFGapCell thisGap = myDataStructure.getGap(i);
					DataStructureNFSingleCell myMax = thisGap.getMax();
					DataStructureNFSingleCell myMin = thisGap.getMin();
					int[] dataX = myMax.getDataX();
					int[] dataY = myMax.getDataY();
					for (int j = 0; j < thisNum; j++)
					{
						sr.WriteLine("" + dataX[j] + "\t" + dataY[j]);
					}
					sr.Close();
					
					sr = new System.IO.StreamWriter(dir + "min" + i + ".txt");
					dataX = myMin.getDataX();
					dataY = myMin.getDataY();
					for (int j = 0; j < thisNum; j++)
					{
						sr.WriteLine("" + dataX[j] + "\t" + dataY[j]);
					}
					sr.Close();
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
		/// Inverse of split: it copies the header lines as they are, then turns each max{i}.txt and
		/// min{i}.txt back into an x block followed by a y block. Values are carried as strings
		/// without parsing, so whatever text follows the tab is written unchanged.
		/// </summary>
		internal bool combine(String dir, String fileName)
		{
			System.IO.StreamWriter sw;
			System.IO.StreamReader sr;

			try 
			{				
				sw = new System.IO.StreamWriter(fileName);
				sr = new System.IO.StreamReader(dir + "header.txt");
				// the number of attributes and the quantization number

				int numberOfAttributes = Int32.Parse(sr.ReadLine());
				int numberOfQuantization = Int32.Parse(sr.ReadLine());
				sw.WriteLine("" + numberOfAttributes);
				sw.WriteLine("" + numberOfQuantization);
				// save n, size

				int n = Int32.Parse(sr.ReadLine());
				int size = Int32.Parse(sr.ReadLine());
				sw.WriteLine("" + n);
				sw.WriteLine("" + size);
				
				// Each of the n iterations copies one x-min line and one x-max line.
				for (int i  = 0; i < n; i++)
				{
					String temps = sr.ReadLine();
					sw.WriteLine(temps);
					temps = sr.ReadLine();
					sw.WriteLine(temps);
				}
				sr.Close();
				for (int i = 0; i < numberOfAttributes; i++)
				{
					sr = new System.IO.StreamReader(dir + "max" + i + ".txt");
					String tempS = null;
					String[] dataXString = new String[numberOfQuantization];
					String[] dataYString = new String[numberOfQuantization];
					for (int j = 0; j < numberOfQuantization; j++)
					{
						tempS = sr.ReadLine();
						int tempI = tempS.IndexOf('\t');
						dataXString[j] = tempS.Substring(0, tempI);
						dataYString[j] = tempS.Substring(tempI + 1);
					}
					// All x values are written before all y values, matching the order in which
					// loadSingledataStructure reads them.
					for (int j = 0; j < numberOfQuantization; j++)
					{
						sw.WriteLine(dataXString[j]);
					}
					for (int j = 0; j < numberOfQuantization; j++)
					{
						sw.WriteLine(dataYString[j]);
					}
					sr.Close();
					
					sr = new System.IO.StreamReader(dir + "min" + i + ".txt");

					for (int j = 0; j < numberOfQuantization; j++)
					{
						tempS = sr.ReadLine();
						int tempI = tempS.IndexOf('\t');
						dataXString[j] = tempS.Substring(0, tempI);
						dataYString[j] = tempS.Substring(tempI + 1);
					}
					for (int j = 0; j < numberOfQuantization; j++)
					{
						sw.WriteLine(dataXString[j]);
					}
					for (int j = 0; j < numberOfQuantization; j++)
					{
						sw.WriteLine(dataYString[j]);
					}
					sr.Close();
				} 
				sw.Close();
			}
			catch (Exception e) 
			{
				appendText(e.ToString() + "\n");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Appends the text as given; callers add their own newline.
		/// </summary>
		private void appendText(String s)
		{
			richTextBox1.AppendText(s);

		}
	}
}
