using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.PolyApplet80
{
	/// <summary>
	/// This is the factory interface for the cs-US80(Unsupervised Neural Network Filter) component. It contains 
	/// findMatch11(sig1, sig2) for getting the matching score.
	/// </summary>
	public interface I_NNUnsupervisedFilter
	{
		Results_1N findMatch11(ImageSignature80 sig1, ImageSignature80 sig2);
	}
}
