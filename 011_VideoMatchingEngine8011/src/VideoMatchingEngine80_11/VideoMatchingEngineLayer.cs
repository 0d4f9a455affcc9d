/*
 * Search logic behind the public engine. setLibrary stores the reference library, and findMatch11
 * sends a pair to the matcher chosen by videoType. The multiple-instance method slides a start
 * offset through the reference and asks the type 0 matcher again after each hit. The library
 * searches walk every reference entry, run a compatibility check on the first pair only, and add
 * each non-null result to one VideoResult. The fields below are reused scratch state for each
 * call.
 */
using System;
using Peldador.TransApplet80.VideoFingerPrint;
using Peldador.TransApplet80.VideoResult;
using Peldador.TransApplet80.VideoLibrary80;
namespace Peldador.TransApplet80.VideoMatchingEngine80
{
    class VideoMatchingEngineLayer : VideoMatchingEngineLayerLow
    {
     
        VideoFingerPrint80 vf1;
        VideoFingerPrint80 vf2;
        VideoResult.VideoResult vr1;
        VideoResult.VideoResult vr2;

        VideoResult.VideoResult vr3;



        internal VideoMatchingEngineLayer(VideoMatchingEngine80 a1) : base(a1)
        {
        }

        public bool setLibrary(VideoLibrary80.VideoLibrary80 imgLib1)
        {
            if (imgLib1 == null)
            {
                setText("Set Library fails!\n");
                return false;
            }

            imgLib = imgLib1;

            // Once set, HasLibrary stays true here; a null argument returns false without clearing
            // the earlier library.
            HasLibrary = true;

            return HasLibrary;
        }

        public VideoResult.VideoResult findMatch11(VideoFingerPrint80 sig1, VideoFingerPrint80 sig2)
        {
            if (Parameter.videoType == 0)
            {
                return mObj_type0.matching11(sig1, sig2);
            }
            else
            {
                return mObj_type1.matching11(sig1, sig2);
            }
        }
        internal VideoResult.VideoResult findMatch11(VideoFingerPrint80 unknown, VideoFingerPrint80 reference, float startTimeInseconds)
        {
            return mObj_type0.matching11(unknown, reference, startTimeInseconds);
        }

        internal VideoResult.VideoResult findMatch11_MultipleInstance(VideoFingerPrint80 unknown, VideoFingerPrint80 reference)
        {
            // A failed check returns null before any sliding starts.
            bool proceed = mObj_type0.check(unknown, reference);
            if (!proceed)
            {
                return null;
            }
            int index = 0;


            vr3 = null;
            vr3 = new VideoResult.VideoResult();

            int ii = 0;


            // Minimum window in rows: the unknown's row count minus the tolerance percentage of
            // that count. For example, 1000 attributes with M of 10 give 100 rows, and a tolerance
            // of 20 gives 1000*20/(100*10) = 20, so the window is 80 rows.
            int length = unknown.getSignatureAttributes().Length / unknown.M - (int)((float)unknown.getSignatureAttributes().Length * (float)Parameter.lengthToleranceInPercentage / (100f * (float)unknown.M));
            if (canPrint)
            {
                a.h80.appendLine("two length (unknown, refrence) : " + length + " " + reference.getSignatureAttributes().Length / unknown.M);
            }



            // Keeps going while the window still fits in the rest of the reference. With a 300-row
            // reference and an 80-row window, index can rise to 220.
            while (length <= reference.getSignatureAttributes().Length / unknown.M - index)
            {
                if (mObj_type0.canPrint)
                {
                    a.h80.appendLine("Iteration : " + ii + " \n");
                }
                // Turns the row index into seconds. For example, index 50 at 200 ms per interval
                // gives a start of 10 seconds.
                float startIndex = (float)index * (float)unknown.currentIntervalInMilliSeconds / 1000f;

                vr1 = null;
                vr1 = findMatch11(unknown, reference,
                     startIndex);
                if (vr1 != null)
                {
                    vr3.add(vr1);
                    if (mObj_type0.canPrint)
                    {
                        a.h80.appendLine(vr3.toString() + "\n");
                    }
                    // The end of the first hit, in frames, is its start plus its matched length,
                    // both parsed from the result's strings.
                    int temp = int.Parse(vr1.getVideoStartInFrameNumber(0).Trim()) +
                                         int.Parse(vr1.getVideoMatchedLengthInFrameNumber(0).Trim());
                    if (mObj_type0.canPrint)
                    {
                        a.h80.appendLine("" + vr1.getVideoStartInFrameNumber(0) + " " + vr1.getVideoMatchedLengthInFrameNumber(0) + " " + temp + "\n");
                    }
                    // Moves past the end of the hit. For example, a start of 40 with a length of
                    // 30 moves to 70, and a smaller end moves on by one row so the loop always
                    // advances.
                    index = temp > index ? temp : index + 1; // a hit of length 0 would not move on
                }
                else
                {
                    // The first offset with no match ends the search and returns the hits found so
                    // far.
                    return vr3;
                }
                ii++;

                if (mObj_type0.canPrint)
                {
                    a.h80.appendLine("" + unknown.getSignatureAttributes().Length / unknown.M + " " + reference.getSignatureAttributes().Length / unknown.M + " " + index);
                }
            }

            return vr3;
        }

