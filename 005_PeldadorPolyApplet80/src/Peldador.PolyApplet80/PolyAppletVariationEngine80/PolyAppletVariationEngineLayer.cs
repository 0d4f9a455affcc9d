namespace Peldador.PolyApplet80
{
    class PolyAppletVariationEngineLayer : PolyAppletVariationEngineLayerlow
    {
        internal PolyAppletVariationEngineLayer(PolyAppletVariationEngine80 a1) : base(a1) { }

        public bool translation1D(int sum, char[] position)
        {

            return symT1D.bm_SymxTranslation1D(sum, position);

        }
        // Translation at arbitrary increments
        // using Symmetries
        public bool translation1D(int sum, char[] position, int increment)
        {

            return symT1D.bm_SymxTranslation1D(sum, position, increment);

        }
        // using Symmetries
        public bool Translation2D(int sum, char[] position)
        {

            return symT2D.bm_Symxytranslation2D(sum, position);

        }
        // Translation at arbitrary increments
        // using Symmetries
        public bool Translation2D(int sum, char[] position, int increment)
        {

            return symT2D.bm_Symxytranslation2D(sum, position, increment);

        }


        // 1D Scaling with fine increment
        // using Symmetries
        public bool scaling1D(int sum, char[] position)
        {
            return symS1D.bm_SymxScaling1D(sum, position);

        }
        // 2D Scaling with fine increment
        // using Symmetries
        public bool scaling2D(int sum, char[] position)
        {

            return symS2D.bm_SymxyScaling2D(sum, position);

        }
        // 2D Scaling with arbitrary increment
        // using Symmetries
        public bool scaling2D(int sum, char[] position, int increment)
        {
            return symS2D.bm_SymxyScaling2D(sum, position, increment);
        }
        public bool zRotate2D(int sum, char[] position)
        {
            return symZR2D.bm_SymzRotate2D(sum, position);
        }
        public bool zRotate2D(int sum, char[] position, int increment)
        {
            // the increment is not supported here

            return this.zRotate2D(sum, position);
        }

        // 2D Scaling combined with rotation
        // using Symmetries
        public bool scalingZRotation2D(int sum, char[] position)
        {
            return symSZR2D.bm_SymzRotatexyScaling2D(sum, position);
        }

    }
}
