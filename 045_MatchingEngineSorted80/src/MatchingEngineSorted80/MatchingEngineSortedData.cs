using System.Windows.Forms;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.SignatureGenerator80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.MatchingEngine80;
using Peldador.TransApplet80.MatchingEngineTraining80;
using Peldador.TransApplet80.ImageLibrary80;

namespace Peldador.TransApplet80.MatchingEngineSorted80 
{
	public class MatchingEngineSortedData
	{	  
	  internal ImageLibrary80.ImageLibrary imgLib;
      internal ImageSignature80.ImageSignature80 imgSig;
		
	  internal int lowCut = 0;
	  internal int highCut = 10000;
	  internal int iOutputType = 0;
	  internal int iCutOff = 00;
	  internal int blurring;
	  internal int sensitivity;
      internal const int NumberOfNeuralFilter = 6;
   
	  protected bool hasLibrary = false;
	  protected bool hasSignature = false;
	  internal int useRelativeScore=0;
	  internal bool canPrint = false;
      protected MatchingEngine abmbln;


      public MatchingEngineSortedData(MatchingEngine abmbln1)
      {
         abmbln = abmbln1;
		 imgLib = new ImageLibrary80.ImageLibrary(abmbln.display);
      }

      public bool HasSignature
      {
         set
         { 
            hasSignature = value;
         }
         get
         { 
            return hasSignature;
         }
      }
      public bool HasLibrary
      {
         set
         { 
            hasLibrary = value;
         }
         get
         { 
            return hasLibrary;
         }
      }
		
		
      // signature type determines whether to create sorted signature or sortedwithkey signature
      // signature type determines whether to output 1N or 1N with keys
      // normal setting for sample set (group b ) is 0
      // normal setting for reference set (group a ) is 1
      // using "sort" will get sorted signature
      // using "sortWithKeys" will get sortedWithKey signature
      int signatureType = 0;
      public int getSignatureType()
      {
         return signatureType;
      }
      public void setSignatureType(int x)
      {
         // 1 for reference set ( Gallery )
         // 0 for sample set ( sample )
         if (x < 0 )
            signatureType = 0;
         else if (x > 1)
            signatureType = 1;
         else
            signatureType = x;
      }
	}
	
	public class MatchingEngineSortedLow : MatchingEngineSortedData
	{
	  public MatchingEngineSortedLow(MatchingEngine abmbln1) : base(abmbln1)
	  {
	  }
	}
	
}
