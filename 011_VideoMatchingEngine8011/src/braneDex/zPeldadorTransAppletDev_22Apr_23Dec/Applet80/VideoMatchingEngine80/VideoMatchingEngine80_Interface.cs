namespace Peldador.TransApplet80.VideoMatchingEngine80
{
    using Peldador.TransApplet80.VideoFingerPrint;
    using Peldador.TransApplet80.VideoLibrary80;
    using Peldador.TransApplet80.VideoResult;

    /// <summary>
    /// This handles Video Matching
    /// </summary>
    public interface I_VideoMatchingEngine
    {
        /// <summary>
        /// Set the VideoLibrary
        /// </summary>
        /// <param name="lib">The Library</param>
        /// <returns>True if good</returns>
        bool setLibrary(VideoLibrary80 lib);

        /// <summary>
        /// Find a file's match (reference), both sig1 and sig2 are the unkown file and sig1 is the best matching region.
        /// </summary>
        /// <param name="sig1">The best matching region</param>
        /// <param name="sig2">The whole Unknown Signature</param>
        /// <returns>A Video result</returns>
        VideoResult findMatch11(VideoFingerPrint80 sig1, VideoFingerPrint80 sig2);

        /// <summary>
        /// Find out if an unkown file's signature is a match for a reference file.
        /// </summary>
        /// <param name="unknown">The unknown (can be a part of one sig)</param>
        /// <param name="reference">The reference (can be a part of one sig) assume matching is not shifting in time.</param>
        /// <param name="startTimeInseconds">estimated start time in seconds</param>
        /// <returns>The video result</returns>
        VideoResult findMatch11(VideoFingerPrint80 unknown, VideoFingerPrint80 reference, float startTimeInseconds);

        /// <summary>
        /// Find the match for the Signature against all signature in Library.
        /// </summary>
        /// <param name="sig">the Unknown signature</param>
        /// <returns>VideoResult</returns>
        VideoResult findMatch(VideoFingerPrint80 sig);

        /// <summary>
        /// Find the match position for this file signature in the other's library's file signature.
        /// Note that this assumes the match is in sync with the video.
        /// </summary>
        /// <param name="libUnknown">Video Library for MN processing. This is only two List&gt; VideoFingerPrint per file.</param>
        /// <param name="b1_txt">Add notes to the LOG file ?</param>
        /// <returns>A VideoResult</returns>
        VideoResult findMatchMN(VideoLibrary80 libUnknown, string b1_txt);
    }
}
