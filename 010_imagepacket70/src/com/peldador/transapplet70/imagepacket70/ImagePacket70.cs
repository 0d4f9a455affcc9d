/*
 * Bundles one original bitmap with four processed variants, each with its own arrays,
 * width/height/S values and signature, plus ID and path strings that all start empty. It also has
 * helpers that split a path into directory and file name, and that derive an ID by removing the
 * last extension from a file name.
 */
using System;
 using System.IO;
 using System.Drawing;

 namespace Peldador.TransApplet70.ImagePacket70 {
	public class ImagePacket70 {

		public  Bitmap imageOriginal;
		public  Bitmap imageProcessedBW1;
		public  Bitmap imageProcessedBW2;
		public  Bitmap imageProcessedColor1;
		public  Bitmap imageProcessedColor2;

		public  int[] normalization;
		public  int[] normalizationBW1;
		public  int[] normalizationBW2;
		public  int[] normalizationColor1;
		public  int[] normalizationColor2;

		public  int[] normalizationX;
		public  int[] normalizationBWX1;
		public  int[] normalizationBWX2;
		public  int[] normalizationColorX1;
		public  int[] normalizationColorX2;

		public  int[] normalizationY;
		public  int[] normalizationBWY1;
		public  int[] normalizationBWY2;
		public  int[] normalizationColorY1;
		public  int[] normalizationColorY2;

		public  int normalizationW;
		public  int normalizationH;
		public  int normalizationS;
		public  int normalizationBW1W;
		public  int normalizationBW1H;
		public  int normalizationBW1S;
		public  int normalizationBW2W;
		public  int normalizationBW2H;
		public  int normalizationBW2S;
		public  int normalizationColor1W;
		public  int normalizationColor1H;
		public  int normalizationColor1S;
		public  int normalizationColor2W;
		public  int normalizationColor2H;
		public  int normalizationColor2S;

		public  int[] signatureBW1;
		public  int[] signatureBW2;
		public  int[] signatureColor1;
		public  int[] signatureColor2;

		public   string ID="";
		public   string absolutePath="";
		public   string path="";
		public   string name="";
	
		public ImagePacket70 ()
		{
		}

		/// <summary>
		/// Returns "" when the file does not exist; otherwise returns its directory with a trailing
		/// backslash, so "C:\img\a.png" gives "C:\img\".
		/// </summary>
		public string getDirectory(string s) {
   			if (!File.Exists(s)) {
				return "";
			}
			FileInfo fi = new FileInfo(s);
			return fi.DirectoryName + "\\";
		}

		/// <summary>
		/// Returns "" for a missing file; otherwise returns the name with its extension.
		/// </summary>
		public string getFileName(string s) {
			if (!File.Exists(s)) {
				return "";
			}
			FileInfo fi = new FileInfo(s);
			return fi.Name;
		}

		private string getIDFromFileName(string fn) {
   			if(fn==null) {
      			return "NA";
   			}
   			// Because the test is dp > 0, a name starting with a dot, such as ".png" (dp 0), stays
   			// whole, while "a.b.png" becomes "a.b".
   			int dp = fn.LastIndexOf('.');
   			string a = "";
   			if (dp > 0) {
      			a=fn.Substring(0,dp);
   			}
   			else {
      			a=fn;
   			}
   			// An empty input ends up as "NA", the same as null.
   			if (a.Length==0) {
      			return "NA";
   			}
   			return a;
		}
	}
}
