/*
 * Declares the public 1:N matching contract. Tuning values are set and read as Int32 pairs. A
 * sorted library, a probe signature and two kinds of training data are supplied through
 * bool-returning setters, and every search returns Results_1N.
 */
using System;

using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.MatchingEngineTraining80;
using Peldador.TransApplet80.MatchingEngineTrainingBF80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.MatchingEngineSorted80
{
    //1:N
    public interface I_MatchingEngine{

        void setLowCut(Int32 x);
        Int32 getLowCut();
        void setHighCut(Int32 x);
        Int32 getHighCut();

        void setNeuralOutputType(Int32 x);
        Int32 getNeuralOutputType();
        void setThreshold(Int32 x);
        Int32 getThreshold();
        void setSensitivity(Int32 x);
        Int32 getSensitivity();
        void setBlurring(Int32 x);
        Int32 getBlurring();
        void setUseRelativeScore(Int32 x);
        Int32 getUseRelativeScore();

	    bool setLibrarySorted(ImageLibrary lib);
        bool setSignature(ImageSignature80.ImageSignature80 sig);
        bool setNFTraining(MatchingEngineTraining80.MatchingEngineTraining80 a_1);
        bool setBFTraining(MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 bf63_1);
        /// <summary>
        /// Takes both signatures as arguments instead of using one given earlier through
        /// setSignature.
        /// </summary>
        Results_1N findMatch11(ImageSignature80.ImageSignature80 sig1, ImageSignature80.ImageSignature80 sig2);

        /// <summary>
        /// Has no parameters, so it can only work from state already set on the engine.
        /// </summary>
        Results_1N findMatch();
        /// <summary>
        /// The percent overload and the fixed 1, 5 and 10 percent variants each take the probe
        /// signature directly.
        /// </summary>
        Results_1N findMatch(ImageSignature80.ImageSignature80 sig, Int32 percent);
        // 10.2012
       Results_1N findMatch1Percent(ImageSignature80.ImageSignature80 sig);
       Results_1N findMatch5Percent(ImageSignature80.ImageSignature80 sig);
       Results_1N findMatch10Percent(ImageSignature80.ImageSignature80 sig); 
    }
}
