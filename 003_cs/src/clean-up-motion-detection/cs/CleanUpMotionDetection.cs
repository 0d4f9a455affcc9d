using System;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ReductionFilter80;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CleanUpMotionDetection {
	public class CleanUpMotionDetection {

		public Bitmap red;

		private RichTextBox display;
		private ImagePreProcessing80 ipp;
		private ImageProcessing80 ip;
		private ReductionFilter80 rd;

		private bool canPrint = false;

		private int[] array2d = null;
		private int[] xArray = null;
		private int[] yArray = null;

		private Bitmap bTmp = null;

		public CleanUpMotionDetection( RichTextBox d ) {
			display = d;
			ipp = new ImagePreProcessing80( d );
			ip = new ImageProcessing80();
			rd = new ReductionFilter80();
		}

		public bool start() {
			if ( red == null ) {
				display.AppendText("Null Input image\n");
				return false;
			}

			bTmp = null;
			bTmp = ipp.getPreProcessingImageBW((Bitmap)red.Clone());
			bTmp = ipp.getImageInPixelSize(bTmp, 100, 100);
			if ( bTmp == null ) {return false;}
			ip.setImage(bTmp);
			ip.setEdgeFilter(0);
			ip.setThresholdFilter(1);
			ip.setCleanUpFilter(3);
			ip.imageProcess();

			if ( canPrint )
				display.AppendText("Filters : " + ip.getEdgeFilter() + " " + ip.getThresholdFilter() + " " +
					ip.getCleanUpFilter() + "\n");
			red = bTmp;

			rd.setImage(bTmp);
			array2d = rd.getArray();
			xArray = rd.getArrayX();
			yArray = rd.getArrayY();

			return true;
		}

		private int getPercentage(int[] a) {
			int CanPassValue = 1;
			if ( a == null ) { return -1; }
			int count = 0;
			for ( int i = 0; i < a.Length; i++ ) {
				if ( a[i] > CanPassValue ) {count++;}
			}
			return count;
		}

		public int getXPercent() {
			return getPercentage(xArray);
		}

		public int getYPercent() {
			return getPercentage(yArray);
		}

		private void print(int[] a) {
			if ( a == null ) {
				display.AppendText("Null Array\n");
				return;
			}
			for ( int i = 0; i < a.Length; i++ ) {
				display.AppendText(a[i] + "\n");
			}
			display.AppendText("------------------------------\n");
		}

		public unsafe int CalculateWhitePixels(Bitmap image) {
			// Check if the image is valid
			int whitePixelCount = 0;
			if ( image == null ) return -1;

			// Get the dimensions of the image
			int width = image.Width;
			int height = image.Height;

			// Lock the bitmap bits for fast pixel access
			BitmapData bitmapData = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
			int stride = bitmapData.Stride - width;
			byte* pixelPointer = (byte*)bitmapData.Scan0.ToPointer();

			// Iterate through all pixels in the image
			for ( int y = 0; y < height; y++ ) {
				for ( int x = 0; x < width; x++ ) {
					// Count the current pixel if its value is 0
					if ( *pixelPointer == 0 ) whitePixelCount++;

					// Move to the next pixel
					pixelPointer++;
				}
				// Advance by the stride (padding bytes at the end of each row)
				pixelPointer += stride;
			}

			// Unlock the bitmap bits
			image.UnlockBits(bitmapData);

			// Return the result
			return whitePixelCount;
		}
	}
}
