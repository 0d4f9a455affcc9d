/*
 * Phase 2 of segmentation: it takes the boxes a phase-1 run left in script.results_1N and turns
 * them into a signature library or into cropped image files. ModelBasedSegment and
 * ABMBasedSegmentN produce phase 1; each replaces script.results_1N with its segmenter's result
 * and treats non-null as success. SegmentPostProcessing copies boxes between script.results_1N and
 * its own rTemp, stamping every row with one source image's ID, name and folder. All helpers hold
 * this layer object and share its script and display through it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldador.TransApplet80.ImageSignatureFilterSegment80
{
    // Phase 2, after a phase-1 segmentation has left its boxes in script.results_1N: a signature
    // library of the boxes, or the boxes' images.
    internal class ImageSignatureFilterSegmentLayerLow
    {
        internal ImageSignatureFilterSegment80 a;
        internal EntryPoint80.EntryPoint80 script;
        internal bool canPrint = false;
        internal Results_1N80.Results_1N rTemp;
        internal SegmentPostProcessing postP;
        internal ModelBasedSegment modelbasedSeg;
        internal ABMBasedSegment abmSeg;
        internal ABMBasedSegmentN abmSegN;
        private Helper80.Helper80 h80;

        /// <summary>
        /// script is copied from a1 before the helpers are created, because they read f.script.
        /// ABMBasedSegment and the image saver take the derived type, so these casts require the
        /// object to be an ImageSignatureFilterSegmentLayer; a plain instance of this class would
        /// make the cast throw.
        /// </summary>
        internal ImageSignatureFilterSegmentLayerLow(ImageSignatureFilterSegment80 a1)
        {
            a = a1;
            script = a1.script;
            h80 = new Helper80.Helper80(a1.d);
            postP = new SegmentPostProcessing(this);
            modelbasedSeg = new ModelBasedSegment(this);
            abmSeg = new ABMBasedSegment((ImageSignatureFilterSegmentLayer)this);
            abmSegN = new ABMBasedSegmentN(this);
        }

        /// <summary>
        /// Messages go through a Helper80 made on the same display as the facade.
        /// </summary>
        internal void appendText(string s) { h80.appendText(s); }
        internal void setText(string s) { h80.setText(s); }

        // one signature a box, ID = the image's ID and the box's number, written as a library
        internal bool Tagging_1_to_1_Layer2_start(string fileName)
        {
            Results_1N80.Results_1N r = script.results_1N;
            ImageLibrary80.ImageLibrary lib = new ImageLibrary80.ImageLibrary(a.d);
            // Each box becomes its own signature, even when several boxes come from one file, and
            // the file is opened again for every box. The suffix is the row's index in results_1N,
            // not a count within the image: ID "img7" on row 3 gives "img7_3".
            for (int i = 0; i < r.getNumberOfMatches(); i++)
            {
                // The Bitmap is disposed once the signature is taken. X, Y, W and H are stored as
                // strings in the result and parsed back here, so a row with a non-integer value
                // throws FormatException.
                using (Bitmap b = new Bitmap(r.getImagePath(i) + r.getImageName(i)))
                    lib.addSignature(script.signatureFilter.getSignature(b, r.getImagePath(i), r.getImageName(i), r.getImageID(i) + "_" + i,
                        int.Parse(r.getX(i)), int.Parse(r.getY(i)), int.Parse(r.getW(i)), int.Parse(r.getH(i))));
            }
            // A failed backup returns false without a message from this method.
            if (!lib.backup(fileName)) return false;
            appendText(lib.getNumberOfSigutures() + " segment signatures written to " + fileName + "\n");
            return true;
        }

        /// <summary>
        /// 1:N tagging writes exactly the same library as 1:1.
        /// </summary>
        internal bool Tagging_1_to_N_Layer2_start(string fileName)
        {
            return Tagging_1_to_1_Layer2_start(fileName);
        }

        // the boxes' images, named fileName + ID_x_y_w_h.jpg
        internal bool Image_1_to_1_Layer2_start(string fileName)
        {
            Results_1N80.Results_1N r = script.results_1N;
            int n = r.getNumberOfMatches();
            // Six parallel arrays, one entry per box, indexed exactly as the rows of results_1N.
            string[] paths = new string[n], IDs = new string[n], xs = new string[n], ys = new string[n], ws = new string[n], hs = new string[n];
            for (int i = 0; i < n; i++)
            {
                // The full image path is the stored folder plus the name. The concatenation gives
                // a valid path only when the stored folder ends with its separator.
                paths[i] = r.getImagePath(i) + r.getImageName(i);
                IDs[i] = r.getImageID(i) + "_" + i;
                xs[i] = r.getX(i); ys[i] = r.getY(i); ws[i] = r.getW(i); hs[i] = r.getH(i);
            }
            // The saver is created per call and gets the prefix fileName to name the files.
            return new SaveImageSegmentTOFiles((ImageSignatureFilterSegmentLayer)this).getSegmentImage(paths, IDs, xs, ys, ws, hs, fileName);
        }
    }

    // script.results_1N's boxes, stamped with the source image's ID, name and folder
    internal class SegmentPostProcessing
    {
        private ImageSignatureFilterSegmentLayerLow f;
        internal Results_1N80.Results_1N rTemp;

        internal SegmentPostProcessing(ImageSignatureFilterSegmentLayerLow f1) { f = f1; }

        /// <summary>
        /// Fills rTemp from the current script.results_1N. Success is the getStatus of the new
        /// copy.
        /// </summary>
        internal bool Segment_From_Results_to_rTemp(string sourceImage)
        {
            rTemp = copy(f.script.results_1N, sourceImage);
            return rTemp.getStatus();
        }

        /// <summary>
        /// The reverse copy: script.results_1N is replaced by a restamped copy of rTemp. This
        /// relies on Segment_From_Results_to_rTemp having filled rTemp earlier.
        /// </summary>
        internal bool Segment_NoGenerateTwoFiles_From_rTemp_to_Results(string sourceImage)
        {
            f.script.results_1N = copy(rTemp, sourceImage);
            return f.script.results_1N.getStatus();
        }

        /// <summary>
        /// Only ID, name, path, score and the box are carried over. Every row gets the same ID,
        /// name and folder, derived by Helper80 from sourceImage, whatever image the row named
        /// before.
        /// </summary>
        private static Results_1N80.Results_1N copy(Results_1N80.Results_1N from, string sourceImage)
        {
            // A Helper80 without a display is enough here, because only its file-name helpers are
            // used.
            Helper80.Helper80 h = new Helper80.Helper80(null);
            Results_1N80.Results_1N to = new Results_1N80.Results_1N();
            for (int i = 0; i < from.getNumberOfMatches(); i++)
            {
                to.addImageID(h.getIDFromFileName(h.getFileName(sourceImage)));
                to.addImageName(h.getFileName(sourceImage));
                to.addImagePath(h.getDirectory(sourceImage));
                to.addScore(from.getScore(i));
                to.addX(from.getX(i)); to.addY(from.getY(i)); to.addW(from.getW(i)); to.addH(from.getH(i));
            }
            return to;
        }
    }

    // phase 1 with 046's model-based segments
    internal class ModelBasedSegment
    {
        private ImageSignatureFilterSegmentLayerLow f;

        internal ModelBasedSegment(ImageSignatureFilterSegmentLayerLow f1) { f = f1; }

        internal bool startSingle_AsPhase1(string image)
        {
            // A new ModelBasedSegments with a hidden PictureBox is built for each call. Its result
            // becomes the shared phase-1 result, and null means failure.
            f.script.results_1N = new ModelBasedSegments.ModelBasedSegments(f.a.d, new PictureBox(), f.script).getModelSegment(image);
            return f.script.results_1N != null;
        }

        internal bool start_AsPhase1(string[] images, string fileName)
        {
            // The array form segments every image into one result.
            f.script.results_1N = new ModelBasedSegments.ModelBasedSegments(f.a.d, new PictureBox(), f.script).getModelSegment(images);
            return f.script.results_1N != null;
        }
    }

    // phase 1 with 050's sample segments over several images
    internal class ABMBasedSegmentN
    {
        private ImageSignatureFilterSegmentLayerLow f;

        internal ABMBasedSegmentN(ImageSignatureFilterSegmentLayerLow f1) { f = f1; }

        internal bool start_As_Phase1(string[] images, string sampleImage)
        {
            // The sample Bitmap is disposed as soon as getSampleSegment returns.
            using (Bitmap sample = new Bitmap(sampleImage))
                f.script.results_1N = new SampleSegments.SampleSegments(f.a.d, new PictureBox(), f.script).getSampleSegment(images, sample);
            return f.script.results_1N != null;
        }
    }
}
