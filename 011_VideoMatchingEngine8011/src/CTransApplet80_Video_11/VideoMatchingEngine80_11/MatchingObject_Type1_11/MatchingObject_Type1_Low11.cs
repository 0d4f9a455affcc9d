/*
 * Helper routines for a matching object: cutting one row out of a flat row-major int array,
 * writing up to 100 values to the output helper, and taking the integer mean and the mean absolute
 * deviation. The constructor stores the output helper and the shared Parameters object.
 */
using System;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.VideoMatchingEngine80
{
    class MatchingObject_Type1_Low11
    {
        internal Helper80.Helper80 h80;
        internal Parameters Parameter;

        internal MatchingObject_Type1_Low11(Helper80.Helper80 h801, Parameters Parameter1)
        {
            h80 = h801;
            Parameter = Parameter1;
        }

        /// <summary>
        /// Copies NUnknownArray values that start at trackIndex * MUnknownASrray. For example,
        /// trackIndex 2 with a stride of 5 and a count of 3 copies elements 10, 11 and 12. A null
        /// source or an index past the end raises an exception, which is caught, and the method
        /// returns null.
        /// </summary>
        internal int[] getOneTrack(int[] unknownArray, int trackIndex, int NUnknownArray, int MUnknownASrray)
        {
            try
            {
                int[] aOneTrack = new int[NUnknownArray];
                for (int i = 0; i < NUnknownArray; i++)
                {
                    aOneTrack[i] = unknownArray[trackIndex * MUnknownASrray + i];
                }
                return aOneTrack;
            }
            catch (Exception)
            {
                return null;
            }
        }
        protected bool printArray(int[] a, Helper80.Helper80 h80)
        {
            if (a == null)
            {
                return false;
            }
            // Stops after 100 values, so long arrays print only their first 100 entries.
            for (int i = 0; i < a.Length && i < 100; i++)
            {
                h80.appendText("" + a[i] + " ");
            }
            h80.appendText("\n");


            return true;
        }
        /// <summary>
        /// Returns -1 for a null or empty array. Integer division truncates, so {1, 2} gives 1.
        /// </summary>
        internal int avg(int[] a)
        {
            if (a == null)
            {
                return -1;
            }
            if (a.Length == 0)
            {
                return -1;
            }
            int sum = 0;
            for (int i = 0; i < a.Length; i++)
            {
                sum += a[i];
            }

            return sum / a.Length;
        }
        /// <summary>
        /// Mean absolute deviation about the truncated mean. For example, {1, 2, 6} has an average
        /// of 3, deviations of 2, 1 and 3, a sum of 6 and a result of 2.
        /// </summary>
        protected int L1_deviation(int[] a)
        {
            if (a == null)
            {
                return -1;
            }
            if (a.Length == 0)
            {
                return -1;
            }
            int mu = avg(a);
            // An average of -1 is taken as failure even when it is the real mean, as in {-1, -1}.
            if (mu == -1)
            {
                return -1;
            }
            int sum = 0;

            for (int i = 0; i < a.Length; i++)
            {
                sum += System.Math.Abs(a[i] - mu);
            }

            return sum / a.Length;
        }
    }
}
