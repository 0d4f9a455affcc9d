using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using Peldador.TransApplet80.Helper80;


namespace Peldador.TransApplet80.HarrFilter
{
	/// <summary>
	/// The engine for matching drivers license.
	/// Create an instance. 
	/// Use setTrain and setImage to set the training results and search image.  
	/// Use start() to start the finding process.
	/// 
	/// </summary>
	public class SegmentSearch1To1
	{

		private Helper80.Helper80 h80;
		private GetPixelArrayFromImage segGet;
		private Feature0.HaarFeatures sampleFeature;
		private bool canPrint=false;



		public DataStruction_Key_HarrFeature dsKeyHaarFeature_Key=new DataStruction_Key_HarrFeature();




		private int postProcessingNumber=20;
		private Bitmap bImg=null;
		private int[] aImgOriginal =null;
		

		private HaarMatchRectangles.HaarMatchRectangles gR=new HaarMatchRectangles.HaarMatchRectangles();
		MatchingEngineUS match=null;

		public List<Rectangle> resultRectangle=null;
		public List<int> resultScore=null;



		/// <summary>
		/// 
		/// </summary>
		/// <param name="h"></param>
		public SegmentSearch1To1(Helper80.Helper80 h)
		{
			h80=h;
			sampleFeature = new Feature0.HaarFeatures(h);
			segGet=new GetPixelArrayFromImage(h);
			match=new MatchingEngineUS(h);

		}





		/// <summary>
		/// Set training data
		/// </summary>
		/// <param name="dsKeyHaarFeature_Key1">Training results.</param>
		/// <returns></returns>
		public bool setTrain(DataStruction_Key_HarrFeature dsKeyHaarFeature_Key1)
		{
			//training result not specified
			if (dsKeyHaarFeature_Key1.N==-1)
			{
				h80.appendText("Please Training First!\n");
				return false;
			}

			this.dsKeyHaarFeature_Key=null;
			this.dsKeyHaarFeature_Key=dsKeyHaarFeature_Key1;
			h80.appendText("Input Training Results!\n");
			return true;
			
		}



		/// <summary>
		/// Sets the Bitmap image that you wish to find the 
		/// match(es) to the training data.
		/// </summary>
		/// <param name="b">Bitmap image you wish to find the match(es) to the
		/// training data.</param>
		/// <returns></returns>
		public bool setImage(Bitmap b)
		{
			if (b==null) return false;

			bImg=null;
			bImg=b;
			h80.appendText("Set Matching Image!\n");
			return true;
			
		}





		/// <summary>
		/// Checks to see if the bitmap and training set have been inputed.
		/// </summary>
		/// <returns>True if both are there.  False otherwise.</returns>
		private bool step_0_check()
		{
			if (canPrint) h80.appendText("------- 0. Check --------- \n");
			if (dsKeyHaarFeature_Key.N==-1) {h80.appendText("Training not specified; \n");return false;}
			if (bImg==null) {h80.appendText("Search image not specified; \n");return false;}
			
			return true;
		}

		private bool step_1_getpixels()
		{
			try
			{
				if (canPrint) h80.appendText("------- 1. Pixels --------- \n");

				//step1: generate the original array
				segGet.setImage(bImg);
				aImgOriginal=null;
				aImgOriginal=segGet.getArray();
				if (canPrint) segGet.printArray(aImgOriginal,segGet.W,segGet.H);
			
				
			}
			catch(Exception e1)
			{
				h80.appendText(e1.ToString());
				return false;
			}
			return true;
		}


