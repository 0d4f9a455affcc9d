/*
 * Runs a stored bitmap through preprocessing, an image-processing pass with fixed filter settings
 * and a reduction filter that yields a row-major integer array, and scores that array. The public
 * facade forwards every call to one layered internal object, which keeps the source image, the
 * latest processed bitmap and the array as shared state. getArray reduces whatever processed
 * bitmap the last getImage call left behind, so one of those calls must come first. isBlack runs
 * its own pipeline and returns the percentage of cells near 255. Lines and LineAngles take such an
 * array and count cells above 48 along sloped lines.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ReductionFilter80;

namespace Peldador.TransApplet80.IsATypeImage
{

	/// <summary>
	/// Holds the state the layered classes share: the helpers built once in the constructor, the
	/// source image, the latest processed images and the reduced array with its size.
	/// </summary>
	internal class IsATypeOfImageLayerData 
	{
		private System.Windows.Forms.RichTextBox richTextBox1;
		internal System.Windows.Forms.PictureBox pictureBox1;
		internal Helper80.Helper80                             h80 ;
		internal ImagePreProcessing80.ImagePreProcessing80     ipp ;
		internal ImageProcessing80.ImageProcessing80           ip  ;
		internal ReductionFilter80.ReductionFilter80           red ;
		/// <summary>
		/// When true, each step writes its settings and results to the rich text box through h80.
		/// </summary>
		internal bool   canPrint =  false;        
		internal Bitmap bImg =  null;
		internal Bitmap bPro =  null;
		internal Bitmap bPro1 =  null;
		internal int [] aImg =  null;
		internal int W  = 0;
		internal int H  = 0;

		/// <summary>
		/// ipp gets its text box from h80, so both write to the same output.
		/// </summary>
		public IsATypeOfImageLayerData(RichTextBox r)
		{
			richTextBox1 = r;
			h80 	= new Helper80.Helper80                          (richTextBox1);
			ipp  	= new ImagePreProcessing80.ImagePreProcessing80  (h80.getRichTextBox());
			ip  	= new ImageProcessing80.ImageProcessing80        ();
			red = new ReductionFilter80.ReductionFilter80();


		}
		/// <summary>
		/// On null it returns false and keeps the previous image; otherwise it stores the
		/// reference, not a copy.
		/// </summary>
		public bool setImage  (Bitmap b)
		{
			if  (b == null)
				return false;
			bImg=null;
			bImg = b;
			return true;
		}




	}

	internal class IsATypeOfImageLayerLow: IsATypeOfImageLayerData
	{
		public IsATypeOfImageLayerLow(RichTextBox r):base(r)
		{
		}

		public Bitmap getImage212()
		{
			if (bImg == null)
				return null;
			if (canPrint)	
				h80.appendText(" Original W, H  = " +  bImg.Width + " " + 
					bImg.Height +"\n");



			// Passes a clone so bImg itself is never handed to the preprocessing, and every later
			// call starts from the same source.
			bPro = ipp.getPreProcessingImageColor((Bitmap)bImg.Clone());			

			// Settings on ip carry over between calls, so each method sets all three filters
			// before processing.
			ip.setEdgeFilter(2);
			ip.setThresholdFilter(1);
			ip.setCleanUpFilter(2);

			if (canPrint)
			{
				h80.appendText(" ip.getEdgeFilter() = " + ip.getEdgeFilter() + "\n");
				h80.appendText(" ip.getThresholdFilter () = " + ip.getThresholdFilter () + "\n");
				h80.appendText(" ip.getCleanUpFilter() = " + ip.getCleanUpFilter() + "\n");
			}


			// The method returns bPro itself after processing and does not read a separate result
			// from ip.
			ip.setImage(bPro);
			ip.imageProcess();
			return bPro;
			

		}

		/// <summary>
		/// Same pipeline as getImage212, but with edge filter 0 and threshold filter 5.
		/// </summary>
		public Bitmap getImage052()
		{
			if (bImg == null)
				return null;
			if (canPrint)	
				h80.appendText(" Original W, H  = " +  bImg.Width + " " + 
					bImg.Height +"\n");



			bPro = ipp.getPreProcessingImageColor((Bitmap)bImg.Clone());			

			ip.setEdgeFilter(0);
			ip.setThresholdFilter(5);
			ip.setCleanUpFilter(2);

			if (canPrint)
			{
				h80.appendText(" ip.getEdgeFilter() = " + ip.getEdgeFilter() + "\n");
				h80.appendText(" ip.getThresholdFilter () = " + ip.getThresholdFilter () + "\n");
				h80.appendText(" ip.getCleanUpFilter() = " + ip.getCleanUpFilter() + "\n");
			}


			ip.setImage(bPro);
			ip.imageProcess();
			return bPro;
			

		}


		/// <summary>
		/// Runs both pipelines on separate clones, then copies into the first result every pixel of
		/// the second whose R, G and B all exceed 216; a pixel of (220, 230, 240) is copied, while
		/// (220, 200, 240) is not.
		/// </summary>
		public Bitmap getImage212_052()
		{
			int i,j;
			Color c;
             				 
			if (bImg == null)
				return null;

			if (canPrint)	
				h80.appendText( " Original W, H  = " +  bImg.Width + " " + 
					bImg.Height +"\n");
	

		    bPro = ipp.getPreProcessingImageColor((Bitmap)bImg.Clone());			

			ip.setEdgeFilter(2);
			ip.setThresholdFilter(1);
			ip.setCleanUpFilter(2);

			if (canPrint)
			{
				h80.appendText(" ip.getEdgeFilter() = " + ip.getEdgeFilter() + "\n");
				h80.appendText(" ip.getThresholdFilter () = " + ip.getThresholdFilter () + "\n");
				h80.appendText(" ip.getCleanUpFilter() = " + ip.getCleanUpFilter() + "\n");
			}


			ip.setImage(bPro);
			ip.imageProcess();

			// A fresh clone is needed here; reusing bPro would feed the already processed image
			// into the second pass.
			bPro1 = ipp.getPreProcessingImageColor((Bitmap)bImg.Clone());	
			
			ip.setEdgeFilter(0);
			ip.setThresholdFilter(5);
			ip.setCleanUpFilter(2);

			if (canPrint)
			{
				h80.appendText(" ip.getEdgeFilter() = " + ip.getEdgeFilter() + "\n");
				h80.appendText(" ip.getThresholdFilter () = " + ip.getThresholdFilter () + "\n");
				h80.appendText(" ip.getCleanUpFilter() = " + ip.getCleanUpFilter() + "\n");
			}


			ip.setImage(bPro1);
			ip.imageProcess();

		

			// Loops over bPro1's bounds and writes to bPro at the same coordinates, so both
			// processed images are expected to have the same size.
			for (i=0; i < bPro1.Width;i++)
			{
				for (j=0; j < bPro1.Height;j++)
				{
				  c = bPro1.GetPixel(i,j);
				  if ((c.R > 216) && ( c.G > 216) &&(c.B > 216))
					bPro.SetPixel(i,j, Color.FromArgb((int)c.R,(int)c.G,(int)c.B));
				}
			}
			


			return bPro;
			

		}








		/// <summary>
		/// Reduces the current bPro with filter 4 and updates W and H for getW and getH; the sum
		/// from getS is only printed.
		/// </summary>
		public int [] getArray()
		{
			red.setImage(bPro);
			red.setReductionFilter(4);
			if (canPrint)
			    h80.appendText(" red.getReductionFilter () = " + red.getReductionFilter () + "\n");
			aImg = null;
			aImg = red.getArray();
			W = red.getArrayWidth();
			H = red.getArrayHeight();
			
			int s  = red.getS();
			if (canPrint)
			    h80.appendText(" W, H , Length  = " + W + " " + H +
				" " + aImg.Length + "\n");
			if (canPrint)
				h80.appendText(" Sum = " + s + "\n");

			return aImg;
		}

		public int getW()
		{
			return W;
		}

		public int getH()
		{
			return H;
		}

		

		

		/// <summary>
		/// Returns -1 when no image is set; otherwise it runs the 0/5/2 pipeline, reduces the
		/// result and returns the integer percentage of cells above 255 minus the argument.
		/// </summary>
		internal int isBlack(int maxDistanceFrom255)
		{
			int i;
			int j;
			int PERCENT;
			if (bImg == null)
				return -1;
			if (canPrint)	
				h80.appendText(" Original W, H  = " +  bImg.Width + " " + 
					bImg.Height +"\n");
			
			bPro= ipp.getPreProcessingImageColor((Bitmap)bImg.Clone());

			ip.setEdgeFilter(0);
			ip.setThresholdFilter(5);
			ip.setCleanUpFilter(2);
			
			if (canPrint)
			{
				h80.appendText(" ip.getEdgeFilter() = " + ip.getEdgeFilter() + "\n");
				h80.appendText(" ip.getThresholdFilter () = " + ip.getThresholdFilter () + "\n");
				h80.appendText(" ip.getCleanUpFilter() = " + ip.getCleanUpFilter() + "\n");
			}


			ip.setImage(bPro);
			ip.imageProcess();
			
			red.setImage(bPro);
			red.setReductionFilter(4);
			if (canPrint)
			    h80.appendText(" red.getReductionFilter () = " + red.getReductionFilter () + "\n");
			aImg = null;
			aImg = red.getArray();
			W = red.getArrayWidth();
			H = red.getArrayHeight();
			
			int s  = red.getS();
			if (canPrint)
			    h80.appendText(" W, H , Length  = " + W + " " + H +
				" " + aImg.Length + "\n");
			if (canPrint)
				h80.appendText(" Sum = " + s + "\n");


			j=  printArray3(aImg,W,H, maxDistanceFrom255);
			i = W*H;
			// Integer division truncates: 37 hits out of 120 cells gives 3700 / 120 = 30.
			PERCENT = (j*100)/i; 
			if (canPrint)
			    h80.appendText("\n sum = " + j + " "+ i  + " " + PERCENT + "\n");
			return PERCENT;
		}




		/// <summary>
		/// Counts the cells greater than 255 minus threshold; with threshold 30, a value of 226
		/// counts and 225 does not. When printing is on, it also writes the array as rows of 0/1
		/// digits, one line per row.
		/// </summary>
		private int printArray3(int [] aImg , int W , int H, int threshold)
		{
			int x = 0;			
			System.Text.StringBuilder str1 = new System.Text.StringBuilder();
			for (int j = 0; j < H; j++)
			{
				for (int i = 0; i < W; i++)
				{
					int t = (aImg[i + j*W] > (255 -threshold))?(1):(0);
					if (canPrint)
						str1.Append(t);
					x += t;

				}
				if (canPrint)
					str1.Append("\n");

			}
			
			if (canPrint)
				h80.appendText(str1.ToString() + "\n");

			return x;



		}














	}
	internal class IsATypeOfImageLayer: IsATypeOfImageLayerLow
	{
		public IsATypeOfImageLayer(RichTextBox r):base(r)
		{
		}
	}

	/// <summary>
	/// A public entry point that forwards each call to one internal layer created with the given
	/// text box.
	/// </summary>
	public class IsATypeOfImage : I_IsATypeOfImage
	{
		private  IsATypeOfImageLayer myLayer;
		

		public IsATypeOfImage(RichTextBox r)
		{
			myLayer = new IsATypeOfImageLayer(r);
		}

		/// <summary>
		/// The value is passed on as the layer's distance below 255.
		/// </summary>
		public int isBlack(int maxDistanceFrom0)
		{
			return myLayer.isBlack(maxDistanceFrom0);


		}
		public bool setImage(Bitmap bTrain)
		{
			return myLayer.setImage(bTrain);


		}
		public Bitmap getProcessedImage212()
		{
			return myLayer.getImage212();

		}
		public Bitmap getProcessedImage052()
		{
			return myLayer.getImage052();

		}


		public Bitmap getProcessedImage212_052()
		{
			return myLayer.getImage212_052();

		}






		public int [] getArray()
		{
			return myLayer.getArray();
		}
		public int getW()
		{
			return myLayer.getW();
		}
		public int getH()
		{
			return myLayer.getH();
		}







	}
#region--------Angles--------------------

	/// <summary>
	/// Holds a row-major array of width W and height H; setImage stores the references without
	/// checking them.
	/// </summary>
	public class Lines 
	{
		internal Helper80.Helper80 h80;
		internal bool  canPrint = false;

		internal int [] aImg = null;
		internal int W = 0;
		internal int H = 0;
		public Lines(Helper80.Helper80 h)
		{
			h80 = h;
		}

		public bool setImage(int [] aImg1, int W1, int H1)
		{
			aImg = aImg1;
			W  = W1;
			H = H1;
			return true;
		}

		/// <summary>
		/// Walks the columns i from 0 to W-1 and picks the row y plus the truncated i times
		/// tan(angle); the result counts the visited cells above 48. With pi taken as 3.14159, tan
		/// 45 is just under 1, so y 10 and i 3 give 2.99999, which truncates to row 12.
		/// </summary>
		public int getALineValue (int y, int angle)
		{
			int t = 0;
			for (int i =0; i< W; i++)
			{
				double a  = angle*3.14159/180;
				int x = y + (int) (i*(Math.Tan(a)));
				// Because 0 ≤ i < W, this flat-index test skips exactly the points whose row falls
				// outside 0 to H-1 when the array holds W*H cells.
				if (( i + x*W >= 0) && ( i + x*W < aImg.Length))
				{
					int tt = (aImg[i + x*W] > 48)?1:0;
					t += tt;
					if (canPrint)
						h80.appendLine(i + " " + x);

				}
			}

			return t;

		}

		/// <summary>
		/// Gives the same count as getALineValue, but it always logs the starting point, the angle
		/// and every visited point.
		/// </summary>
		public int printALineValue (int y, int angle)
		{
			h80.appendLine("Strating Point: " + 0 + " " + y + " Angle = " + angle);
			int t = 0;
			for (int i =0; i< W; i++)
			{
				double a  = angle*3.14159/180;
				int x = y + (int) (i*(Math.Tan(a)));
				if (( i + x*W >= 0) && ( i + x*W < aImg.Length))
				{
					int tt = (aImg[i + x*W] > 48)?1:0;
					t += tt;
					h80.appendLine(i + " " + x);

				}
			}

			return t;


		}
			








	}

	public class LineAngles : Lines
	{
		private int [] yLineSum;

		private int threshold = 20;

		public LineAngles(Helper80.Helper80 h): base (h)
		{

		}

		/// <summary>
		/// Scores the line from each of the H starting rows at this angle, then averages only the
		/// sums above threshold 20; sums of 25, 5 and 35 give (25 + 35) / 2 = 30. It returns 0 when
		/// no line passes or when H is 0, and setImage must be called first.
		/// </summary>
		public int getAAngle(int angle)
		{
			yLineSum = new int[H];
		
			for(int i = 0; i< H; i++)
			{
				yLineSum[i] =  getALineValue(i,angle);
				if (canPrint)
					h80.appendLine("" + yLineSum [i]);



			}
			int t = 0;
			int c = 0;
			for (int i = 0; i< H; i++)
			{
				int a = yLineSum [i];
				if (a > threshold)
				{
					t += a;
					c++;
				}


			}
			if (c > 0)
				return t/c;

			return 0;
		}
	}
	#endregion
}
