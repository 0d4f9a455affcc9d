/*
 * Builds a run table over an image library whose signatures are sorted by attribute 0. Each run
 * records one distinct attribute-0 value, the list position where it begins and how many items
 * share it. setLibrary fills the table. After that, getTheStart and getTheEnd, and their percent
 * variants, map a value, or a value plus a share of the library size, to a window of list
 * positions that a caller scans instead of the whole list. The arrays are reused between fills, so
 * only the first getN() entries belong to the latest library.
 */
using System;

using System.Collections.Generic;
using System.Windows.Forms;

using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;

namespace Peldador.TransApplet80.MatchingEngineSorted80
{
    public class BinarySearchtable : I_BinarySearchtable
    {
        private long NLibrary;
        private long NArray;
        private long max;
        private long min;
        private bool status = false;

        ImageLibrary lib;
        /// <summary>
        /// Preallocated for 10000 runs. fillSum replaces all three arrays only when the library
        /// holds more signatures than that, since there can never be more runs than signatures.
        /// </summary>
        private long[] sum = new long[10000];
        private long[] start = new long[10000];
        private long[] length = new long[10000];

        public bool setLibrary(ImageLibrary lib1)
        {
            lib = lib1;
            status = fillSum(lib);
            return status;
        }

        public bool fillSum(ImageLibrary testLib)
        {
            long i = 0;
            long n = 0; //total number  of pictures;

            try
            {

                NLibrary = testLib.getNumberOfSigutures();
                if (NLibrary == 0) return false; //no images in the library;
                if (NLibrary > sum.Length)
                {
                    sum = new long[NLibrary];
                    start = new long[NLibrary];
                    length = new long[NLibrary];
                }

                testLib.getList().Reset();
                // The first item opens run 0. Example: values 3,3,5,7,7,7 give sum {3,5,7}, start
                // {0,2,3}, length {2,1,3} and NArray 3.
                long tmp_sum = testLib.getList().CurrentItem().getSignatureAttributes(0);
                sum[i] = tmp_sum;
                start[i] = i;
                length[i] = 1;

                testLib.getList().Advance();

                while (!testLib.getList().EndOfList())
                {

                    n++;
                    tmp_sum = testLib.getList().CurrentItem().getSignatureAttributes(0);
                    // A value below the current run means the list is not ascending; returning
                    // here leaves min, max and NArray as they were.
                    if (tmp_sum < sum[i])
                        return false;  //The List is not sorted!;
                    else if (tmp_sum == sum[i])
                        length[i]++;
                    else
                    { //tmp_sum > sum[i];

                        i++;
                        sum[i] = tmp_sum;
                        // n is the current item's position, so a new run must begin exactly where
                        // the previous run ended.
                        if (n != (start[i - 1] + length[i - 1])) return false;  //The List is not sorted!;
                        start[i] = n;
                        length[i] = 1;
                    }
                    testLib.getList().Advance();
                }//end of while
            }
            catch (Exception e1)
            {
                status = false;
                return false; //Error!;
            }//End of try-catch;

            min = sum[0];
            max = sum[i];
            NArray = i + 1;
            // n is the last position reached, so n + 1 must equal the signature count the library
            // reported.
            if (n + 1 != NLibrary) return false;

            return true;
        }

        public String toString()
        {
            String str;
            long i;

            if (NArray == 0) return "";
            if (sum == null) return "";
            if (start == null) return "";
            if (length == null) return "";

            System.Text.StringBuilder __str = new System.Text.StringBuilder();

            for (i = 0; i < NArray; i++)
            {
                str = "" + sum[i] + "\t" + start[i] + "\t" + length[i] + "\n";
                __str.Append(str);
            }//end of for;

            return __str.ToString();
        }

        public long getmax()
        {
            return max;
        }

        public long getMin()
        {
            return min;
        }

        public long getN()
        {
            return (NArray);
        }

        public long[] getSum()
        {
            return (sum);
        }

        public long[] getStart()
        {
            return (start);
        }

        public long[] getLength()
        {
            return (length);
        }


        private long getIndexStart(long theSum)
        {
            long i = 0;
            long indexPos = 0;

            // Returns the run with the largest value not above theSum, clamped to the first and
            // last run. With sums {3,5,7}, theSum 4 stops the scan at run 1 (value 5), which is
            // not equal, so run 0 is returned.
            if (theSum <= min) return 0;
            if (theSum >= max) return NArray - 1;

            while (sum[i] < theSum) i++;
            if (i == NArray) return NArray - 1;
            if (i == NArray - 1) return NArray - 1;

            // sum[i] is the first run not below theSum; an exact hit keeps that run, otherwise the
            // run before it is used.
            if (sum[i] == theSum) indexPos = i; //start = start;
            else indexPos = i - 1; //start = stop - 1;

            if (indexPos < 0) return 0;
            if (indexPos >= NArray - 1) return NArray - 1;

            return indexPos;

        }

        private long getIndexEnd(long theSum)
        {
            long i = 0;
            long indexPos = 0;

            // Unlike getIndexStart, this keeps the first run not below theSum, so the window ends
            // at or beyond that value: theSum 6 over {3,5,7} gives run 2.
            if (theSum <= min) return 0;
            if (theSum >= max) return NArray - 1;

            while (sum[i] < theSum) i++;
            if (i == NArray) return NArray - 1;
            if (i == NArray - 1) return NArray - 1;

            indexPos = i;

            if (indexPos < 0) return 0;
            if (indexPos >= NArray - 1) return NArray - 1;

            return indexPos;

        }

        public long getTheStart(long theSum)
        {
            long result = start[getIndexStart(theSum)];
            return result;
        }

        public long getTheEnd(long theSum)
        {
            // Yields the position just past the chosen run, capped at the last list position.
            // Example: starts {0,2,3}, lengths {2,1,3} and theSum 5 give 2 + 1 = 3.
            long result = start[getIndexEnd(theSum)] + length[getIndexEnd(theSum)];
            if (result > NLibrary - 1) result = NLibrary - 1;
            return result;
        }

        public long getTheStartXPercent(long theSum, int percent) //(NLibrary*percent/100 + 1)/2
        {
            if (percent >= 100) return 0;
            long start = getTheStart(theSum);
            long stop = getTheEnd(theSum);
            // Half of the given percent of the library size, rounded up: 6 signatures at 50
            // percent give (3 + 1) / 2 = 2 positions of widening below the start, clamped to 0.
            long len = (NLibrary * (long)percent / 100 + 1) / 2;
            long result = start - len;
            if (result < 0) result = 0;
            long result1 = stop + len;
            if (result1 > NLibrary - 1) result1 = NLibrary - 1;
            return result;
        }

        public long getTheEndXPercent(long theSum, int percent)
        {
            // 100 percent or more covers the whole list. Otherwise the end from getTheEnd moves up
            // by the same half-width as in getTheStartXPercent and is capped at NLibrary - 1.
            if (percent >= 100) return NLibrary - 1;
            long start = getTheStart(theSum);
            long stop = getTheEnd(theSum);
            long len = (NLibrary * (long)percent / 100 + 1) / 2;
            long result = start - len;
            if (result < 0) result = 0;
            long result1 = stop + len;
            if (result1 > NLibrary - 1) result1 = NLibrary - 1;
            return result1;
        }


    }//end of Class binarySearchtable
}
