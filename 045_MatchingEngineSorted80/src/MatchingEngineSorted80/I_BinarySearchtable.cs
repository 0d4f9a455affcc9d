/*
 * Declares an internal contract for an index table built from an image library. It exposes
 * minimum, maximum and count values, three Int64 arrays, and start and end lookups for a given
 * sum, plain or with an Int32 percent.
 */
using System;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.ImageSignature80;

namespace Peldador.TransApplet80.MatchingEngineSorted80 {
	internal interface I_BinarySearchtable {
        /// <summary>
        /// set up the index table: sum() index to start, start[], length[]
        /// </summary>
        bool setLibrary(ImageLibrary lib);
        Int64 getmax();
        Int64 getMin();
        Int64 getN();
        /// <summary>
        /// The sum, start and length arrays come back as three separate Int64 arrays.
        /// </summary>
        Int64[] getSum();
        Int64[] getStart();
        Int64[] getLength();
        Int64 getTheStart(Int64 theSum);
        Int64 getTheEnd(Int64 theSum);
        Int64 getTheStartXPercent(Int64 theSum, Int32 percent);
        Int64 getTheEndXPercent(Int64 theSum, Int32 percent);
	}
}
