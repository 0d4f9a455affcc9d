/*
 * Declares the settings, symmetry-region, training and matching operations that PolyApplet70
 * implements. Most settings are plain int get/set pairs. Training and matching come in int[] and
 * char[] forms.
 */
using Peldador.PolyAppletBus;

namespace Peldador.PolyApplet70
{
	/// <summary>
	/// Description of I_PolyApplet70.
	/// </summary>
	public interface I_PolyApplet70
	{
		void setNeuralNet(int x);
		int getNeuralNet();
		bool getNeuralNetStatus();

		void setRotationType(int x);
		int getRotationType();
		void setTranslationType(int x);
		int getTranslationType();
		void setScalingType(int x);
		int getScalingType();
		void setSensitivity(int x);
		int getSensitivity();
		void setBlurring(int x);
		int getBlurring();
		void setInternalThreshold(int x);
		int getInternalThreshold();
		void setSegmentSize(int x);
		int getSegmentSize();
		void setImageType(int x);
		int getImageType();

		// new function for symmetry added //
		bool setSymDimension(int symStart, int symEnd, int xDimension, int yDimension);
		void deleteSymDimension();
		bool setSymmetry(int aSym);
		void deleteSymmetry();
		int getSymmetry();
		int getSymmetryStart();
		int getSymmetryEnd();
		int getSymmetryXDimension();
		int getSymmetryYDimension();
		int getSymmetryX();
		int getSymmetryY();
		int getSymmetryW();
		int getSymmetryH();
		void setSymmetryX(int sx);
		
		void setSymmetryY(int sy);
		void setSymmetryW(int sw);
		void setSymmetryH(int sh);
		/// <summary>
		/// train and retrain report their outcome as a bool, while match11 returns its result as an
		/// NNResults.
		/// </summary>
		bool train(int[] trainArray);
		bool retrain(int[] reTrainArray);

		NNResults  match11(int[] matchArray);
        /// <summary>
        /// These char[] overloads repeat the int[] train, retrain and match11 contract for
        /// character input.
        /// </summary>
        bool train(char[] trainArray);
        bool retrain(char[] reTrainArray);

        NNResults match11(char[] matchArray);
       
		}
	}
