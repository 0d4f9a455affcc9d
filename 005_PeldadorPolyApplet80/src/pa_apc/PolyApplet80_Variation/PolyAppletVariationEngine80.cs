/*
 * Holds one engine reference and six symmetry helpers: 1D and 2D translation, 1D and 2D scaling,
 * 2D z-rotation, and scaling combined with rotation. It also holds integer increment settings that
 * all start at 1. The Layerlow subclass only forwards its constructor, so it carries exactly this
 * state.
 */
using Peldador.TransApplet80.Helper80;
namespace Peldador.PolyApplet80 {
	class PolyAppletVariationEngineData {
		internal PolyAppletVariationEngine80 a;
		internal SymmetryTranslation1D symT1D;
		internal SymmetryTranslation2D symT2D;
		internal SymmetryScaling1D symS1D;
		internal SymmetryScaling2D symS2D;
		internal SymmetryZRotation2D symZR2D;
		internal SymmetryScaling2DZRotation2D symSZR2D;
		internal int translation_Increment_InPercent = 1;
		internal int scaling_Increment_InPercent = 1;
		internal int scaling_Increment_InPercent_Start = 1;
		internal int scaling_Increment_InPercent_End = 1;
		internal int rotation_Increment_InPercent = 1;
		internal int rotation_Increment_InPercent_Start = 1;
		internal int rotation_Increment_InPercent_End = 1;
		/// <summary>
		/// Every helper is built from the same engine a1, so they all reach shared state through
		/// it.
		/// </summary>
		internal PolyAppletVariationEngineData(PolyAppletVariationEngine80 a1) {
			a=a1;
			symT1D = new SymmetryTranslation1D(a1);
			symT2D = new SymmetryTranslation2D(a1);
			symS1D = new SymmetryScaling1D(a1);
			symS2D = new SymmetryScaling2D(a1);
			symZR2D = new SymmetryZRotation2D(a1);
			symSZR2D = new SymmetryScaling2DZRotation2D(a1);
		}

	}
	class PolyAppletVariationEngineLayerlow : PolyAppletVariationEngineData {
		internal PolyAppletVariationEngineLayerlow(PolyAppletVariationEngine80 a1):base(a1) {
		}
	}
}
