using System.Drawing;
using System.Collections.Generic;
using System.Linq;

using Peldador.TransApplet80.Helper80;


namespace Peldador.TransApplet80.HarrFilter
{
	/// <summary>
	/// Generate a list of rectangles to be used for the training. 
	/// Set: xImageBitmapPixels and	yImageBitmapPixels to be the size of your
	/// image in pixels. 
	/// The match will ignore areas that are too small based on the training result.
	/// </summary>
	public class GeneratingTrainRectangles
	{
		
		
		
		
		//the image (to be searched) is stored in bitmap.  A size in bitmap.pixels is converted
		//into InternalrepresentationX (number of x internal unit)

		//the intent is to normalize the image into size of InternalrepresentationX x InternalrepresentationX 
		//(internal unit)
		
		/// <summary>
		/// the size of internal representation. 
		/// </summary>
		private int InternalrepresentationX=100;

		
		/// <summary>
		/// the size of internal representation: same as InternalrepresentationX.
		/// </summary>
		private int InternalrepresentationY=100;




		private Helper80.Helper80 h80;
		private bool canPrint=false;

		/// <summary>
		/// Training rectangles.
		/// </summary>
		private List<int> theSize; 

		/// <summary>
		/// Target sizes of the rectangles.
		/// </summary>
		private List<Rectangle> theTrainingRectangle;




		public GeneratingTrainRectangles()
		{
		}


		public GeneratingTrainRectangles(Helper80.Helper80 h)
		{
			h80=h;
		}

		/// <summary>
		/// Multiple square sizes up to 100 x 100.
		/// </summary>
		/// <returns>List of 
		/// Rectangle integer values.</returns>
		public List<int> getSize()
		{
			theSize=null;
			theSize=new List<int>();
			theSize.Add(20);
			theSize.Add(22);
			theSize.Add(25);
			theSize.Add(27);
			theSize.Add(30);
			theSize.Add(32);
			theSize.Add(35);
			theSize.Add(37);
			theSize.Add(40);
			theSize.Add(45);
			theSize.Add(50);
			theSize.Add(55);
			theSize.Add(60);
			theSize.Add(65);
			theSize.Add(70);
			theSize.Add(75);
			theSize.Add(80);
			theSize.Add(90);
			theSize.Add(100);


			return theSize;
		}


		/// <summary>
		/// Older version of getSize() 
		/// </summary>
		/// <returns>List of 
		/// Rectangle integer values.</returns>
		public List<int> getSize_old1()
		{
			theSize=null;
			theSize=new List<int>();
			theSize.Add(20);
			theSize.Add(24);
			theSize.Add(28);
			theSize.Add(32);
			theSize.Add(36);

			theSize.Add(40);
			theSize.Add(45);

			theSize.Add(50);
			theSize.Add(55);

			theSize.Add(60);
			theSize.Add(65);

			theSize.Add(70);

			theSize.Add(80);
			theSize.Add(90);
			theSize.Add(100);
			return theSize;
		}


		/// <summary>
		/// Oldest version of getSize() 
		/// </summary>
		/// <returns>List of 
		/// Rectangle integer values.</returns>
		public List<int> getSize_old2()
		{
			theSize=null;
			theSize=new List<int>();
			theSize.Add(20);
			theSize.Add(25);
			theSize.Add(30);
			theSize.Add(35);
			theSize.Add(40);
			theSize.Add(50);
			theSize.Add(60);

			theSize.Add(70);

			theSize.Add(80);
			theSize.Add(90);
			theSize.Add(100);
			return theSize;
		}





