/*
 * Front object of the variation engine. It holds the shared GlobalData and Helper80, builds one
 * PolyAppletVariationEngineLayer bound to itself, and forwards each transform call to that layer
 * unchanged. The symmetry classes reach back through this object: they read its gd and h70 and
 * call its Translation2D and scaling2D, so one call can chain into others. It also owns the
 * translation increment setting, which is clamped to 1 to 4, and routes text output to Helper80.
 */
using Peldador.TransApplet80.Helper80;

namespace Peldador.PolyApplet80
{
    public class PolyAppletVariationEngine80
    {
        internal GlobalData gd;
        internal PolyAppletVariationEngineLayer variationLayer;
        internal Helper80 h70;

        public PolyAppletVariationEngine80(Helper80 h70a, GlobalData gd1)
        {
            gd = gd1;

            h70 = h70a;

            // gd and h70 are assigned first because the layer receives this object, so anything
            // built from it during construction already sees both fields.
            variationLayer = new PolyAppletVariationEngineLayer(this);
        }


        // using Symmetries
        public bool translation1D(int sum, char[] position)
        {

            return variationLayer.translation1D(sum, position);

        }
        // Translation at arbitrary increments
        // using Symmetries
        public bool translation1D(int sum, char[] position, int increment)
        {

            return variationLayer.translation1D(sum, position, increment);
        }
        // using Symmetries
        public bool Translation2D(int sum, char[] position)
        {
            return variationLayer.Translation2D(sum, position);

        }
        // Translation at arbitrary increments
        // using Symmetries
        public bool Translation2D(int sum, char[] position, int increment)
        {
            return variationLayer.Translation2D(sum, position, increment);
        }


        // 1D Scaling with fine increment
        // using Symmetries
        public bool scaling1D(int sum, char[] position)
        {
            return variationLayer.scaling1D(sum, position);
        }
        // 2D Scaling with fine increment
        // using Symmetries
        public bool scaling2D(int sum, char[] position)
        {
            return variationLayer.scaling2D(sum, position);
        }
        // 2D Scaling with arbitrary increment
        // using Symmetries
        public bool scaling2D(int sum, char[] position, int increment)
        {
            return variationLayer.scaling2D(sum, position, increment);
        }

        public bool zRotate2D(int sum, char[] position)
        {
            return variationLayer.zRotate2D(sum, position);
        }
        public bool zRotate2D(int sum, char[] position, int increment)
        {
            return variationLayer.zRotate2D(sum, position, increment);
        }

        // 2D Scaling combined with rotation
        // using Symmetries
        public bool scalingZRotation2D(int sum, char[] position)
        {
            return variationLayer.scalingZRotation2D(sum, position);
        }



        public int getTranslation_Increment_InPercent()
        {
            return variationLayer.translation_Increment_InPercent;
        }
        /// <summary>
        /// Clamps into 1 to 4 and returns true only when x was already in range: 0 stores 1 and
        /// returns false, 3 stores 3 and returns true, and 7 stores 4 and returns false.
        /// </summary>
        public bool setTranslation_Increment_InPercent(int x)
        {
            if (x < 1)
            {
                variationLayer.translation_Increment_InPercent = 1;
                return false;
            }
            else if (x <= 4)
            {
                variationLayer.translation_Increment_InPercent = x;
                return true;
            }
            else
            {
                variationLayer.translation_Increment_InPercent = 4;
                return false;
            }
        }
        /// <summary>
        /// Messages from the symmetry classes, such as the scaling step failures and caught
        /// exceptions, reach Helper80 through here.
        /// </summary>
        internal void appendText(string s)
        {
            h70.appendText(s);
        }
        internal void setText(string s)
        {
            h70.setText(s);
        }
    }
}
