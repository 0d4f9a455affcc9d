namespace Peldador.PolyApplet80
{
    // The state the ABM's parts share: 023's shell sets the parameters, the trainer (005's variation
    // engine) fills the draw tables and 047's matching engine reads them and writes back the best draw
    // and the advisor figures. A draw is recorded as
    //   bm_order: its number of cells;
    //   bm_aux:   xStart, yStart, xLength, yLength, angle;
    //   bm_index: a (cell, weight 1..9) pair for each of its cells.
    public class GlobalData
    {
        // the neural grid, 100 x 100 until the shell's setRepresentation or setNeuralNet changes it
        public int neuralW = 100, neuralH = 100, N = 10000;

        public int smallTranSegmentx0, smallTranSegmenty0, smallTranSegmentx1, smallTranSegmenty1, smallTranSegmentXstart;
        public int rotationType, translationType, scalingType;
        public int scalingType_ScaleDownFactor = 2, scalingType_ScaleIncrement_Small = 3, scalingType_ScaleIncrement_Original = 1,
            scalingType_TranslationIncrement_Small = 5, scalingType_TranslationIncrement_Original = 1;

        // sensitivity 0..100: the share (%) of the pattern's cells that a draw may leave unexplained;
        // blurring, blurring2: the share (%) of a draw's cells that may miss (blurringType 1: each miss costs a
        // cell); internalweightCut 100: no cut;
        // imagetype: the score of 047's match11 (1: the best draw)
        public int sensitivity = 50, blurring = 10, blurringType = 1, blurring2, blurring2Type, internalweightCut = 100, segmentSize, imagetype = 1;

        public int SetOfSymmetryIndex, bm_SymStart = -1, bm_SymEnd = -1, bm_SymxDim = -1, bm_SymyDim = -1;
        public int bm_SymROI_X, bm_SymROI_Y, bm_SymROI_W, bm_SymROI_H;

        // the best draw of the last match, and the advisor figures
        public int xSegStart, ySegStart, xSegLength, ySegLength, segAngle;
        public int advisorBlurringCount, advisorBlurringSum, advisorIntWeightCount, advisorIntWeightSum, advisorSensitivityCount, advisorSensitivitySum;

        public IntList bm_order = new IntList(), bm_aux = new IntList(), bm_index = new IntList();
    }
}
