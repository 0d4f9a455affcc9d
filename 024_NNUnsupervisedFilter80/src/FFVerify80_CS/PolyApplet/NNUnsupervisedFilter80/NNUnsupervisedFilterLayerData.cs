/*
 * Holds the layer's state: the engine, which is built on the message window's display3 when the
 * owner is passed in, plus the mode, the filter value and two 0/1 display flags. Each flag setter
 * accepts only 0 or 1 and writes a confirmation line to the owner's window.
 */
using Peldador.TransApplet80.MatchingEngineUS80;
namespace Peldador.PolyApplet80 {
	/**
	 * Refactored to keep only data in the base class.
	 */
	public class NNUnsupervisedFilterLayerData {
		internal Peldador.TransApplet80.MatchingEngineUS80.MatchingEngineUS80 me;
		internal int unsupervisedFilterMode;
		internal NNUnsupervisedFilter a;

		internal int unsupervisedFilter = 20;

		public int iShowFile = 1;
		public int iShowScore = 1;

		public NNUnsupervisedFilterLayerData(NNUnsupervisedFilter a1) {
			this.a = a1;
			me = new MatchingEngineUS80(a.msg.display3);			
		}
		public void setUnsupervisedFilterShowFile(int x) {
			// Out-of-range values fall back differently: passing 7 makes iShowFile 1 here, but
			// iShowScore 0 in the setter below.
			if (x==0 || x==1)
				iShowFile = x;
			else
				iShowFile = 1;
			if (iShowFile==1) {
				a.appendText("UnsupervisedFilter:  show output file!\n");
			} else
			{
				a.appendText("UnsupervisedFilter: do not show output file!\n");
			}
		}
		public int getUnsupervisedFilterShowFile() {
			return iShowFile;
		}
		public void setUnsupervisedFilterShowScore(int x) {
			if (x==0 || x==1)
				iShowScore = x;
			else
				iShowScore = 0;
			if (iShowScore==1) {
				a.appendText("UnsupervisedFilter:  show score!\n");
			} else
			{
				a.appendText("UnsupervisedFilter: do not show score!\n");
			}
		}
		public int getUnsupervisedFilterShowScore() {
			return iShowScore;
		}

	}
}
