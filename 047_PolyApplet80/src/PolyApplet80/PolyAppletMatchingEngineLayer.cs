/*
 * Holds the shared settings for the matching layer and scores how alike two character arrays are.
 * PolyAppletMatchingEngineLayerData groups the filter switches, a cut percentage and a single
 * SignatureWeight. SignatureWeight gives two scores: a negated sum of per-element distances, and a
 * score from the unsupervised filter's one-to-one match of two image signatures built from the
 * arrays. Diagnostic text goes through Helper80.
 */
using System;
using System.Windows.Forms;
using Peldador.TransApplet80.NNSignatureGenerator80;
using Peldador.TransApplet80.Helper80 ;
using Peldador.TransApplet80.ImageSignature80 ;
using Peldador.TransApplet80.SmallSegment80 ;
using Peldador.TransApplet80.UnsupervisedFilter80;
using Peldador.TransApplet80.BioFilter80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.NeuralFilter80;


namespace Peldador.PolyApplet80
{
    class PolyAppletMatchingEngineLayerData  
    {
        internal bool useNNUSFilter;
        internal bool useNNBioFilter;
        internal bool useNNNeuralFilter;
        internal Helper80 h80; 
        internal GlobalData gd;
 
        internal WeightClass wt ;
        internal SignatureWeight sw; 

        internal bool canPrint ;
        internal Overlap ov = new Overlap();
        /// <summary>
        /// Defaults to 90 unless a caller changes it.
        /// </summary>
        internal int percentCut= 90;

        public PolyAppletMatchingEngineLayerData(Helper80 h80a, GlobalData gd )  
        {
            this.gd = gd;
            wt = new WeightClass();
            h80 = h80a;
            sw = new SignatureWeight(h80a);
        }
        internal void appendText(String s)
        {
            h80.appendText(s); 
        }
    }


    public class SignatureWeight
    {
       internal Helper80 h80; 
        NNSignatureGenerator80 sigGen;
        internal UnsupervisedFilter nnusFilter;
        internal BioFilter  nnbioFilter; 
        internal NeuralFilter nnneuralFilter;

        Results_1N nnResults;
        bool canPrint;
        /// <summary>
        /// This off-screen text box is shared by the generator and all three filters as their
        /// output target.
        /// </summary>
        RichTextBox richTextBox1 = new RichTextBox();
        public SignatureWeight(Helper80 h80a)
        {
            h80 = h80a; 
            try
            {
            sigGen = new NNSignatureGenerator80(richTextBox1);
            nnusFilter = new UnsupervisedFilter(richTextBox1);
            nnusFilter.setThreshold(0);
            nnusFilter.setUnsupervisedFilterFaultScale(50);
            nnbioFilter = new BioFilter(richTextBox1);
            // The neural filter is built around the bio filter, so the bio filter must exist
            // first.
            nnneuralFilter = new NeuralFilter(nnbioFilter, richTextBox1);
            }
            catch (Exception e)
            {
                // If any constructor throws, the fields after it stay null and later calls that
                // use them will fail.
                appendText(e.ToString() +  "\n");
            }

        }

        /// <summary>
        /// Each element adds its character-code distance divided by 10 with integer truncation, so
        /// small gaps count as nothing. For example, 'a' (97) against '0' (48) adds 49/10 = 4,
        /// while '9' against '0' adds 9/10 = 0. The result is never positive, and 0 means the
        /// arrays are closest.
        /// </summary>
        internal long simpleContribution(char[] A, char[] B, int NElement, long BWeight)
        {

            int sum1 = 0;

            for (int k = 0; k < NElement; k++)
            {
                sum1 += Math.Abs(A[k] - B[k]) / 10;

            }
            if (canPrint)
            {
                appendText("" + sum1 + "\n");
            }
            return -sum1;
        }
   
        public  long signatureContribution(char[] A, char[] B, int NElement)
        {

            int ag, bg;
            int j;
            // NElement must not exceed either array's length, or the copy loops throw
            // IndexOutOfRangeException.
            int[] x = new int[A.Length];
            int[] y = new int[B.Length];
            ag = 0;
            for (j = 0; j < NElement; j++)
            {
                x[j] = A[j];
                // Counts every code above '0', so letters and punctuation with higher codes are
                // counted as well as '1' to '9'.
                if (A[j] > '0')
                {
                    ag++;
                }
            }
            bg = 0;
            for (j = 0; j < NElement; j++)
            {
                y[j] = B[j];
                if (B[j] > '0')
                {
                    bg++;
                }
            }

            ImageSignature80 sigA = sigGen.getSignature(x, NElement, ag);
            ImageSignature80 sigB = sigGen.getSignature(y, NElement, bg);

            if (canPrint)
            {
                appendText("A signature = " + sigA.toString() + "\n");
            }
            if (canPrint)
            {
                appendText("B signature = " + sigB.toString() + "\n");
            }

            nnResults = nnusFilter.findMatch11(sigA, sigB);

            // The score comes back as a string; Int64.Parse throws if it is not a whole number.
            if (canPrint && nnResults.getStatus())
            {
                appendText("" + Int64.Parse(nnResults.getScore(0)) + "\n\n");
            }
            if (nnResults.getStatus())
            {
                return (Int64.Parse(nnResults.getScore(0)));
            }
            // When the filter reports a failed match, the contribution is 0.
            return 0;
        }
   

        internal void appendText( String s) 
        {
            h80.appendText(s); 
        }

        internal void setText(String s)
        {
            h80.setText(s); 
        }
    }
}
