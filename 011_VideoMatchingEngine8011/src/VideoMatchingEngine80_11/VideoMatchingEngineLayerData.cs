/*
 * State shared by the layer classes: the owning engine, whose output helper they write through,
 * the loaded library, a single Parameters object handed to both matchers, and text helpers. The
 * constructor reads a.h80, so the engine must create its helper before the layer.
 */
using Peldador.TransApplet80.VideoFingerPrint;


namespace Peldador.TransApplet80.VideoMatchingEngine80
{
    class VideoMatchingEngineLayerData
    {
        internal VideoMatchingEngine80 a;
        internal VideoLibrary80.VideoLibrary80 imgLib;

        /// <summary>
        /// Set to true by setLibrary; the searches themselves test imgLib directly.
        /// </summary>
        internal bool HasLibrary = false;

        internal Parameters Parameter = new Parameters();

        internal MatchingObject_Type1_11 mObj_type1;
        internal MatchingObject_Type0_11 mObj_type0;

        /// <summary>
        /// Controls the diagnostic output of the multiple-instance length line; the loop messages
        /// test the type 0 matcher's own canPrint instead.
        /// </summary>
        internal bool canPrint = false;

        internal VideoMatchingEngineLayerData(VideoMatchingEngine80 a1)
        {
            a = a1;

            mObj_type1 = new MatchingObject_Type1_11(a.h80, Parameter);

            mObj_type0 = new MatchingObject_Type0_11(a.h80, Parameter);

        }
        internal void appendText(string s)
        {
            a.h80.appendText(s);
        }
        internal void setText(string s)
        {
            a.h80.setText(s);
        }

    }
}
