namespace Peldador.TransApplet80.MatchingEngineTrainingBF80
{
    // Per-attribute bio-filter bounds: absolute radius, relative radius (%), and the bound type
    // (3: the attribute was never seen in training and is not compared).
    public class BioFilterWeights
    {
        public int[] radius, relativeRadius, type;

        internal BioFilterWeights(int n)
        {
            radius = new int[n];
            relativeRadius = new int[n];
            type = new int[n];
        }
    }
}
