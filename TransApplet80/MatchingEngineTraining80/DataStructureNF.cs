/*
 * Holds, per attribute, a max and a min curve of sample points over the signature sum, plus the
 * observed sum range (xMin, xMax) and a pair count (size). DataStructureNF owns one
 * DataStructureNFGapCell per attribute, and each gap cell owns two DataStructureNFSingleCell point
 * lists. Callers reach the arrays through getGap and either overwrite them in place or replace
 * them with setDataX and setDataY. getYMax reads the max curve by linear interpolation and clamps
 * to the end values outside the first and last x.
 */
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.MatchingEngineTraining80
{
    // Per attribute, a max and a min curve of nQuantization (x, y) points over the signature sum
    // (attribute 0, 0..10000): how far two matching signatures may differ at that sum.
    // 052's "p-file" is its text form.
    public class DataStructureNF
    {
        /// <summary>
        /// Upper end of the default x points and the default xMax, so an untrained attribute spans
        /// sums 0..10000.
        /// </summary>
        internal const int SUM_RANGE = 10000;
        private MessageWindow msg;
        /// <summary>
        /// N starts as the attribute count, but setN changes only this value and leaves the array
        /// lengths at the constructor's count; size is only stored and returned here.
        /// </summary>
        private int N, size;
        private int[] xMin, xMax;
        private DataStructureNFGapCell[] gaps;

        public DataStructureNF(int nAttributes, int nQuantization, MessageWindow msg1)
        {
            msg = msg1;
            N = nAttributes;
            xMin = new int[nAttributes];
            xMax = new int[nAttributes];
            gaps = new DataStructureNFGapCell[nAttributes];
            for (int i = 0; i < nAttributes; i++)
            {
                gaps[i] = new DataStructureNFGapCell(nQuantization);
                // xMin stays 0, so before training each attribute's range is the whole
                // 0..SUM_RANGE.
                xMax[i] = SUM_RANGE;
            }
        }

        public void setN(int n) { N = n; }
        public int getN() { return N; }
        public void setSize(int s) { size = s; }
        public int getSize() { return size; }
        public void setXMin(int i, int v) { xMin[i] = v; }
        public void setXMax(int i, int v) { xMax[i] = v; }
        public int getXMin(int i) { return xMin[i]; }
        public int getXMax(int i) { return xMax[i]; }
        public DataStructureNFGapCell getGap(int attribute) { return gaps[attribute]; }

        // the max curve of the attribute at x = sum, interpolated between its points
        public int getYMax(int attribute, int sum)
        {
            int[] x = gaps[attribute].getMax().getDataX();
            int[] y = gaps[attribute].getMax().getDataY();
            // Needs x ascending and y at least as long as x, because y is indexed by the position
            // found in x.
            if (sum <= x[0]) return y[0];
            for (int j = 1; j < x.Length; j++)
                if (sum <= x[j])
                    return x[j] == x[j - 1] ? y[j] : y[j - 1] + (y[j] - y[j - 1]) * (sum - x[j - 1]) / (x[j] - x[j - 1]);
            // A sum past the last x keeps the last point's value.
            return y[y.Length - 1];
        }
    }

    public class DataStructureNFGapCell
    {
        private DataStructureNFSingleCell max, min;

        internal DataStructureNFGapCell(int nQuantization)
        {
            max = new DataStructureNFSingleCell(nQuantization);
            min = new DataStructureNFSingleCell(nQuantization);
        }

        public DataStructureNFSingleCell getMax() { return max; }
        public DataStructureNFSingleCell getMin() { return min; }
    }

    // nQuantization points, x evenly over the sum range to begin with
    public class DataStructureNFSingleCell
    {
        private int[] dataX, dataY;

        internal DataStructureNFSingleCell(int nQuantization)
        {
            dataX = new int[nQuantization];
            dataY = new int[nQuantization];
            for (int j = 0; j < nQuantization; j++)
                dataX[j] = nQuantization == 1 ? 0 : j * DataStructureNF.SUM_RANGE / (nQuantization - 1);
        }

        /// <summary>
        /// Both setters replace the array reference rather than copying into it.
        /// </summary>
        public void setDataX(int[] x) { dataX = x; }
        public void setDataY(int[] y) { dataY = y; }
        public int[] getDataX() { return dataX; }
        public int[] getDataY() { return dataY; }
    }
}
