/*
 * Exposes the unsupervised filter to callers. It owns a MessageWindow over the given RichTextBox
 * and a layer object that holds the matching engine and the filter settings. The get and set pairs
 * pass values straight to the layer's fields or to its engine. findMatch11 hands both signatures
 * to the layer, which catches engine exceptions and returns empty results instead.
 */
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.MatchingEngineUS80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.PolyApplet80
{
	/// <summary>
	/// This is the top level wrapper to The Unsupervised Filter.
	/// </summary>
	public class NNUnsupervisedFilter : I_NNUnsupervisedFilter
	{
		internal MessageWindow msg;
		internal NNUnsupervisedFilterLayer nfLayer;

		/// <summary>
		/// False by default, so trace text is written only after this is set to true.
		/// </summary>
		internal bool canPrint;
		
		public NNUnsupervisedFilter(RichTextBox display1)
		{
			msg = new MessageWindow(display1);
			// Must come after msg, because the layer's base constructor reads a.msg.display3 to
			// build the matching engine, so swapping these two lines would hit a null msg.
			nfLayer = new NNUnsupervisedFilterLayer(this);
		}

		public int getUnsupervisedFilter() {
			return nfLayer.unsupervisedFilter;
		}
		public void setUnsupervisedFilter(int x) {
			nfLayer.unsupervisedFilter = x;
		}

		public void setUnsupervisedFilterMode(int x) {
			nfLayer.unsupervisedFilterMode = x;
		}

		public int getUnsupervisedFilterMode() {
			return nfLayer.unsupervisedFilterMode;
		}

		public void setUnsupervisedFilterFaultScale(int x) {
			nfLayer.me.setUnserpervisedScale(x);
		}

		public int getUnsupervisedFilterFaultScale() {
			return nfLayer.me.getUnserpervisedScale();
		}

		public void setThreshold(int x) {
			nfLayer.me.setThreshold(x);
		}

		public int getThreshold() {
			return nfLayer.me.getThreshold();
		}
		public void setSensitivity(int x) {
			nfLayer.me.setSensitivity(x);
		}
		public int getSensitivity() {
			return nfLayer.me.getSensitivity();
		}

		public void setBlurring(int x) {
			nfLayer.me.setBlurring(x);
		}

		public int getBlurring() {
			return nfLayer.me.getBlurring();
		}
		public void setUseRelativeScore(int x) {
			nfLayer.me.setUseRelativeScore(x);
		}

		public int getUseRelativeScore() {
			return nfLayer.me.getUseRelativeScore();
		}

		public void setUnsupervisedFilterShowFile(int x)
		{
			nfLayer.setUnsupervisedFilterShowFile(x);
		}

		public int getUnsupervisedFilterShowFile()
		{
			return nfLayer.getUnsupervisedFilterShowFile();
		}

		public void setUnsupervisedFilterShowScore(int x)
		{
			nfLayer.setUnsupervisedFilterShowScore(x);
		}

		public int getUnsupervisedFilterShowScore()
		{
			return nfLayer.getUnsupervisedFilterShowScore();
		}
		
		public Results_1N findMatch11(ImageSignature80 sig1, ImageSignature80 sig2)
		{
			if(canPrint)
			{
				// setText replaces the window's content, and the layer then appends its own trace
				// line after this one.
				setText("findMatch11 ( I_SignatureGenerator sig1, I_SignatureGenerator sig2)");
			}
			return nfLayer.findMatch11(sig1, sig2);
		}

		internal void appendText(string s)
		{
			msg.appendText(s);
		}

		internal void setText(string s)
		{
			msg.setText(s);
		}
	}
}
