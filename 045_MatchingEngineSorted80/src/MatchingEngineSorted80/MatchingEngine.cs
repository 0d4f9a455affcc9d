/*
 * Exposes a sorted matching engine through I_MatchingEngine by forwarding almost every call to one
 * MatchingEngineSortedLayer, which is created with this engine as its owner and holds the filter
 * settings, library, signature and signature type. The 1:N searches wrap the layer's result: they
 * return an empty Results_1N when the search fails, and otherwise sort the layer's output, with
 * keys or without, depending on the signature type. Messages go to the RichTextBox given to the
 * constructor, through a MessageWindow. The training objects are kept only after a null check.
 */
using System;
using System.Windows.Forms;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.SignatureGenerator80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.MatchingEngine80;
using Peldador.TransApplet80.MatchingEngineTraining80;
using Peldador.TransApplet80.MatchingEngineTrainingBF80;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.MatchingEngineSorted80 
{
	public class MatchingEngine : I_MatchingEngine
	{
	  internal RichTextBox display;
	  internal Helper80.MessageWindow msg;
	  internal MatchingEngineSortedLayer meLayer;
	  /// <summary>
	  /// Set only by setNFTraining and never cleared, since a null argument is rejected.
	  /// </summary>
	  internal MatchingEngineTraining80.MatchingEngineTraining80 a;
		
	  internal MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 bf63;
	  internal bool canPrint = false;
	  
	  public MatchingEngine(RichTextBox display1)
	  {
		display = display1;
		msg = new MessageWindow(display);
		// msg is built before the layer, so the message window already exists when the layer is
		// created with a reference to this engine.
		meLayer = new MatchingEngineSortedLayer(this);
	  }
	  
		//////////////////////////////////////////
		//  Sensitivity on Biologic Filter
		//////////////////////////////////////////
		public string[] getNeuralFilterNames()
		{
		  return meLayer.NeuralFilterNames;
		}
		public int getLowCut()
		{
			return meLayer.getLowCut();
		}
		public void setLowCut(int x)
		{
			meLayer.setLowCut(x);
		}

		public int getHighCut()
		{
			// Forwards to the layer's getLHighCut, the counterpart of setHighCut.
			return meLayer.getLHighCut();
		}
		public void setHighCut(int x)
		{
			meLayer.setHighCut(x);
		}
		public void setNeuralOutputType(int x)
		{
			meLayer.setNeuralOutputType(x);
		}
		public int getNeuralOutputType()
		{
			return meLayer.getNeuralOutputType();
		}
		public void setThreshold(int x)
		{
			meLayer.setThreshold(x);
		}
		public int getThreshold()
		{
			return meLayer.getThreshold();
		}

		public void setSensitivity(int x)
		{
			meLayer.setSensitivity(x);
		}
		public int getSensitivity()
		{
			return meLayer.getSensitivity();
		}
		public void setBlurring(int x)
		{
			meLayer.setBlurring(x);
		}
		public int getBlurring()
		{
			return meLayer.getBlurring();
		}
		
		public void setUseRelativeScore(int x)
		{
			meLayer.setUseRelativeScore(x);
		}
		public int getUseRelativeScore()
		{
			return meLayer.getUseRelativeScore();
		}
		
		//////////////////////////////////////////
		//  Library Must Be Set First by using setLibrary()
		//////////////////////////////////////////
		public bool setLibrarySorted(ImageLibrary80.ImageLibrary lib)
		{
			return meLayer.setLibrarySorted(lib);
		}
		  
		public bool setSignature(ImageSignature80.ImageSignature80 sig)
		{
			return meLayer.setSignature(sig);
		}
		
		public bool setNFTraining(MatchingEngineTraining80.MatchingEngineTraining80 a1)
		{
			// A null argument returns false and leaves any training object set earlier in place.
			if (a1 == null)
				return false;
			a = a1;
			return true;
		}

		public bool setBFTraining(MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 bf63_1)
		{
			// Same rule as setNFTraining: null is refused and the previous value is kept.
			if (bf63_1 == null)
				return false;
			bf63 = bf63_1;
			return true;
		}


		//////////////////////////////////////////
		//  1 to 1 Test
		//////////////////////////////////////////
		public Results_1N findMatch11(ImageSignature80.ImageSignature80 sig1, ImageSignature80.ImageSignature80 sig2)
		{
		  return meLayer.findMatch11(sig1, sig2);
		}
		
		
		//////////////////////////////////////////
		//  1 to N Test
		//////////////////////////////////////////
		public Results_1N findMatch()
		{
		  // Callers get a Results_1N object even when the layer's search fails, so the empty
		  // result is built before the search runs.
		  Results_1N out223 = new Results_1N(display);
		  bool ret64 = meLayer.findMatch();
		  if (!ret64)
			return out223;
		  out223 = meLayer.getOutput();
          Results_1N temp;
          // A signature type of 1 sorts with keys and any other value uses the plain sort, so this
          // choice follows the most recent setSignatureType call.
          if (this.getSignatureType() == 1)
             temp = out223.sortWithKeys();
          else
              temp = out223.sort();
          return temp;
		}
		
		public Results_1N findMatch(ImageSignature80.ImageSignature80 sig)
		{
			// 100 is passed as the percent; findMatch5Percent, findMatch10Percent and
			// findMatch1Percent pass 5, 10 and 1 to the same overload.
			return findMatch(sig, 100);
		}
		public Results_1N findMatch(ImageSignature80.ImageSignature80 sig, int percent)
		{
		  Results_1N out223 = new Results_1N(display);
		  // A signature whose status is zero or negative is never handed to the layer; the empty
		  // result is returned at once.
		  if (sig.getStatus() <= 0)
			return out223;
		  bool ret64 = meLayer.findMatch(sig, percent);
		  if (!ret64)
			return out223;
		  out223 = meLayer.getOutput();
		  out223 = meLayer.getOutput();
          Results_1N temp;
          if (this.getSignatureType() == 1)
              temp = out223.sortWithKeys();
          else
              temp = out223.sort();
          return temp;
        }

		public bool findMatchNM(string a1, string a2, string b1)
		{
			return meLayer.findMatchNM(a1, a2, b1);
		}
		public bool findMatchNM(string a1, ImageLibrary80.ImageLibrary l, string b1)
		{
			return meLayer.findMatchNM(a1, l, b1);
		}
		
		public Results_1N findMatch5Percent(ImageSignature80.ImageSignature80 sig)
		{
			return findMatch(sig, 5);
		}
		public Results_1N findMatch10Percent(ImageSignature80.ImageSignature80 sig)
		{
			return findMatch(sig, 10);
		}
		public Results_1N findMatch1Percent(ImageSignature80.ImageSignature80 sig)
		{
			return findMatch(sig, 1);
		}		
		//////////////////////////////////////////
		//  Test Only
		//////////////////////////////////////////
		public BinarySearchtable test1()
		{
		  // Returns the layer's own table object, so changing it also changes the table the layer
		  // searches.
		  return meLayer.bSearchtable;
		}
		
		
		///////////////////
		// Message, Display Routines
		///////////////////////
		public bool IsWindowsVersion
		{
         // The flag is stored only in the message window; this property keeps no copy of its own.
         set
         { 
			msg.IsWindowsVersion = value;
         }
         get
         { 
			return msg.IsWindowsVersion;
         }
		
		}
	  /// <summary>
	  /// Internal, so code in the same assembly can write to the display through the shared message
	  /// window.
	  /// </summary>
	  internal void appendText(String s)
	  {
		msg.appendText(s);
	  }
	  internal void setText(String s)
	  {
		msg.setText(s);
	  }

      // signature type determines whether to create sorted signature or sortedwithkey signature
      // signature type determines whether to output 1N or 1N with keys
      public int getSignatureType()
      {
          return meLayer.getSignatureType();
      }
      public void setSignatureType(int x)
      {
          meLayer.setSignatureType(x);
      }
	}	  
}