        /// <summary>
        /// Only the first library entry goes through check. A failure there returns null for the
        /// whole search, and later entries go straight to findMatch11.
        /// </summary>
        public VideoResult.VideoResult findMatch(VideoFingerPrint80 sig)
        {
            if (imgLib == null)
            {
                a.h80.appendText("Please load a library first!\n");
                return null;
            }
            if (imgLib.getList() == null)
            {
                a.h80.appendText("Please load a library first!\n");
                return null;
            }
            imgLib.getList().Reset();
            vr2 = null;
            vr2 = new VideoResult.VideoResult();
            int index = 0;
            while (!imgLib.getList().EndOfList())
            {
                vf1 = null;
                vf1 = sig;

                vf2 = null;
                vf2 = imgLib.getList().CurrentItem();

                vr1 = null;



                if (index == 0)
                {

                    bool proceed = mObj_type0.check(vf1, vf2);

                    if (!proceed)
                    {

                        return null;
                    }
                }
                vr1 = findMatch11(vf1, vf2);


                if (vr1 != null)
                {
                    vr2.add(vr1);
                }

                index++;
                // Clears the display after the 9th, 19th and later entries.
                if (index % 10 == 9)
                {
                    a.h80.setText("");
                }
                imgLib.getList().Advance();
            }
            return vr2;
        }

        /// <summary>
        /// Works like findMatch, but each reference gets the sliding multiple-instance search,
        /// which runs its own check for every entry.
        /// </summary>
        public VideoResult.VideoResult findMatch_MultipleInstance(VideoFingerPrint80 sig)
        {
            if (imgLib == null)
            {
                a.h80.appendText("Please load a library first!\n");
                return null;
            }
            if (imgLib.getList() == null)
            {
                a.h80.appendText("Please load a library first!\n");
                return null;
            }
            imgLib.getList().Reset();
            vr2 = null;
            vr2 = new VideoResult.VideoResult();
            int index = 0;
            while (!imgLib.getList().EndOfList())
            {
                vf1 = null;
                vf1 = sig;

                vf2 = null;
                vf2 = imgLib.getList().CurrentItem();

                vr1 = null;



                if (index == 0)
                {

                    bool proceed = mObj_type0.check(vf1, vf2);

                    if (!proceed)
                    {

                        return null;
                    }
                }
                vr1 = findMatch11_MultipleInstance(vf1, vf2);


                if (vr1 != null)
                {
                    vr2.add(vr1);
                }

                index++;
                if (index % 10 == 9)
                {
                    a.h80.setText("");
                }
                imgLib.getList().Advance();
            }
            return vr2;


        }
    }
}
