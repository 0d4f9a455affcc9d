/*
 * Matches a key bitmap against a source bitmap one segment at a time, using steps from the base
 * layer in a fixed order: scale initialization, the key signature, then for each entry of xArray a
 * segment signature and a neural-filter match. A segment is recorded through loopResult when its
 * match result reports success. After the loop, when more than one match has been gathered,
 * matches on the same image that overlap too much are reduced to one. A failing step writes a
 * numbered message and returns null, and exceptions are logged and also return null.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.Results_1N80;
namespace Peldador.TransApplet80.HarrSegment
{
    class HarrSegmentLayer : HarrSegmentLayerLow
    {
        /// <summary>
        /// Holds the key-sorted copy of the results while overlaps are removed. It stays set after
        /// getRidOffOverlaps returns.
        /// </summary>
        internal Results_1N tempSort = null;
        /// <summary>
        /// Overlap percentage above which a later match is dropped. The comparison is strict, so an
        /// overlap of exactly 80 is kept.
        /// </summary>
        int percentCut = 80;
        public HarrSegmentLayer(RichTextBox r)        
            : base(r)
        {
        }
        internal Results_1N match11(Bitmap bKey, Bitmap bSource,
                     string ID, string path, string name)
        {
            return null;
        }

        internal Results_1N match11(Bitmap bKey, Bitmap bSource,
                     string ID, string path, string name, PictureBox p)
        {
            try
            {
                bool status;

// The neural filter must be attached through setNeuralFilter before matching; without it no
// initialization is attempted.
if(nnf == null) {
                    appendText("0. No NeuralFilter Filter!\n");
                    return null;
}

                status = initWithRepectToScale(bKey, bSource);

if(!(status)) {
                    appendText("1. Initialization Fails!\n");
                    return null;
}

                status = keySignature(bKey);

if(!(status)) {
                    appendText("2. Key signature Fails!\n");
                    return null;
}

                // xArray.Length sets how many segments are visited.
                for (int i = 0; i < xArray.Length; i++)
                {

if(!(status)) {
                        appendText("3. Loop Initialization Fails!\n");
                        return null;
}

                    status = getCurrentSignaturesLarge(i, p, bSource);

if(!(status)) {
                        appendText("4. NeuralFilter Signature " + i + " of " 
                        + xArray.Length + " Fails!\n");
                        return null;
}

                    status = matchCurrentSegment_NeuralFilter(i);

if(!(status)) {
                        appendText("4. Match segment " + i + " Fails!\n");
                        return null;
}

// A null match result is only logged and the loop goes on to the next segment, so one empty
// segment does not abort the run.
if(temp_1N == null) {
                        appendText("Null Results!\n");
}
else 
                    if(temp_1N.getStatus())
                    {
                        
                        status = loopResult(i, ID, path, name);
if(!(status)) {
                            appendText("5. Loop Result Fails!\n");
                            return null;
}
                    }

                }// end for

// With zero or one match there is nothing to compare, so the result is returned unchanged.
if(results_1N == null) return results_1N;

if(results_1N.getNumberOfMatches() == 0) return results_1N;

                if (results_1N.getNumberOfMatches() == 1)
                {
                    return results_1N;
                }
                
                // delete overlaps
                status = getRidOffOverlaps();

                return results_1N;               
            }
            catch (Exception e)
            {
                // Exceptions are logged as text and turned into null, the same value a failed step
                // returns.
                appendText(e.ToString() + "\n");
                return null;
            }
        }
        /// <summary>
        /// Sorts the matches by their keys, then rebuilds results_1N greedily. The first sorted
        /// entry is always kept. Each later entry is kept only if its overlap with every kept entry
        /// on the same image name is at most percentCut. The sort order therefore decides which of
        /// two overlapping boxes survives. Example: kept (0,0,10,10) and candidate (1,0,10,10) on
        /// the same image overlap by 9×10=90 of the larger area 100, which is 90% &gt; 80, so the
        /// candidate is dropped.
        /// </summary>
        private bool getRidOffOverlaps()
        {
            try
            {
                // All matches are held in tempSort, so results_1N can be replaced by an empty list
                // and refilled from it.
                tempSort = null;
                tempSort = results_1N.sortWithKeys();
                results_1N = null;                
                results_1N = new Results_1N();
                int i = 0;
                // Every field is added in the same order for each entry so the parallel lists in
                // Results_1N stay aligned by index.
                results_1N.addScore(tempSort.getScore(0));
                results_1N.addX(tempSort.getX(0));
                results_1N.addY(tempSort.getY(0));
                results_1N.addW(tempSort.getW(0));
                results_1N.addH(tempSort.getH(0));
                results_1N.addImageID(tempSort.getImageID(0));
                results_1N.addImagePath(tempSort.getImagePath(0));
                results_1N.addImageName(tempSort.getImageName(0));
                results_1N.addR(tempSort.getR(0));
                results_1N.addKey0(tempSort.getKey0(i));
                results_1N.addKey1(tempSort.getKey1(i));
                results_1N.addKey2(tempSort.getKey2(i));
                results_1N.addKey3(tempSort.getKey3(i));
                results_1N.addKey4(tempSort.getKey4(i));
                results_1N.addKey5(tempSort.getKey5(i));
                results_1N.addKey6(tempSort.getKey6(i));
                results_1N.addKey7(tempSort.getKey7(i));
                results_1N.addKey8(tempSort.getKey8(i));
                results_1N.addKey9(tempSort.getKey9(i));
                
                for (i = 1; i < tempSort.getNumberOfMatches(); i++)
                {
                    // Starts as keep; any single kept box above the cutoff turns it off, and later
                    // checks cannot turn it back on.
                    bool status = true;                    
                    for (int j = 0; j < results_1N.getNumberOfMatches(); j++)
                    {
// Diagnostic output appears only when canPrint is set.
if(canPrint) {
                        appendText(tempSort.getImageName(i) + " " + results_1N.getImageName(j) + " "
                        + tempSort.getImageName(i).Equals(results_1N.getImageName(j)) + " \n");
}

// Boxes are compared only when the image names are equal (case-sensitive), so matches on different
// images never remove each other.
if(
                        tempSort.getImageName(i).Equals(results_1N.getImageName(j))) {
                            int percent = ov.getPercentage(
                            tempSort.getX(i), tempSort.getY(i), tempSort.getW(i), tempSort.getH(i), results_1N.getX(j), results_1N.getY(j),
                            results_1N.getW(j), results_1N.getH(j));
                            if (percent > percentCut)
                                status = false;

if(canPrint) {
                            appendText(tempSort.getX(i) + " " + tempSort.getY(i) + " "
                            + tempSort.getW(i) + " " + tempSort.getH(i) + " "
                            + results_1N.getX(j) + " " + results_1N.getY(j) + " "
                            + results_1N.getW(j) + " " + results_1N.getH(j) + " "
                            + status + " " + percent  + "\n");
}
                        }
                    }

// Only a candidate that passed every comparison is appended, and it then becomes a box later
// candidates are checked against.
if(status) {
                        results_1N.addScore(tempSort.getScore(i));
                        results_1N.addX(tempSort.getX(i));
                        results_1N.addY(tempSort.getY(i));
                        results_1N.addW(tempSort.getW(i));
                        results_1N.addH(tempSort.getH(i));
                        results_1N.addImageID(tempSort.getImageID(i));
                        results_1N.addImagePath(tempSort.getImagePath(i));
                        results_1N.addImageName(tempSort.getImageName(i));
                        results_1N.addR(tempSort.getR(i));
                        results_1N.addKey0(tempSort.getKey0(i));
                        results_1N.addKey1(tempSort.getKey1(i));
                        results_1N.addKey2(tempSort.getKey2(i));
                        results_1N.addKey3(tempSort.getKey3(i));
                        results_1N.addKey4(tempSort.getKey4(i));
                        results_1N.addKey5(tempSort.getKey5(i));
                        results_1N.addKey6(tempSort.getKey6(i));
                        results_1N.addKey7(tempSort.getKey7(i));
                        results_1N.addKey8(tempSort.getKey8(i));
                        results_1N.addKey9(tempSort.getKey9(i));
}
}
                // Exceptions are logged and reported as false.
                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
        }
    }
}
