/*
 * Builds four segmenters (connection, histogram, RGB color and HSG color) from the filters and
 * image packet held by an EntryPoint80 script. It hands them to a ModelBasedSegmentsLayer, which
 * runs them over one image or a list of images. Calls on the I_ModelBasedSegments interface go
 * straight to that layer. The layer leaves its merged, sorted matches in script.results_1N and
 * returns them, or returns null when a run fails. The segmenters, the picture box and the helper
 * are kept in internal fields because the layer reads them back through its reference to this
 * object.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Peldador.TransApplet80.ModelBasedSegments
{
    /// <summary>
    /// Implementing Component. 
    /// </summary>
    
    public interface I_ModelBasedSegments {

	    /// <summary>
	    /// Runs every segmenter over each listed file; null comes back when a step throws or when
	    /// no segment is found in any file.
	    /// </summary>
	    Peldador.TransApplet80.Results_1N80.Results_1N getModelSegment(String[] sInput);
        /// <summary>
        /// Single-file form; it returns null only when a step throws, because it skips the
        /// empty-result check of the list form.
        /// </summary>
        Peldador.TransApplet80.Results_1N80.Results_1N getModelSegment(String singleInput);
    }
    
    public class ModelBasedSegments : I_ModelBasedSegments {
    	
    	
        /// <summary>
        /// Image Processing and Image Processing components
        /// </summary>
        /// 
       public   Peldador.TransApplet80.EntryPoint80.EntryPoint80 script;

        /************************************/
        /// <summary>
        /// the Model based layer, based on 
        /// Connection segmentation and segmentation by histogram
        /// </summary>
        /// 

        internal ModelBasedSegmentsLayer abmSeg;

        /*********************************/
        /// <summary>
        /// Helper80 class for the system
        /// </summary>
        /// 
        
        internal Peldador.TransApplet80.Helper80.Helper80 h80;
        
        internal System.Windows.Forms.PictureBox pictureBox4;

        internal Peldador.TransApplet80.ConnectionSegment.ConnectionSegment conSeg;
        internal Peldador.TransApplet80.HistogramSegment.HistogramSegment hSeg;
        internal Peldador.TransApplet80.ColorSegment.ColorSegment colorSeg;
        internal Peldador.TransApplet80.ColorSegment.ColorSegmentHSG colorSegHSI;

        /// <summary>
        /// Passes the same percentage to all four segmenters so they share one area threshold; it
        /// works only after the constructor has built them, since each field is dereferenced here.
        /// </summary>
        public void setAreaThresholdInPercent(int x) {
            conSeg.setAreaThresholdInPercent(x);
            colorSeg.setAreaThresholdInPercent(x);
            colorSegHSI.setAreaThresholdInPercent(x);
            hSeg.setAreaThresholdInPercent(x);
        }
        
        /// <summary>
        /// The script must already hold its filters and image packet, because they are read here;
        /// the layer is built last, after every segmenter exists, and receives this object.
        /// </summary>
        public ModelBasedSegments(System.Windows.Forms.RichTextBox dis,
            System.Windows.Forms.PictureBox pictureBox4a,
            Peldador.TransApplet80.EntryPoint80.EntryPoint80 scripta) {

            script = scripta;

            h80 = new Peldador.TransApplet80.Helper80.Helper80(dis);

            pictureBox4 = pictureBox4a;

            conSeg = new Peldador.TransApplet80.ConnectionSegment.ConnectionSegment(dis,
                script.imageProcessingFilter, script.reductionFilter);

            hSeg = new Peldador.TransApplet80.HistogramSegment.HistogramSegment(dis,
                script.imagePacket,
                script.imagePreProcessingFilter,
                script.imageProcessingFilter, script.reductionFilter);
            // Fixed Min and Max for the histogram segmenter; every run through this object uses
            // these two values.
            hSeg.Min = 3;
            hSeg.Max =97;
                
            colorSeg = new Peldador.TransApplet80.ColorSegment.ColorSegment(dis,
                script.imagePreProcessingFilter, script.imageProcessingFilter, script.reductionFilter);

            colorSegHSI = new Peldador.TransApplet80.ColorSegment.ColorSegmentHSG(dis,
			                                                                       script.imagePreProcessingFilter, script.imageProcessingFilter, script.reductionFilter);



            abmSeg = new ModelBasedSegmentsLayer(this);

        }	// end ModelBasedSegments
        

        
        public Peldador.TransApplet80.Results_1N80.Results_1N getModelSegment(String[] sInput) {

            return abmSeg.getSampleSegment(sInput);
        }	// end getModelSegment


        public Peldador.TransApplet80.Results_1N80.Results_1N getModelSegment(String singleInput) {

            return abmSeg.getSampleSegment(singleInput);
        }	// end getModelSegment

        

    }	// end class ModelBasedSegments

}	// end namespace 
