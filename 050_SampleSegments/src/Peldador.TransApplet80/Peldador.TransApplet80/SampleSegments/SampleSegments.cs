/*
 * Finds regions matching a sample bitmap across a list of image files and collects them in the
 * shared results_1N object held by script. getSampleSegment stores the file list and then runs two
 * passes, each with its own edge, threshold and clean-up filter settings. Each pass trains the
 * neural-net filter on the sample and then matches every file with getAOI11. Each match is
 * appended to results_1N, and extra matches that overlap a stored row by more than percentCut are
 * skipped. The results are then sorted and printed, and the caller's filter settings are put back.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.EntryPoint80;
using Peldador.TransApplet80.Results_1N80;
using Results_1N = Peldador.TransApplet80.Results_1N80.Results_1N;
using Peldador.TransApplet80.SmallSegment80;

namespace Peldador.TransApplet80.SampleSegments
{
	internal class SampleSegmentsLayerData
	{
		internal SampleSegments parent;
		/// <summary>
		/// A candidate is rejected only when its percentage from ov.getPercentage is strictly above
		/// this value, so 96 itself is still accepted.
		/// </summary>
		internal int percentCut = 96;
		internal bool canPrint;
		internal Peldador.TransApplet80.SmallSegment80.Overlap ov = new Overlap();
		/// <summary>
		/// Set by getSampleSegment before any pass runs; both passes loop over these paths.
		/// </summary>
		internal string[] inputImageList;
		internal Results_1N rTemp0;
		/// <summary>
		/// Holds the getAOI11 result for the current image; postProcessingROI_1N_1 reads it right
		/// after it is assigned.
		/// </summary>
		internal Results_1N rTemp;
		
		public SampleSegmentsLayerData(SampleSegments d)
		{
			parent = d;		
		}
		#region 21Html utilities
		
		
		#region Output setPicture/setText
		internal void appendText(string s)
		{
			parent.h80.appendText(s);
		}
		internal void setText(string s)
		{
			parent.h80.setText(s);
		}
		delegate void setPictureDelegate(Bitmap bTmp);
		/// <summary>
		/// When called from a thread other than the one owning pictureBox4, this re-enters itself
		/// through Invoke so the image is set on that thread.
		/// </summary>
		internal void setPicture(Bitmap bTmp)
		{
			if (parent.pictureBox4.InvokeRequired ) 
			{
				setPictureDelegate d = new setPictureDelegate(setPicture);
				parent.pictureBox4.Invoke(d, new Object[]{bTmp});
			}
			else 	
			{
				parent.pictureBox4.Image = bTmp;
				parent.pictureBox4.Refresh();
			}
		}
		#endregion Output setPicture/setText
		#endregion 21Html utilities	
	}
	
	internal class SampleSegmentsLayerLow : SampleSegmentsLayerData
	{		
		public SampleSegmentsLayerLow(SampleSegments d) : base(d) {}
		
	}
	internal class SampleSegmentsLayer : SampleSegmentsLayerLow
	{
		public SampleSegmentsLayer(SampleSegments d) : base(d) {}
		#region 22Scripts
		#region 0 Main for Testing
		/// <summary>
		/// Returns null if either pass fails; otherwise it returns the results object stored on
		/// script, which the next run replaces with a new one.
		/// </summary>
		internal Results_1N getSampleSegment(string[] sInput,Bitmap bTrain)
		{
			inputImageList = sInput;
			bool bTemp;
			bTemp = Twolayer_1_to_NROI_start(bTrain);
			if(!bTemp) return null;
			return parent.script.results_1N;
		}
		/// <summary>
		/// The three filter settings are saved before the passes and restored afterward on both
		/// success and failure, so the caller's settings are unchanged.
		/// </summary>
		internal bool Twolayer_1_to_NROI_start(Bitmap bTrain)
		{
			int inEdge = parent.script.imageProcessingFilter.getEdgeFilter();
			int inThreshold = parent.script.imageProcessingFilter.getThresholdFilter();
			int inCleanUp = parent.script.imageProcessingFilter.getCleanUpFilter();
			bool bTemp = twolayers_1_to_N_ROI_Step1(bTrain);
			parent.script.imageProcessingFilter.setEdgeFilter(inEdge);
			parent.script.imageProcessingFilter.setThresholdFilter(inThreshold);
			parent.script.imageProcessingFilter.setCleanUpFilter(inCleanUp);
			if(!bTemp)
			{
				appendText("Layer 1 fails\n");
				return false;
			}
			return bTemp;
		}
		/// <summary>
		/// Both passes append to the same freshly created results_1N, so matches from the second
		/// pass are checked against rows from the first. Zero matches still returns true.
		/// </summary>
		internal bool twolayers_1_to_N_ROI_Step1(Bitmap bTrain)
		{
			try
			{
				parent.script.results_1N = null;
				parent.script.results_1N = new Results_1N();
				rTemp = new Results_1N();
				bool bTemp = Tagging_1_to_N_ROI_Step20(bTrain);
				if(!bTemp) return false;
				bTemp = Tagging_1_to_N_ROI_Step21(bTrain);
				if (!bTemp) return false;
				parent.script.results_1N = parent.script.results_1N.sort();
				if(parent.script.results_1N.getNumberOfMatches() > 0)
					postProcessingROI_1N_2Layers();
				else appendText("1:N Layer One: No Match!\n");
				return bTemp;
			}
			catch(Exception e)
			{
				appendText(e.ToString());
				return false;
			}
		}		
		/// <summary>
		/// Identical to twolayers_1_to_N_ROI_Step1 except for the post-processing call made when
		/// matches exist.
		/// </summary>
		internal bool Tagging_1_to_N_ROI_Step1(Bitmap bTrain)
		{
			try
			{
				parent.script.results_1N = null;
				parent.script.results_1N = new Results_1N();
				rTemp = new Results_1N();
				bool bTemp = Tagging_1_to_N_ROI_Step20(bTrain);
				if(!bTemp) return false;
				bTemp = Tagging_1_to_N_ROI_Step21(bTrain);
				if (!bTemp) return false;
				parent.script.results_1N = parent.script.results_1N.sort();
				if(parent.script.results_1N.getNumberOfMatches() > 0)
					postProcessingROI_1N_2();
				else appendText("1:N Layer One: No Match!\n");
				return bTemp;
			}
			catch(Exception e)
			{
				appendText(e.ToString());
				return false;
			}
		}
		/// <summary>
		/// First pass: the filters are set to 2/1/22 before training. The result of
		/// postProcessingROI_1N_1 is ignored, so a file with no match does not stop the loop, but
		/// an exception from any file ends the pass with false.
		/// </summary>
		internal bool Tagging_1_to_N_ROI_Step20(Bitmap bTrain)
		{
			
			int edgeFilter0 = 2;
			int thresholdFilter0 = 1;
			int CleanUpFilter0 = 22;

			parent.script.imageProcessingFilter.setEdgeFilter(edgeFilter0);
			parent.script.imageProcessingFilter.setThresholdFilter(thresholdFilter0);
			parent.script.imageProcessingFilter.setCleanUpFilter(CleanUpFilter0);
			try
			{
				appendText("First Set of Image processing Filters! \n");
				if (!parent.script.neuralNetFilter.train(bTrain)) return false;
				
				Thread.Sleep(50);
				for(int i = 0; i < inputImageList.Length; i++)
				{
					string sSourceTemp = inputImageList[i];
					appendText("" + i + ". " + sSourceTemp + "\n");
					setPicture((Bitmap)Image.FromFile(sSourceTemp));
					rTemp = null;
					// getAOI11 receives a new Bitmap loaded again from the path, separate from the
					// image shown in the picture box.
					rTemp = parent.script.neuralNetFilter.getAOI11(new Bitmap(sSourceTemp));
					postProcessingROI_1N_1(sSourceTemp);
				}
				Thread.Sleep(10);
			}
			catch(Exception e)
			{
				appendText("1:1 Matching fails:\n"+e.ToString()+"\n");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Second pass, with filters 0/5/22 set before the filter is trained again on the same
		/// sample. The rest matches the first pass.
		/// </summary>
		internal bool Tagging_1_to_N_ROI_Step21(Bitmap bTrain)
		{
			
			int edgeFilter0 = 0;
			int thresholdFilter0 = 5;
			int CleanUpFilter0 = 22;

			parent.script.imageProcessingFilter.setEdgeFilter(edgeFilter0);
			parent.script.imageProcessingFilter.setThresholdFilter(thresholdFilter0);
			parent.script.imageProcessingFilter.setCleanUpFilter(CleanUpFilter0);
			try
			{
				appendText("First Set of Image processing Filters! \n");
				if (!parent.script.neuralNetFilter.train(bTrain)) return false;
				
				Thread.Sleep(50);
				for(int i = 0; i < inputImageList.Length; i++)
				{
					string sSourceTemp = inputImageList[i];
					appendText("" + i + ". " + sSourceTemp + "\n");
					parent.pictureBox4.Image = Image.FromFile(sSourceTemp);
					rTemp = null;
					rTemp = parent.script.neuralNetFilter.getAOI11(new Bitmap(sSourceTemp));
					postProcessingROI_1N_1(sSourceTemp);
				}
				Thread.Sleep(10);
			}
			catch(Exception e)
			{
				appendText("1:1 Matching fails:\n"+e.ToString()+"\n");
				return false;
			}
			return true;
		}		
		#endregion 0 Main for Testing
		#region 2 postProcessingROI 
		/// <summary>
		/// Index 0 of rTemp is always stored. Later indices are stored only if they do not overlap
		/// an existing row by more than percentCut. It returns false without adding anything when
		/// rTemp is null or its status is false.
		/// </summary>
		protected bool postProcessingROI_1N_1(string sSource)
		{
			if(rTemp == null)
			{
				appendText("NeuralNet 1:1 Matching fails (GUI)!\n");
				return false;
			}
			if (!rTemp.getStatus())
			{
				appendText("No Match!\n");
				return false;
			}
			// Each row stores the ID from h80.getIDFromFileName on the file name, plus the name
			// and the directory split from the path.
			string s0 = parent.h80.getFileName(sSource);
			parent.script.results_1N.addImageID(parent.h80.getIDFromFileName(s0));
			parent.script.results_1N.addImageName(s0);
			parent.script.results_1N.addImagePath(parent.h80.getDirectory(sSource));
			parent.script.results_1N.addScore(rTemp.getScore(0));
			parent.script.results_1N.addX(rTemp.getX(0));
			parent.script.results_1N.addY(rTemp.getY(0));
			parent.script.results_1N.addW(rTemp.getW(0));
			parent.script.results_1N.addH(rTemp.getH(0));
			// Every stored row receives the same fields in the same order, with rotation "0" and
			// the fixed labels Key0 to Key9.
			parent.script.results_1N.addR("0");
			parent.script.results_1N.addKey0("Key0");
			parent.script.results_1N.addKey1("Key1");
			parent.script.results_1N.addKey2("Key2");
			parent.script.results_1N.addKey3("Key3");
			parent.script.results_1N.addKey4("Key4");
			parent.script.results_1N.addKey5("Key5");
			parent.script.results_1N.addKey6("Key6");
			parent.script.results_1N.addKey7("Key7");
			parent.script.results_1N.addKey8("Key8");
			parent.script.results_1N.addKey9("Key9");
			// The check i < 20 limits each image to indices 1 through 19, so at most 20 rows are
			// added per image per pass.
			for(int i = 1; i < rTemp.getNumberOfMatches() && i < 20; i++)
			{
				bool b = true;
				// The comparison covers every row already stored, including rows from earlier
				// images and from the first pass. The loop does not stop at the first rejection.
				// For example, if the stored rows give 40, 97 and 10, the 97 makes b false and the
				// candidate is skipped.
				for(int j = 0; j < parent.script.results_1N.getNumberOfMatches(); j++)
				{
					int k = ov.getPercentage(
						rTemp.getX(i), rTemp.getY(i), rTemp.getW(i), rTemp.getH(i),
						parent.script.results_1N.getX(j),parent.script.results_1N.getY(j),
						parent.script.results_1N.getW(j),parent.script.results_1N.getH(j));
					if (k > percentCut) b = false;
				}
				if(b)
				{
					parent.script.results_1N.addImageID(parent.h80.getIDFromFileName(s0));
					parent.script.results_1N.addImageName(s0);
					parent.script.results_1N.addImagePath(parent.h80.getDirectory(sSource));
					parent.script.results_1N.addScore(rTemp.getScore(i));
					parent.script.results_1N.addX(rTemp.getX(i));
					parent.script.results_1N.addY(rTemp.getY(i));
					parent.script.results_1N.addW(rTemp.getW(i));
					parent.script.results_1N.addH(rTemp.getH(i));
					parent.script.results_1N.addR("0");
					parent.script.results_1N.addKey0("Key0");
					parent.script.results_1N.addKey1("Key1");
					parent.script.results_1N.addKey2("Key2");
					parent.script.results_1N.addKey3("Key3");
					parent.script.results_1N.addKey4("Key4");
					parent.script.results_1N.addKey5("Key5");
					parent.script.results_1N.addKey6("Key6");
					parent.script.results_1N.addKey7("Key7");
					parent.script.results_1N.addKey8("Key8");
					parent.script.results_1N.addKey9("Key9");
				}
			}
			return true;
		}
		protected bool postProcessingROI_1N_2()
		{
			return false;
		}
		/// <summary>
		/// Prints the sorted results with toStringNN, then the row count.
		/// </summary>
		protected bool postProcessingROI_1N_2Layers()
		{
			appendText(parent.script.results_1N.toStringNN() + "\n");			
			appendText("" + parent.script.results_1N.getNumberOfMatches() + " matches!\n");	
			return true;
		}
		#endregion 2 postProcessingROI 	
		#endregion 22Scripts
	}
	/// <summary>
	/// Public entry point: it holds the script, a Helper80 that writes to the given RichTextBox,
	/// and the picture box. The layer objects reach these through their parent field.
	/// </summary>
	public class SampleSegments : I_SampleSegments
	{
		#region SampleSegments
		public Peldador.TransApplet80.EntryPoint80.EntryPoint80 script;
		internal SampleSegmentsLayer abmSeg;
		internal Peldador.TransApplet80.Helper80.Helper80 h80;
		internal PictureBox pictureBox4;
		#endregion SampleSegments
		
		public SampleSegments(RichTextBox dis, PictureBox pictureBox4a, Peldador.TransApplet80.EntryPoint80.EntryPoint80 scripta)
		{
			script = scripta;
			h80 = new Peldador.TransApplet80.Helper80.Helper80(dis);
			pictureBox4 = pictureBox4a;
			// Created last because the layer reads script, h80 and pictureBox4 through parent.
			abmSeg = new SampleSegmentsLayer(this);
		}
		public Results_1N getSampleSegment(string[] sInput,Bitmap sample) 
		{
			return abmSeg.getSampleSegment(sInput,sample);
		}
	}	
	public interface I_SampleSegments 
	{
		#region SampleSegments
		Results_1N getSampleSegment(string[] sInput,Bitmap sample) ;
		#endregion SampleSegments
	}
}
