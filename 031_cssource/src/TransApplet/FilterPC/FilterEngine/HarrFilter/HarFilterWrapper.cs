/*
 * Runs the train and match steps on the objects held by the base classes and turns every failure
 * into a false result plus a log line. Training needs setTrainImage to succeed before either
 * trainStart overload will call segTrain. Matching needs canMatch, and both setMatchImage and
 * setTrain overwrite it, so it reflects whichever of them ran last. Exceptions from segTrain and
 * search11 are caught, written with appendText and not rethrown.
 */
using System.Drawing;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Peldador.TransApplet80.HarrFilter
{
    class HarrFilterLayer : HarrFilterLayerLow
    {
        public HarrFilterLayer(RichTextBox r)
            : base(r)
        {


        }


        // Returns the boolean value whether the operation succeeded or failed.
        internal bool setTrainImage(Bitmap bTrain)
        {
            if (bTrain == null)
            {
                appendText("Null Train Image\n");
                return false;
            }
            try
            {
                // If setImage throws, canTrain keeps its previous value.
                canTrain = segTrain.setImage(bTrain);
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }

            return canTrain;

        }

        // Returns the boolean value whether the operation succeeded or failed.
        internal bool trainStart()
        {
            if (!canTrain)
            {
                appendText("Set Train Image!\n");
                return false;
            }

            try
            {
                // Runs on the whole train image; the overload below passes a pixel position on to
                // segTrain.start.
                return segTrain.start();
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }
        }

        // Starts a particular section of the image.
        internal bool trainStart(int xImageBitmapPixels, int yImageBitmapPixels)
        {
            if (!canTrain)
            {
                appendText("Set Train Image!\n");
                return false;
            }

            try
            {
                return segTrain.start(xImageBitmapPixels, yImageBitmapPixels);
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }


        }


        // Returns the boolean value whether the operation succeeded or failed.
        internal bool showTrainResult()
        {
            // Returns false when there is no trainer or no training result yet.
            if (segTrain == null) return false;
            if (segTrain.dsKeyHaarFeature_Key == null) return false;

            appendText(segTrain.dsKeyHaarFeature_Key.toString() + "\n");

            return true;
        }


        /// <summary>
        /// Has no null check, unlike showTrainResult.
        /// </summary>
        internal DataStruction_Key_HarrFeature getTrainResults()
        {
            return segTrain.dsKeyHaarFeature_Key;
        }





        //Match() methods


        // Returns the boolean value whether the operation succeeded or failed.
        internal bool setMatchImage(Bitmap bMatch)
        {
            if (bMatch == null)
            {

                appendText("Null Match Image\n");

                return false;
            }

            try
            {
                canMatch = search11.setImage(bMatch);
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }
            return canMatch;
        }

        /// <summary>
        /// A false result here clears canMatch even after a successful setMatchImage, so matchStart
        /// then refuses to run.
        /// </summary>
        internal bool setTrain(DataStruction_Key_HarrFeature dsKeyHaarFeature_Key)
        {
            try
            {
                canMatch = search11.setTrain(dsKeyHaarFeature_Key);
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }
            return canMatch;
        }

        // Returns the boolean value whether the operation succeeded or failed.
        internal bool matchStart()
        {
            if (!canMatch)
            {
                appendText("Set Match Image and Training results!\n");
                return false;
            }
            try
            {
                return search11.start();
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return false;
            }
        }


        /// <summary>
        /// Unlike the other match calls, it has no canMatch check and no exception handling.
        /// </summary>
        internal bool showMatchResult()
        {
            appendText(search11.toString());
            return true;
        }


        /// <summary>
        /// Read together with getresultScore; both return search11's current result lists.
        /// </summary>
        public List<Rectangle> getResultRectangle()
        {
            return search11.resultRectangle;
        }


        public List<int> getresultScore()
        {
            return search11.resultScore;
        }

    }

}
