using Peldador.TransApplet80.MatchingEngineUS80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.PolyApplet80
{
	/* This layer contains methods that acts as an interface between the caller and the matchingEngine/messageWindow implementation.
	 * There is one duplicate function between the classes, because the messageWindow and the NNUnsupervisedFilter class do not
	 * share the same inheritance.
	 */
	internal class NNUnsupervisedFilterLayer : NNUnsupervisedFilterLayerLow
	{
		internal NNUnsupervisedFilterLayer(NNUnsupervisedFilter a1) : base(a1) 
		{
		}

		public bool checkMatch(string match_txt)
		{
			if(a.canPrint)
			{
				setText("checkMatch (string match_txt)");
			}
			return true;
		}

		public Results_1N findMatch11(ImageSignature80 sig1, ImageSignature80 sig2)
		{
			
			if(a.canPrint)
			{
				appendText("findMatch11 ( I_SignatureGenerator sig1, I_SignatureGenerator sig2)");
			}
			try
			{
				return me.findMatch11_US(sig1, sig2);
			}
			catch(System.Exception e) 
			{
				appendText("UnsupervisedFilter Matching Engine (UnsupervisedFilter80.UnsupervisedFilterlayer):\n"
					+ e.ToString() + "\n");
				return new Results_1N();	// return empty results
			}	
		}


		// some part of the interface
		internal void appendText(string s)
		{
			a.appendText(s);
		}

		internal void appendLine(string s)
		{
			a.appendText(s + "\n");
		}

		internal void setText(string s)
		{
			a.setText(s);
		}

	}
}
