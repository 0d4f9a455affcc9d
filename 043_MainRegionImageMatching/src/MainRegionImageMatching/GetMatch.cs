/*
 * Runs the neural filter's one-to-one matcher between the current image signature on the shared
 * script object and each stored signature in turn, logging every attempt to h80. It returns true
 * as soon as one entry's top score beats the configured cutoff, and false once every entry has
 * failed.
 */
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.TransAppletParameters;
using PanelToImage;
using System;
using System.Drawing.Imaging;
using System.Media;
using Peldador.TransApplet80.Helper80;

namespace MainRegionImageMatching
{
    class GetMatch
    {
        MainRegionImageMatchingLow f;
        public GetMatch(MainRegionImageMatchingLow f1)
        {
            f = f1;
        }
        internal bool videoLiveMatching2_matching(int step, Peldador.TransApplet80.ImageSignature80.ImageSignature80[] lastGoodSignature)
        {
            for (int start = 0; start < lastGoodSignature.Length; start++)
            {
                bool isMatched = false;
                try
                {
                    f.h80.appendText(start + ". ");
                    if (lastGoodSignature[start] == null)
                        isMatched = false;
                    // Clearing the results first means an exception from findMatch11 cannot leave
                    // the previous entry's results behind.
                    f.script.results_1N = null;
                    f.script.results_1N = f.script.neuralFilter.findMatch11(f.script.imageSignature, lastGoodSignature[start]);
                    if (f.script.results_1N == null)
                    {
                        isMatched = false;
                    }
                    else
                    {
                        if (f.script.results_1N.getNumberOfMatches() > 0)
                        {
                            // The top score arrives as text and must strictly exceed the cutoff:
                            // with a cutoff of 50, a score of "60" returns true, while "50" logs
                            // No Match and the loop moves on.
                            if (Int32.Parse(f.script.results_1N.getScore(0)) > f.script.tranAppletPara.neuralFilter_CutOff)
                            {
                                return true;
                            }
                            else
                            {
                                f.h80.appendText("No Match!\n");
                            }
                        }
                        else
                            f.h80.appendText("No Match!\n");

                    }
                }
                catch (Exception ee)
                {
                    // Any exception, including a score that is not a number, ends the whole loop
                    // with false, and the remaining entries are not tried.
                    f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + ee.ToString() + "\n");
                    return false;
                }
            }
            return false;
        }


    }
}
