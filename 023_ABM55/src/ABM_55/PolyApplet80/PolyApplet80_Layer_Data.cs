/*
 * Holds the state shared by the layer classes: the applet reference used for text output, one
 * GlobalData object, the trainer and matcher built on it, and the symStatus flag. The constructor
 * creates gd once and passes that same instance, with a.h70, to both trainer and matcher, so
 * setters that write gd reach both.
 */
namespace Peldador.PolyApplet80
{
    /////////////////////////////////////////////////////////////////////////
    //      All data are stored in this class 
    /////////////////////////////////////////////////////////////////////////

     class PolyApplet80_Layer_Data
     {

        /// <summary>
        /// Option numbers for setSymmetry; x and y variants share a value, so 1 and 2 name the 1D
        /// cases whatever the axis.
        /// </summary>
        public const int SymxTranslation1D = 1;
        public const int SymyTranslation1D = 1;
        public const int SymxScaling1D     = 2;
        public const int SymyScaling1D     = 2;
 
        public const int SymxTranslation2D    = 3;
        public const int SymyTranslation2D    = 3;

        public const int SymxyTranslation2D   = 3;
        public const int SymxyScaling2D       = 4;
        public const int SymzRotate2D         = 5;
        public const int SymzRotatexyScaling2D= 6;


        internal PolyApplet80 a;      // pointer to the PolyApplet80 layer for screen printout  
        internal GlobalData gd;
        internal polyAppletTrain80 trnh;
        internal PolyAppletMatching80 matchingHigh;
        /// <summary>
        /// Defaults to false, so setSymmetry is refused until setSymDimension succeeds.
        /// </summary>
        internal bool symStatus;

        private const int SecurityTrain      = 1276494311;
        private const int SecurityRetrain    = 1389652323;
        private const int Security1N1CAll    = 1998290543;
        private const int Security1N1CONE    = 1857954332;
        private const int SecurityUserOne    = 1986073161;
        private const int SecurityUserAll    = 1226086423;
        private const int SecurityRetrieval  = 1347428097;
        private const int SecurityLocal      = 1579864443;

        /*
         *
         * General Parameter Set Up
         *
         **/
        internal PolyApplet80_Layer_Data(PolyApplet80 a1)
        {
            
             a = a1;  
             gd = new GlobalData();
            // a1 must not be null, since a.h70 is read here.
            trnh = new polyAppletTrain80(a.h70, gd);
            matchingHigh = new PolyAppletMatching80(a.h70, gd);
 
        }

    }



}
