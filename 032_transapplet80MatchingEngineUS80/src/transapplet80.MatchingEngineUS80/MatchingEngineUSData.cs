/*
 * Holds the settings and state shared by the matching engine classes: the owning
 * MatchingEngineUS80, the image library and signature, flags for whether each is present, and
 * integer options. Two setters clamp out-of-range input to an allowed range instead of rejecting
 * it. The remaining fields start at fixed defaults and are read or written by code in the same
 * assembly.
 */
using System.Windows.Forms;

using Peldador.TransApplet80.Helper80;

using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.ImageLibrary80;

namespace Peldador.TransApplet80.MatchingEngineUS80 
{
	using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

	public class MatchingEngineUSData	{
		public   MatchingEngineUSData(MatchingEngineUS80 abmbln1) 	{
			abmbln = abmbln1;
		}




		// data in the values of 0 to 100
		public void setBioFilterScale(int x){
			// Out-of-range values are clamped, not rejected: -5 becomes 0 and 150 becomes 100.
			if (x < 0) {
	
				iBioFilterPercent = 0;
				return;
			} 
			if (x > 100) {
				iBioFilterPercent = 100;
				return;
			} 
			iBioFilterPercent = x;
		}
	

		public bool  HasSignature{
			get {return hasSignature;}
			set {hasSignature = value;}
		}
		
		public bool  HasLibrary{
			get {return hasLibrary;}
			set {hasLibrary = value;}
		}

		/// <summary>
		/// Defaults give a cut range of 0 to 10000 until other code changes them.
		/// </summary>
		internal int lowCut = 0;
		internal int highCut = 10000;  
		protected bool  hasLibrary=false;
		protected bool  hasSignature=false;
		
		
		internal ImageLibrary imgLib = null;
		internal ImageSignature80 imgSig = null;

		internal int iOutputType = 0;
		internal int iCutOff = 0;
		internal int iBioFilterPercent = 0 ;
		internal int blurring = 0;
		internal int sensitivity = 0;
		internal int useRelativeScore = 0;
		internal bool canPrint = false;
		int signatureType = 0;
		public int getSignatureType(){
			return signatureType;
		}
		/// <summary>
		/// Only 0 and 1 are kept: any negative value becomes 0 and any value above 1, such as 7,
		/// becomes 1.
		/// </summary>
		public void setSignatureType(int x){
			if (x < 0) {
				signatureType = 0;
				return;
			} 
			if (x > 1) {
				signatureType = 1;
				return;
			} 
			signatureType = x;
		}
		/// <summary>
		/// Set once by the constructor and shared with subclasses, which use it to reach the
		/// engine.
		/// </summary>
		protected MatchingEngineUS80  abmbln;
	}



}