		/// <summary>
		/// This is the matching engine for US driver licence.
		/// 
		/// There are three main steps:
		/// 1. get pixels. 
		/// 2. scale and generate matching rectangles. 
		/// 3. for each rectangles, compute features and determine the matching result. 
		/// </summary>
		/// <returns>True for success; false otherwise.</returns>
		public bool start()
		{

			
				int origianlWidth=0;
				int origianlHeight=0;
			try
			{



				//STEP0:--- check and prepare: 
				bool b=step_0_check();
				if (b==false) return b;

				//step1:  get pixels; 

				b=step_1_getpixels();
				if (b==false) return b;

				//step2: get the image rectangles bsed on sizes of Train rectangles.
				if (canPrint) h80.appendText("\n ------- 3. scaling rectangles --------- \n");
				origianlWidth=segGet.W;
				origianlHeight=segGet.H;
			

				//get the training rectangles;
				int NN=dsKeyHaarFeature_Key.N;
				int MM=dsKeyHaarFeature_Key.M;
				if (canPrint) h80.appendText(NN+" scales \n");


				int accumulativeMatchRectangles=0;
				int accumulativeRectangles=0;
				int accumulativeMatch=0;
				resultRectangle=null;
				resultScore=null;

				resultRectangle=new List<Rectangle>();
				resultScore=new List<int>();


				//loops over all sizes of rectangles in training result

				for(int k=0;k<NN;k++)
				{
					//step3: get the key rectangle and its features

					if (canPrint) h80.appendText("\n ------- 4. Get Key Rectangle Features --------- \n");
					int tmpW= dsKeyHaarFeature_Key.Width[k];
					int tmpH= dsKeyHaarFeature_Key.Height[k];
					if (canPrint) h80.appendText(""+tmpW+" "+tmpH+"\n");
					int[] keyFeatures=dsKeyHaarFeature_Key.values[k];
					if (canPrint)
					{
						for(int jj=0;jj<MM;jj++)
						{
							h80.appendText(keyFeatures[jj]+"  ");
						}
						h80.appendText("\n");
					}


					//step4: get the list of image rectangle that contains all rectangles
					//that will be used for comparison
					if (canPrint) h80.appendText("\n ------- 5. Get search Image Rectangle  --------- \n");
					List<Rectangle> thelist=gR.getList(origianlWidth,origianlHeight,tmpW,tmpH,2);
					if (canPrint) h80.appendText("Rectangle generated: "+thelist.Count+"\n");
					for(int i=0;i<thelist.Count;i++)
					{
						if (canPrint) h80.appendText(""+i+". "+thelist[i].ToString()+"\n");
						int[] theArray=segGet.getArray(thelist[i].X,thelist[i].Y,thelist[i].Width,thelist[i].Height);
						if (canPrint && k==NN-1)
						{
							h80.appendText(""+i+". "+thelist[i].ToString()+"\n");
							segGet.printArray(theArray,thelist[i].Width,thelist[i].Height);
							segGet.printArray(aImgOriginal,segGet.W,segGet.H);						
						}

						//compute feature of this particular image rectangle
						b=sampleFeature.computeFeature(theArray,tmpW,tmpH);
						if (canPrint) sampleFeature.printFeature();


					
						//step 5:compare the features of the key rectangle and the show match rectangle.
						int matchscore=match.start(keyFeatures,sampleFeature.getFeature());
						if (matchscore>0)
						{
							h80.appendText(""+i+". "+thelist[i].ToString()+"\n");
							if (canPrint) sampleFeature.printFeature();
							h80.appendText(""+matchscore+"\n");
							
							resultRectangle.Add(thelist[i]);
							resultScore.Add(matchscore);
							accumulativeMatch++;
						}




					}

					accumulativeRectangles+=thelist.Count;
					if (canPrint)
					{
						h80.appendText(""+thelist.Count+" rectangles\n");
						h80.appendText(""+accumulativeRectangles+" accumulative rectangles\n");
						h80.appendText(""+accumulativeMatch +" match rectangles\n");
					}


				}

				//start tyding after the loop
				


				if (resultRectangle.Count>postProcessingNumber) postProcessing();
				if (resultRectangle.Count>postProcessingNumber) postProcessing();
			}
			catch(Exception e1)
			{
				h80.appendText(e1.ToString());
				return false;
			}

			h80.appendText("Match End!\n");
			return true;
		}


		/// <summary>
		/// Post processing
		/// </summary>
		/// <returns></returns>
		private bool postProcessing()
		{

			if (resultRectangle.Count<=postProcessingNumber) return true;

			//handling scores
			int maxScore=resultScore[0];
			int minScore=resultScore[0];
			for(int i=0;i<resultRectangle.Count;i++)
			{
				maxScore=Math.Max(maxScore,resultScore[i]);
				minScore=Math.Min(minScore,resultScore[i]);
			}
			if (maxScore==minScore) return true;
			
			int theScore=(maxScore+minScore)/2;
			if (theScore==minScore) theScore=maxScore;
			if (theScore<84) return true;

				
			List<Rectangle> newTmp=new List<Rectangle>();
			List<int> newTmpResult=new List<int>();
			for(int i=0;i<resultRectangle.Count;i++)
			{
				if (resultScore[i]>=theScore)
				{
					newTmp.Add(resultRectangle[i]);
					newTmpResult.Add(resultScore[i]);
				}
			}

			resultRectangle=newTmp;
			resultScore=newTmpResult;
			return true;
		}




		/// <summary>
		/// Converts the result into string representation. 
		/// </summary>
		/// <returns></returns>
		public string toString()
		{
			if (resultRectangle.Count==0) return "No Match!\n";
			StringBuilder sb=new StringBuilder();
			for(int i=0;i<resultRectangle.Count;i++)
			{
				sb.Append(i+". "+resultRectangle[i].ToString()+"\t"+resultScore[i]+"\n");
			}
			return sb.ToString();
		}


		/// <summary>
		/// Gets the resultRectangle
		/// </summary>
		/// <returns>resultRectangle</returns>
		public List<Rectangle> getResultRectangle()
		{
			return resultRectangle;
		}


		/// <summary>
		/// Gets the resultScore
		/// </summary>
		/// <returns>resultScore</returns>
		public List<int> getresultScore()
		{
			return resultScore;
		}
	}
}
