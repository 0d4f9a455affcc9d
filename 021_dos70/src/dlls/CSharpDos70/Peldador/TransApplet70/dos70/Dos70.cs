/*
 * Builds a set of image-processing components that all write to one shared RichTextBox and exposes
 * a small facade over the batch component. A constructor supplies or creates the display and then
 * calls init. init builds the components in dependency order and passes the same filter, packet
 * and parameter instances into several of them, so they share state. The public methods forward to
 * batch70, and ImageFinderForDos chains open and run.
 */
using System;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.Input80;
using Peldador.TransApplet80.VideoInput80;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.ImagePacket80;
using Peldador.TransApplet80.TransAppletParameters;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ReductionFilter80;
using Peldador.TransApplet80.UnsupervisedFilter80;
using Peldador.TransApplet80.BioFilter80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.NeuralNet80;
using Peldador.TransApplet80.Counting80;
using Peldador.TransApplet80.OutputTracking80;
using Peldador.TransApplet80.TrackingAuto80;
using Peldador.TransApplet80.Analysis80;
using Peldador.TransApplet80.Batch80;
using Peldador.TransApplet80.Helper80;
using System.Windows.Forms;

namespace Peldador.TransApplet80.Dos80
{
    public class Dos70
    {
        internal RichTextBox display;
        public ImageSignature80.ImageSignature80 imageSignature;
        public ImageSignature80.ImageSignature80 imageSignature1;
        public Results_1N results_1N;
        public Input80.Input80 input;
        /// <summary>
        /// Built by its field initializer when the object is created, before either constructor
        /// body runs, and not passed to any component in init.
        /// </summary>
        public VideoInput80.VideoInput80 aviVideo70 = new VideoInput80.VideoInput80();
        public ImageSignatureFilter signatureFilter;
        public ImagePacket80.ImagePacket80 imagePacket;
        public TranaAppletParameters tranAppletPara;
        public ImagePreProcessing80.ImagePreProcessing80 imagePreProcessingFilter;
        public ImageProcessing80.ImageProcessing80 imageProcessingFilter;
        public ReductionFilter80.ReductionFilter80 reductionFilter;
        public UnsupervisedFilter80.UnsupervisedFilter unsupervisedFilter;
        public BioFilter80.BioFilter bioFilter;
        public NeuralFilter80.NeuralFilter neuralFilter;
        public ImageLibrary80.ImageLibrary imageLibrary;
        public NeuralNet80.NeuralNet80 neuralNetFilter;
        public Counting80.Counting80 counting;
        /// <summary>
        /// Field initializers run before the constructor body, so this instance already exists when
        /// init hands it to autoTracking.
        /// </summary>
        public OutputTracking80.OutputTracking80 ott70 = new OutputTracking80.OutputTracking80();
        public TrackingAuto80.TrackingAuto80 autoTracking;
        public Analysis80.Analysis80 analysis;
        public Batch80.Batch80 batch70;
        private MessageWindow msg = null;
        /// <summary>
        /// Starts true and becomes false only when init catches an exception.
        /// </summary>
        private bool status = true;

        public Dos70(RichTextBox display1)
        {
            display = display1;
            // The message window must exist before init runs, because init's catch block writes
            // through it.
            msg = new MessageWindow(display1);
           
            init();
            
        }
        public Dos70()
        {
            // With no caller-supplied box, output collects in this private RichTextBox, which
            // toString can still read back.
            display = new RichTextBox();
            msg = new MessageWindow(display);
            
            init();
           
        }

        /// <summary>
        /// Each constructor here receives objects built on earlier lines, so their order matters.
        /// If any constructor throws, every field assigned after it stays null and the method
        /// returns false.
        /// </summary>
        private bool init()
        {
            try
            {
                imageSignature = new ImageSignature80.ImageSignature80();
                // Both signature objects are separate instances, but only imageSignature is passed
                // to batch70.
                imageSignature1 = new ImageSignature80.ImageSignature80();
                
               
               
                results_1N = new Results_1N80.Results_1N(display);
                input = new Input80.Input80(display);
                imagePacket = new ImagePacket80.ImagePacket80();
                tranAppletPara = new TranaAppletParameters();
                imagePreProcessingFilter = new ImagePreProcessing80.ImagePreProcessing80(display);
                imageProcessingFilter = new ImageProcessing80.ImageProcessing80();
                reductionFilter = new ReductionFilter80.ReductionFilter80();
                // The packet, preprocessing, processing and reduction instances are shared here,
                // so later components that receive signatureFilter work on the same objects.
                signatureFilter = new ImageSignatureFilter80.ImageSignatureFilter(display, imagePacket, imagePreProcessingFilter, imageProcessingFilter, reductionFilter);
                unsupervisedFilter = new UnsupervisedFilter80.UnsupervisedFilter(signatureFilter, display);
                bioFilter = new BioFilter80.BioFilter(signatureFilter, display);
                neuralFilter = new NeuralFilter80.NeuralFilter(signatureFilter, bioFilter, display);
                imageLibrary = new ImageLibrary80.ImageLibrary(display);
                neuralNetFilter = new NeuralNet80.NeuralNet80(display, imagePacket, reductionFilter, signatureFilter, bioFilter, neuralFilter);
                counting = new Counting80.Counting80(display, imageProcessingFilter, reductionFilter);
                autoTracking = new TrackingAuto80.TrackingAuto80(imageProcessingFilter, reductionFilter, ott70, display);
                analysis = new Analysis80.Analysis80(display);
                // Built last because it takes most of the other components. Settings changed later
                // through the public fields reach the batch because it holds these same
                // references.
                batch70 = new Batch80.Batch80(display, imageSignature, results_1N, imagePreProcessingFilter, imageProcessingFilter, reductionFilter, signatureFilter, unsupervisedFilter, bioFilter, neuralFilter, neuralNetFilter, tranAppletPara);
                

            }
            catch (Exception ex)
            {
                // ToString on the exception includes its type, message and stack trace.
                msg.appendText(ex.ToString()+"\n");
                status = false;
                return false;
            }

            return true;
        }



        public bool run()
        {
            return batch70.run();
        }

        public bool open(int i)
        {


            // The index is passed through unchanged, so its meaning is defined by the batch
            // component.
            return batch70.open(i);

        }

        public bool save(int i)
        {
            return batch70.save(i);
        }


        public bool load()
        {
            return batch70.load();
        }

        public bool ImageFinderForDos(int i)
        {
            bool f = true;
            // If open fails, run is never called and the method returns false right away.
            f = open(i);
            if (!f)
            {
                return false;
            }

            // When open succeeds, the result depends only on run.
            return run();
        }


        /// <summary>
        /// This lowercase method does not override Object.ToString. It returns all text written so
        /// far to the shared display, by this class and by every component that received it.
        /// </summary>
        public string toString()
        {
            return display.Text;
        }

        public string getFilePath()
        {
            return batch70.getFilePath();
        }

        /// <summary>
        /// The path is stored by the batch component, so getFilePath reads back what this sets.
        /// </summary>
        public bool setFilePath(string s)
        {
            return batch70.setFilePath(s);
        }




    }


}
