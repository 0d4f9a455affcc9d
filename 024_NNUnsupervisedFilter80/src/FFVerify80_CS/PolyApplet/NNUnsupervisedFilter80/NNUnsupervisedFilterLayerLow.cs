/*
 * Adds nothing to the data base class and only passes the owner object through.
 */
using Peldador.TransApplet80.MatchingEngineUS80;
using Peldador.TransApplet80.Results_1N80;
namespace Peldador.PolyApplet80 {
	public class NNUnsupervisedFilterLayerLow : NNUnsupervisedFilterLayerData {		
		public NNUnsupervisedFilterLayerLow(NNUnsupervisedFilter a1) : base(a1) {}
	}
}