		/// <summary>
		/// Training rectangles. Target sizes of the rectangles.
		/// </summary>
		/// <param name="xImageBitmapPixels">The pixels in x dimension </param>
		/// <param name="yImageBitmapPixels"></param>
		/// <param name="xSampleBitmapPixels"></param>
		/// <param name="ySampleBitmapPixels"></param>
		/// <returns></returns>
		public List<Rectangle> getTrainingRectangle(int xImageBitmapPixels,int yImageBitmapPixels,int xSampleBitmapPixels,int ySampleBitmapPixels)
		{
			
			theTrainingRectangle=null;
			theTrainingRectangle=new List<Rectangle>();
			
			
			float xySampleRatio=(float)xSampleBitmapPixels/ySampleBitmapPixels;
			float xyImageRatio=(float)xImageBitmapPixels/yImageBitmapPixels;


			//normalizing the image... converting the image into
			//a image of size=InternalrepresentationX x InternalrepresentationY
			//Example: 
			//target image at 240 dpi is 1200 w x 1600 h, 
			//InternalrepresentationX can be 100 x 100, 
			//ratio=1200/100=12... 
			float pixelToUnitsX= (float)xImageBitmapPixels / (float) InternalrepresentationX;
			float pixelToUnitsY= (float)yImageBitmapPixels / (float) InternalrepresentationY;


			float xSampleUnits = xSampleBitmapPixels /pixelToUnitsX;
			float ySampleUnits= ySampleBitmapPixels /pixelToUnitsY;

			if (canPrint)
			{
				h80.appendLine("Input: "+xImageBitmapPixels+" "+yImageBitmapPixels+" "+xSampleBitmapPixels+" "+ySampleBitmapPixels);
				h80.appendLine("Scale factors:  "+xySampleRatio+" "+xyImageRatio);
				h80.appendLine("pixels:  "+xSampleUnits+" "+ySampleUnits);
			}
			

			List<int> theSize=getSize();


	 

			int x=0;
			int y=0;


			if (xSampleUnits>=ySampleUnits)
			{
				float xyRatio=xSampleUnits/ySampleUnits;
				bool b=true;
				for(int i=0;i<theSize.Count && b==true;i++)
				{
					x=theSize.ElementAt(i);
					y=(int)(x*xyRatio);
					if (y<=100) theTrainingRectangle.Add(new Rectangle(0,0,y,x)); else b=false;
				}
			}
			else
			{
				float xyRatio=ySampleUnits/xSampleUnits;
				bool b=true;
				for(int i=0;i<theSize.Count&& b==true;i++)
				{
					y=theSize.ElementAt(i);
					x=(int)(y*xyRatio);
					if (x<=100) theTrainingRectangle.Add(new Rectangle(0,0,y,x)); else b=false;
				}
			}


			if (theTrainingRectangle.Count>0) return theTrainingRectangle;
			

			return getTrainingRectangle_ReduceSizeByHalf(xSampleUnits,ySampleUnits);
		}



		/// <summary>
		///  Training rectangles with the sizes reduced by half.
		/// </summary>
		/// <param name="xUnit"></param>
		/// <param name="yUnit"></param>
		/// <returns></returns>
		public List<Rectangle> getTrainingRectangle_ReduceSizeByHalf(float xUnit,float yUnit)
		{
			List<int> theSize=getSize();

			int dx=0;
			int dy=0;
			
			if (xUnit>=yUnit)
			{
				float xyRatio=(float)xUnit/yUnit;
				bool b=true;
				for(int i=0;i<theSize.Count && b==true;i++)
				{
					dx=theSize.ElementAt(i)/2;
					dy=(int)(dx*xyRatio);
					if (dy<=100) theTrainingRectangle.Add(new Rectangle(0,0,dy,dx)); else b=false;
				}
			}
			else
			{
				float xyRatio=(float)yUnit/xUnit;
				bool b=true;
				for(int i=0;i<theSize.Count&& b==true;i++)
				{
					dy=theSize.ElementAt(i)/2;
					dx=(int)(dy*xyRatio);
					if (dx<=100) theTrainingRectangle.Add(new Rectangle(0,0,dy,dx)); else b=false;
				}
			}
			return theTrainingRectangle;



		}






	}
}
