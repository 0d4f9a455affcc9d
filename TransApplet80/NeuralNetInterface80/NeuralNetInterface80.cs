namespace Peldador.TransApplet80.NeuralNetInterface80
{
    // NeuralNet80's options: useMax keeps only the best area of interest; useMin keeps only the areas
    // whose score reaches the neural filter's threshold.
    public class NeuralNetInterface80
    {
        internal bool useMax = false;
        internal bool useMin = false;

        public void setUseMax(bool b) { useMax = b; }
        public void setUseMin(bool b) { useMin = b; }
    }
}
