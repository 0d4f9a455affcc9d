/*
 * Holds the matching settings. A single instance is created in VideoMatchingEngineLayerData and
 * passed to both matching objects, so a value changed through the engine's properties is seen by
 * all of them.
 */
namespace Peldador.TransApplet80.VideoMatchingEngine80
{
    class Parameters
    {
        /// <summary>
        /// 0 sends findMatch11(sig1, sig2) to the type 0 matcher, and any other value sends it to
        /// the type 1 matcher.
        /// </summary>
        internal int videoType = 0;
        internal int singelFrameTolerance = 22;
        internal int singelFrameBlurring = 20;
        internal int singleFrameSensitivity = 20;
        internal int singleFrameThreshold = 10;
        internal int streamTolerance = 20;
        /// <summary>
        /// Shortens the minimum window in findMatch11_MultipleInstance by this percentage of the
        /// unknown's row count.
        /// </summary>
        internal int lengthToleranceInPercentage = 20;
        internal int streamThreshold = 41;
        internal int blurring = 20;
        internal int sensitivity = 20;
        internal int branchToleranceInNUmber = 2;

        internal int trackPositionTolerance = 5;
    }
}
