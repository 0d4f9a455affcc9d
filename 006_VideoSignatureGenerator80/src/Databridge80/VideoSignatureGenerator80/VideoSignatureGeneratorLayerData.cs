/*
 * Holds the filter tables and the selection state shared by the layer classes. The constructor
 * builds all ten tables from SigantureFilterGenerator and then selects filter 0, so theBioFilter
 * is set before any signature is made. setBioFilter clamps the requested number into range and
 * points theBioFilter at the chosen table.
 */
using System;

namespace Peldador.TransApplet80.VideoSignatureGenerator80
{
    class VideoSignatureGeneratorLayerData
    {

        //---------------------------bioFilter--------------------------------------------------
        internal String[] BioFilterNames = { "SignatureFilter 0" };
        private SigantureFilterGenerator sfGen = new SigantureFilterGenerator();
        /// <summary>
        /// Sizes bioFilter and sets the upper clamp; it must match the number of getFilter calls in
        /// initiateBioFilter.
        /// </summary>
        internal const int NumberOfBioFilter = 10;

        protected bool paging = true;
        internal int iBioFilter;
        internal bool canPrint;
        internal int iVideoAttributeFilter;
        internal VideoSignatureGenerator80 a;
        protected int style;

        /// <summary>
        /// Jagged array with one table per filter, each of its own length.
        /// </summary>
        internal int[][] bioFilter = new int[NumberOfBioFilter][];
        internal int[] theBioFilter;



        internal VideoSignatureGeneratorLayerData(VideoSignatureGenerator80 a1)
        {
            a = a1;

            initiateBioFilter();
            setBioFilter(0);

        }

        /// <summary>
        /// Clamps rather than rejects: -3 selects filter 0 and 12 selects filter 9.
        /// </summary>
        public void setBioFilter(int iCode)
        {
            if (iCode < 0)
            {
                iBioFilter = 0;

            }
            else if (iCode >= NumberOfBioFilter)
            {
                iBioFilter = NumberOfBioFilter - 1;
            }
            else
            {
                iBioFilter = iCode;
            }


            // theBioFilter refers to the stored table itself, so it and bioFilter[iBioFilter] are
            // the same array.
            theBioFilter = bioFilter[iBioFilter];

        }


        public void initiateBioFilter()
        {
            bioFilter[0] = sfGen.getFilter0();

            bioFilter[1] = sfGen.getFilter1();

            bioFilter[2] = sfGen.getFilter2();

            bioFilter[3] = sfGen.getFilter3();

            bioFilter[4] = sfGen.getFilter4();

            bioFilter[5] = sfGen.getFilter5();

            bioFilter[6] = sfGen.getFilter6();

            bioFilter[7] = sfGen.getFilter7();

            bioFilter[8] = sfGen.getFilter8();

            bioFilter[9] = sfGen.getFilter9();

        }

        public int getBioFilterID()
        {
            return iBioFilter;
        }
        public int getBioFilterSize()
        {
            return theBioFilter.Length;
        }

    }
}
