/*
 * Builds the ten index tables that serve as signature filters, each returned as a fresh int array.
 * Filters 0 and 1 hold ten hand-picked indices. Filters 2 to 9 hold the identity run 0..n-1, with
 * n rising from 30 to 100 in steps of ten. The layer data class stores these arrays, and the
 * attributor passes each entry to the attribute source, so each entry is an attribute index and
 * each array length is the signature length.
 */
namespace Peldador.TransApplet80.VideoSignatureGenerator80
{
    class SigantureFilterGenerator
    {

        public SigantureFilterGenerator()
        {
        }


        /// <summary>
        /// Slots 0 to 2 come from the loop and the rest are set by hand, giving the ten values in
        /// the comment below.
        /// </summary>
        internal int[] getFilter0()
        {
            int[] iarr = new int[10];


            //        {  0,    1,    2,   11,  12,   19,  20,   33,  34,   42  };



            for (int i = 0; i < 3; i++)
            {
                iarr[i] = i;
            }

            iarr[3] = 11;
            iarr[4] = 12;
            iarr[5] = 19;
            iarr[6] = 20;
            iarr[7] = 33;
            iarr[8] = 34;
            iarr[9] = 42;


            return iarr;
        }


        /// <summary>
        /// Same as filter 0 except slots 5 and 6, which hold 9 and 10 instead of 19 and 20, so this
        /// table is not in ascending order.
        /// </summary>
        internal int[] getFilter1()
        {
            int[] iarr = new int[10];

            for (int i = 0; i < 3; i++)
            {
                iarr[i] = i;
            }

            iarr[3] = 11;
            iarr[4] = 12;
            iarr[5] = 9;
            iarr[6] = 10;
            iarr[7] = 33;
            iarr[8] = 34;
            iarr[9] = 42;


            return iarr;
        }


        /// <summary>
        /// Identity table of 30 entries, with iarr[i] == i, so the signature takes the first 30
        /// attributes in order. getFilter3 to getFilter9 follow the same pattern with lengths 40 to
        /// 100.
        /// </summary>
        internal int[] getFilter2()
        {
            int[] iarr = new int[30];

            for (int i = 0; i < iarr.Length; i++)
            {
                iarr[i] = i;
            }

            return iarr;
        }



        internal int[] getFilter3()
        {
            int[] iarr = new int[40];

            for (int i = 0; i < iarr.Length; i++)
            {
                iarr[i] = i;
            }

            return iarr;
        }



        internal int[] getFilter4()
        {
            int[] iarr = new int[50];

            for (int i = 0; i < iarr.Length; i++)
            {
                iarr[i] = i;
            }

            return iarr;
        }



        internal int[] getFilter5()
        {
            int[] iarr = new int[60];

            for (int i = 0; i < iarr.Length; i++)
            {
                iarr[i] = i;
            }

            return iarr;
        }

        internal int[] getFilter6()
        {
            int[] iarr = new int[70];

            for (int i = 0; i < iarr.Length; i++)
            {
                iarr[i] = i;
            }

            return iarr;
        }


        internal int[] getFilter7()
        {
            int[] iarr = new int[80];

            for (int i = 0; i < iarr.Length; i++)
            {
                iarr[i] = i;
            }

            return iarr;
        }



        internal int[] getFilter8()
        {
            int[] iarr = new int[90];

            for (int i = 0; i < iarr.Length; i++)
            {
                iarr[i] = i;
            }

            return iarr;
        }

        internal int[] getFilter9()
        {
            int[] iarr = new int[100];

            for (int i = 0; i < iarr.Length; i++)
            {
                iarr[i] = i;
            }

            return iarr;
        }



       
    }
}
