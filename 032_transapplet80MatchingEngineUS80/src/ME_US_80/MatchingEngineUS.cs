/*
 * Wraps a matching layer behind a simple engine API. Every setting accessor and matching call is
 * passed to the MatchingEngineUSLayer that the constructor creates, and text output goes through a
 * MessageWindow built on the same RichTextBox. The 1:N find methods start from an empty Results_1N
 * tied to the display and return it unchanged on failure; otherwise they take the layer's output
 * and sort it, with the sort chosen by signature type.
 */
using System;
using System.Windows.Forms;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.Helper80;



namespace Peldador.TransApplet80.MatchingEngineUS80
{
	using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

	/// <summary>
	/// Contract implemented by MatchingEngineUS80; the unsupervised-scale and signature-type
	/// accessors exist only on the class.
	/// </summary>
	public interface I_MatchingEngineUS
	{
		int getLowCut();
		void setLowCut(int x);
		int getLHighCut();
		void setHighCut(int x);		
		void setThreshold(int x);
		int getThreshold();
		void setSensitivity(int x);
		int getSensitivity();
		void setBlurring(int x);
		int getBlurring();
		void setUseRelativeScore(int x);
		int getUseRelativeScore();

		bool setLibrary(ImageLibrary lib);
		bool setSignature(ImageSignature80 sig);
		Results_1N findMatch11_US(ImageSignature80 sig1, ImageSignature80 sig2);
		Results_1N findMatch_US();
		Results_1N findMatch_US(ImageSignature80 sig);
        bool findMatchNM(string a1, string a2, string b1);
	}	

	public class MatchingEngineUS80: I_MatchingEngineUS
	{
		internal RichTextBox display;
		internal MessageWindow msg;
		internal MatchingEngineUSLayer meLayer;
		internal bool canPrint = false;

		/// <summary>
		/// The layer is created last and receives this instance, so display and msg are already
		/// assigned when it is constructed.
		/// </summary>
		public MatchingEngineUS80(RichTextBox display1)
		{
			this.display = display1;
			msg = new MessageWindow(display1);
			meLayer = new MatchingEngineUSLayer(this);
		}		

		public int getLowCut()
		{
			return this.meLayer.getLowCut();
		}

		public void setLowCut(int x)
		{
			this.meLayer.setLowCut(x);
		}

		public int getLHighCut()
		{
			return this.meLayer.getLHighCut();
		}

		public void setHighCut(int x)
		{
			this.meLayer.setHighCut(x);
		}
		#region getters and setters		
		/// <summary>
		/// Writes straight to the layer's meo object instead of going through a layer method.
		/// </summary>
		public void setUnserpervisedScale(int x)
		{
			this.meLayer.meo.UnserpervisedScale = x;
		}

		public int getUnserpervisedScale()
		{
			return this.meLayer.meo.UnserpervisedScale;
		}

		public void setThreshold(int x)
		{
			this.meLayer.setThreshold(x);
		}

		public int getThreshold()
		{
			return this.meLayer.getThreshold();
		}

		public void setSensitivity(int x)
		{
			this.meLayer.setSensitivity(x);
		}

		public int getSensitivity()
		{
			return this.meLayer.getSensitivity();
		}
		public void setBlurring(int x)
		{
			this.meLayer.setBlurring(x);
		}

		public int getBlurring()
		{
			return this.meLayer.getBlurring();
		}

		public void setUseRelativeScore(int x)
		{
			this.meLayer.setUseRelativeScore(x);
		}

		public int getUseRelativeScore()
		{
			return this.meLayer.getUseRelativeScore();
		}

		public Boolean setLibrary(ImageLibrary lib)
		{
			return this.meLayer.setLibrary(lib);
		}

		public bool setSignature(ImageSignature80 sig)
		{
			return this.meLayer.setSignature(sig);
		}

		#endregion getters and setters

		#region base methods
		public Results_1N findMatch11_US(ImageSignature80 sig1, ImageSignature80 sig2)
		{
			return this.meLayer.findMatch11(sig1, sig2);
		}

		public Results_1N findMatch_US()
		{
			// This empty result is the fallback, returned as-is when the layer's findMatch reports
			// false.
			Results_1N r = new Results_1N(this.display);

			bool res = this.meLayer.findMatch();	
			if (!res)
			{
				return r;
			}  

			r = this.meLayer.getOutput();

			Results_1N r1;
			// Signature type 1 selects sortWithKeys and any other value selects sort; the sorted
			// result, not r, is what is returned.
			if (this.getSignatureType() == 1)
				r1 = r.sortWithKeys();
			else
				r1 = r.sort();

			return r1;
		}
		
		public Results_1N findMatch_US(ImageSignature80 sig)
		{
			Results_1N r = new Results_1N(this.display);

			// A status of zero or below yields the empty result without calling the layer at all.
			if (sig.getStatus() <= 0)
			{				
				return r;
			}

			bool res = this.meLayer.findMatch(sig);		
			if (!res)
			{				
				return r;
			}  

			r = this.meLayer.getOutput();

			Results_1N r1;
			if (this.getSignatureType() == 1)
				r1 = r.sortWithKeys();
			else
				r1 = r.sort();

			return r1;
		}
		/// <summary>
		/// The three strings reach the layer unchanged, and the layer's boolean is returned
		/// directly.
		/// </summary>
		public bool findMatchNM(String AFISioUS1, String AFISioUS2, String Result)
		{
			return this.meLayer.findMatchNM(AFISioUS1, AFISioUS2, Result);
		}
		#endregion base methods

		#region display methods

		/// <summary>
		/// Both helpers send text through msg, which writes to the same RichTextBox held in
		/// display.
		/// </summary>
		internal void appendText(string s)
		{
			this.msg.appendText(s);
		}

		internal void setText(string s)
		{
			this.msg.setText(s);
		}
		#endregion display methods
				
		/// <summary>
		/// The stored type decides which sort both findMatch_US overloads apply.
		/// </summary>
		public int getSignatureType()
		{
			return this.meLayer.getSignatureType();
		}

		public void setSignatureType(int x)
		{
			this.meLayer.setSignatureType(x);
		}
	}
}
