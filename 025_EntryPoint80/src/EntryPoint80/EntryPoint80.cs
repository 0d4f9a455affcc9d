/*
 * Builds one shared filter graph around a single display box. The constructor creates the filters
 * in dependency order: the packet, pre-processing, processing and reduction filters come first,
 * because the signature filter takes them. The unsupervised, bio and neural filters each take that
 * same signature filter instance. Every stage is a public field, so a caller reaches and
 * configures any filter through one object. setSignatureType only forwards its value to the neural
 * filter.
 */
using System.Windows.Forms;

namespace Peldador.TransApplet80.EntryPoint80
{
    // The "script" object: the whole filter graph, built as 021's Dos70.init builds it.
    public class EntryPoint80
    {
        public ImagePacket80.ImagePacket80 imagePacket;
        public ImagePreProcessing80.ImagePreProcessing80 imagePreProcessingFilter;
        public ImageProcessing80.ImageProcessing80 imageProcessingFilter;
        public ReductionFilter80.ReductionFilter80 reductionFilter;
        public ImageSignatureFilter80.ImageSignatureFilter signatureFilter;
        public UnsupervisedFilter80.UnsupervisedFilter unsupervisedFilter;
        public BioFilter80.BioFilter bioFilter;
        public NeuralFilter80.NeuralFilter neuralFilter;
        public NeuralNet80.NeuralNet80 neuralNetFilter;
        public TransAppletParameters.TranaAppletParameters tranAppletPara;
        public ImageSignature80.ImageSignature80 imageSignature;
        public Results_1N80.Results_1N results_1N;

        /// <summary>
        /// The order of these lines is required: each constructor receives fields assigned above
        /// it, and a field not yet assigned is still null. The instances are shared, not copied per
        /// filter. For example, the neural net gets the same reduction filter, signature filter,
        /// bio filter and neural filter objects the lines above created, so a setting changed
        /// through one field is visible to every filter holding that object.
        /// </summary>
        public EntryPoint80(RichTextBox display)
        {
            imagePacket = new ImagePacket80.ImagePacket80();
            imagePreProcessingFilter = new ImagePreProcessing80.ImagePreProcessing80(display);
            imageProcessingFilter = new ImageProcessing80.ImageProcessing80();
            reductionFilter = new ReductionFilter80.ReductionFilter80();
            signatureFilter = new ImageSignatureFilter80.ImageSignatureFilter(display, imagePacket, imagePreProcessingFilter, imageProcessingFilter, reductionFilter);
            unsupervisedFilter = new UnsupervisedFilter80.UnsupervisedFilter(signatureFilter, display);
            bioFilter = new BioFilter80.BioFilter(signatureFilter, display);
            neuralFilter = new NeuralFilter80.NeuralFilter(signatureFilter, bioFilter, display);
            neuralNetFilter = new NeuralNet80.NeuralNet80(display, imagePacket, reductionFilter, signatureFilter, bioFilter, neuralFilter);
            tranAppletPara = new TransAppletParameters.TranaAppletParameters();
            imageSignature = new ImageSignature80.ImageSignature80();
            results_1N = new Results_1N80.Results_1N(display);
        }

        // 1: signatures and results with key words
        public void setSignatureType(int x)
        {
            // Only the neural filter is called from here. The value 1 selects the key-word form
            // described above.
            neuralFilter.setSignatureType(x);
        }
    }
}
