/*
 * Public entry point for segment jobs. Every method forwards unchanged to one
 * ImageSignatureFilterSegmentLayer built in the constructor. Each job comes in a one-image form
 * and an array form. The model-based jobs take only images; the sample-based ones also take a
 * sample image. fileName names either the signature library to write or the prefix of the segment
 * image files.
 */
using System;
using System.Windows.Forms;

namespace Peldador.TransApplet80.ImageSignatureFilterSegment80
{
    // The facade: segment signature libraries and segment image files from model-based (046) or
    // sample-based (049 / 050) segmentation, through the script's filters.
    public class ImageSignatureFilterSegment80
    {
        /// <summary>
        /// The display and the script are read by the layer's helpers through this object.
        /// </summary>
        internal RichTextBox d;
        internal EntryPoint80.EntryPoint80 script;
        private ImageSignatureFilterSegmentLayer layer;

        public ImageSignatureFilterSegment80(RichTextBox display, EntryPoint80.EntryPoint80 script1)
        {
            d = display;
            script = script1;
            // d and script must be assigned before this line, because
            // ImageSignatureFilterSegmentLayerLow reads a1.d and a1.script in its own constructor.
            layer = new ImageSignatureFilterSegmentLayer(this);
        }

        public bool getSegmentLibrary_Modelbased(String imageAbsolutePath, String fileName)
        {
            return layer.getSegmentLibrary_Modelbased(imageAbsolutePath, fileName);
        }

        public bool getSegmentLibrary_Modelbased(String[] imageAbsolutePath, String fileName)
        {
            return layer.getSegmentLibrary_Modelbased(imageAbsolutePath, fileName);
        }

        /// <summary>
        /// The sample image is passed through as a path; the layer decides how it is read.
        /// </summary>
        public bool getSegmentLibrary_Samplebased(String imageAbsolutePath, String sampleImageAbsolutePath, String fileName)
        {
            return layer.getSegmentLibrary_Samplebased(imageAbsolutePath, sampleImageAbsolutePath, fileName);
        }

        public bool getSegmentLibrary_Samplebased(String[] imageAbsolutePath, String sampleImageAbsolutePath, String fileName)
        {
            return layer.getSegmentLibrary_Samplebased(imageAbsolutePath, sampleImageAbsolutePath, fileName);
        }

        // fileName is the prefix of the segment images: a folder ends with its separator
        public bool getImageFiles_Modelbased(String imageAbsolutePath, String fileName)
        {
            return layer.getImageFiles_Modelbased(imageAbsolutePath, fileName);
        }

        public bool getImageFiles_Modelbased(String[] imageAbsolutePath, String fileName)
        {
            return layer.getImageFiles_Modelbased(imageAbsolutePath, fileName);
        }

        public bool getImageFiles_Samplebased(String imageAbsolutePath, String sampleImageAbsolutePath, String fileName)
        {
            return layer.getImageFiles_Samplebased(imageAbsolutePath, sampleImageAbsolutePath, fileName);
        }

        public bool getImageFiles_Samplebased(String[] imageAbsolutePath, String sampleImageAbsolutePath, String fileName)
        {
            return layer.getImageFiles_Samplebased(imageAbsolutePath, sampleImageAbsolutePath, fileName);
        }
    }
}
