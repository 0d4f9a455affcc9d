using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;

using Peldador.TransApplet80.Helper80;


namespace Peldador.TransApplet80.HarrFilter
{
	/// <summary>
	/// Training engine
	/// Create an instance. 
	///	Use setImage to set a image to be trained. 
	///	Use start() to start the training and get result
	/// </summary>
	internal class SegmentTrain
	{
		private Helper80.Helper80 h80;
		private GetPixelArrayFromImage segGet;
		private GeneratingTrainRectangles gtR;
		private Feature0.HaarFeatures sampleFeature;
		
		public DataStruction_Key_HarrFeature dsKeyHaarFeature_Key=new DataStruction_Key_HarrFeature();
		
		private Bitmap bImg=null;
		private int[] aImgOriginal=null;


		private bool canPrint=false;
		//threshoding transform the image to black and white image
		private float THRESHOLD=0.1f;

		public SegmentTrain(Helper80.Helper80 h)
		{
			h80=h;
			sampleFeature = new Feature0.HaarFeatures(h);
			segGet=new GetPixelArrayFromImage(h);
			gtR= new GeneratingTrainRectangles(h);
		}



		/// <summary>
		/// Sets the Bitmap image that should be used for training.
		/// </summary>
		/// <param name="b">Bitmap</param>
		/// <returns>True if Bitmap is not null else false</returns>
		public bool setImage(Bitmap b)
		{
			if (b==null) return false;

			bImg=null;
			bImg=b;
			h80.appendText("Set Training Image!\n");
			return true;
			
		}

	

		/// <summary>
		/// Trains the Bitmap image.
		/// Multiple square sizes up to 100 x 100.
		/// </summary>
		/// <returns>True if successful; false otherwise.</returns>
		public bool start()
		{
			try
			{
				//generate the original array
				segGet.setImage(bImg);
				aImgOriginal=null;
				aImgOriginal=segGet.getArray();
				if (canPrint) segGet.printArray(aImgOriginal,segGet.W,segGet.H);

				//generate the rectangles of sizes
				List<int> sizeList=gtR.getSize();


				//generate the deteailed rectangles from the size
				int size=0;
				dsKeyHaarFeature_Key.N=sizeList.Count;
				dsKeyHaarFeature_Key.Width=new int[sizeList.Count];
				dsKeyHaarFeature_Key.Height=new int[sizeList.Count];
				dsKeyHaarFeature_Key.values=new int[sizeList.Count][];

				for(size=0;size<sizeList.Count;size++)
				{	
					int i=sizeList.ElementAt(size);

					if (canPrint) h80.appendText(""+i+"\n");
					int[] thearray=segGet.getArray(i, THRESHOLD);
					if (canPrint) segGet.printArray(thearray,i,i);


					//compute features of rectangles
					bool b=sampleFeature.computeFeature(thearray,i,i);
					if (canPrint) sampleFeature.printFeature();
					dsKeyHaarFeature_Key.Width[size]=i;
					dsKeyHaarFeature_Key.Height[size]=i;
					dsKeyHaarFeature_Key.M=sampleFeature.getN();

					dsKeyHaarFeature_Key.values[size]=new int[sampleFeature.getN()];
					for(int n=0;n<sampleFeature.getN();n++)
					{
						dsKeyHaarFeature_Key.values[size][n]=sampleFeature.getFeature()[n];
					}



				}
			}
			catch(Exception ee)
			{
				h80.appendText(ee.ToString());
				return false;
			}

			h80.appendText("Training End!\n");
			return true;
		}



		/// <summary>
		/// Train the image using multiple scales.
		/// </summary>
		/// <param name="xImageBitmapPixels"></param>
		/// <param name="yImageBitmapPixels"></param>
		/// <returns>True if successful; false otherwise.</returns>
		public bool start(int xImageBitmapPixels,int yImageBitmapPixels)
		{
			try
			{
				//generate the original array
				segGet.setImage(bImg);
				aImgOriginal=null;
				aImgOriginal=segGet.getArray();
				if (canPrint) segGet.printArray(aImgOriginal,segGet.W,segGet.H);

				//generate the rectangles of sizes
				List<Rectangle> sizeList=gtR.getTrainingRectangle(xImageBitmapPixels, yImageBitmapPixels, bImg.Width, bImg.Height);
				

				//generate the deteailed rectangles from the size
				int size=0;
				dsKeyHaarFeature_Key.N=sizeList.Count;
				dsKeyHaarFeature_Key.Width=new int[sizeList.Count];
				dsKeyHaarFeature_Key.Height=new int[sizeList.Count];
				dsKeyHaarFeature_Key.values=new int[sizeList.Count][];

				for(size=0;size<sizeList.Count;size++)
				{
					
					int x=sizeList.ElementAt(size).Width;
					int y=sizeList.ElementAt(size).Height;

					if (canPrint) h80.appendText(""+x+"  "+y+"\n");
					int[] thearray=segGet.getArray(x,y,THRESHOLD);
					if (canPrint) segGet.printArray(thearray,x,y);

					//compute features of rectangles
					bool b=sampleFeature.computeFeature(thearray,x,y);
					if (canPrint) sampleFeature.printFeature();
					dsKeyHaarFeature_Key.Width[size]=x;
					dsKeyHaarFeature_Key.Height[size]=y;
					dsKeyHaarFeature_Key.M=sampleFeature.getN();

					dsKeyHaarFeature_Key.values[size]=new int[sampleFeature.getN()];
					for(int n=0;n<sampleFeature.getN();n++)
					{
						dsKeyHaarFeature_Key.values[size][n]=sampleFeature.getFeature()[n];
					}



				}
			}
			catch(Exception ee)
			{
				h80.appendText(ee.ToString());
				return false;
			}

			h80.appendText("Training End!\n");
			return true;
		}










	}
}
