/*
 * Exposes the sorted engine's match settings and entry points, checks that the neural and bio
 * filters are trained and that a sorted library is loaded, then hands the comparison work to a
 * MatchingEngineSortedObject. Setters clamp or reset out-of-range values and store them in fields
 * inherited from MatchingEngineSortedData. Every match method follows the same order: rescale
 * bf63, run check() on both filters, pass the trained filter data, scaled bounds, cut range and
 * output type through setTrainingInput, and only then call the object's matching routine.
 * Library-based 1:N matching also needs setLibrarySorted first, and the no-argument findMatch also
 * needs setSignature.
 */
using System;
using System.Drawing;

using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.MatchingEngineTraining80;
using Peldador.TransApplet80.MatchingEngineTrainingBF80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.SignatureGenerator80;

namespace Peldador.TransApplet80.MatchingEngineSorted80
{
    /// <summary>
    /// Messages go to the MatchingEngine passed in, through appendText and setText. Failures are
    /// signalled by returning false, null, an empty Results_1N or -1, usually with a message.
    /// </summary>
    public class MatchingEngineSortedLayer : MatchingEngineSortedLow
    {
        /// <summary>
        /// Built with this layer, so its getScore reads the relative-score setting from here.
        /// </summary>
        internal abmBioLayerNeuralScore abmbilnsc;
        /// <summary>
        /// Receives fresh training input before every match call below, then does the actual
        /// comparisons.
        /// </summary>
        MatchingEngineSortedObject meo;
        /// <summary>
        /// In the shown code it is used only to open the N:M output file after it has been written.
        /// </summary>
        internal abmBioLayerBioFile abmbilFile;
        /// <summary>
        /// Rebuilt from the current library by check_Train_Lib before each library match.
        /// </summary>
        internal BinarySearchtable bSearchtable;
        /// <summary>
        /// Six entries, the same count as NumberOfNeuralFilter.
        /// </summary>
        internal string[] NeuralFilterNames = new string[]
        {
            "Neural Filter",
            "NeuralFilter 200 Neurons (Very Small)",
            "NeuralFilter 100 Neurons (Small)",
            "NeuralFilter 50 Neurons (Medium)",
            "NeuralFilter 25 Neurons (Large)",
            "NeuralFilter 10 Neurons (Very Large)"
        };

        public MatchingEngineSortedLayer(MatchingEngine abmbln1)
            : base(abmbln1)
        {
            // The helpers share the engine's message output. The base constructor has already
            // created an empty library from the engine's display.
            meo = new MatchingEngineSortedObject(abmbln1);
            abmbilFile = new abmBioLayerBioFile(abmbln.msg);
            abmbilnsc = new abmBioLayerNeuralScore(this);
            bSearchtable = new BinarySearchtable();
        }

        internal int getLowCut()
        {
            return lowCut;
        }

        /// <summary>
        /// There is no range check. lowCut and highCut are passed to setTrainingInput on the next
        /// match, so a low cut above the high cut is stored exactly as given.
        /// </summary>
        internal void setLowCut(int x)
        {
            lowCut = x;
        }

        internal int getLHighCut()
        {
            return highCut;
        }

        internal void setHighCut(int x)
        {
            highCut = x;
        }

        /// <summary>
        /// Only 0 (text), 1 (HTML without images) and 2 (HTML with images) are kept; any other
        /// value falls back to 0. The chosen type is then reported to the message output.
        /// </summary>
        public void setNeuralOutputType(int x)
        {
            if ((x == 0) || (x == 1) || (x == 2))
            {
                iOutputType = x;
            }
            else
            {
                iOutputType = 0;
            }

            if (iOutputType == 0)
            {
                appendText("NeuralFilter Output Type: Text Output\n");
            }
            else if (iOutputType == 1)
            {
                appendText("NeuralFilter Output Type: Html Output without Images!\n");
            }
            else if (iOutputType == 2)
            {
                appendText("NeuralFilter Output Type: Html Output with Images!\n");
            }
            else
            {
                appendText("NeuralFilter Output Type: Text Output\n");
            }
        }

        public int getNeuralOutputType()
        {
            return iOutputType;
        }

        /// <summary>
        /// Negative values become 0 and there is no upper limit. For example, -5 stores 0 and 250
        /// stores 250.
        /// </summary>
        public void setThreshold(int x)
        {
            if (x < 0)
            {
                iCutOff = 0;
                return;
            }

            iCutOff = x;
        }

        public int getThreshold()
        {
            return iCutOff;
        }

        /// <summary>
        /// Clamped to 0..100. For example, 140 stores 100 and -1 stores 0.
        /// </summary>
        public void setSensitivity(int x)
        {
            if (x < 0)
            {
                sensitivity = 0;
                return;
            }

            if (x > 100)
            {
                sensitivity = 100;
                return;
            }

            sensitivity = x;
        }

        public int getSensitivity()
        {
            return sensitivity;
        }
        /// <summary>
        /// Clamped to 0..50. For example, -3 stores 0 and 75 stores 50.
        /// </summary>
        public void setBlurring(int x)
        {
            if (x < 0)
            {
                blurring = 0;
                return;
            }

            if (x > 50)
            {
                blurring = 50;
                return;
            }

            blurring = x;
        }

        public int getBlurring()
        {
            return blurring;
        }

        /// <summary>
        /// Only 0 or 1 is stored. Negative and above-1 values both reset to 0 rather than clamping,
        /// so 2 turns relative scoring off. abmBioLayerNeuralScore.getScore scales its total only
        /// when this value is 1.
        /// </summary>
        public void setUseRelativeScore(int x)
        {
            if (x < 0)
            {
                useRelativeScore = 0;
                return;
            }

            if (x > 1)
            {
                useRelativeScore = 0;
                return;
            }

            useRelativeScore = x;
        }

        public int getUseRelativeScore()
        {
            return useRelativeScore;
        }
        /// <summary>
        /// match_NToM calls this with its output file after a successful run.
        /// </summary>
        public bool openFile(String s)
        {
            return abmbilFile.openFile(s);
        }

        /// <summary>
        /// Returns false when the engine or its member a is null, or when asking it throws. In the
        /// throwing case the exception text goes to the message output.
        /// </summary>
        public bool isTrained()
        {
            try
            {
                if (abmbln == null)
                {
                    return false;
                }
                if (abmbln.a == null)
                {
                    return false;
                }

                bool isTrained = abmbln.a.isTrained();

                return isTrained;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// A null signature clears HasSignature but leaves the previous imgSig in place. The stored
        /// signature is what the no-argument findMatch matches.
        /// </summary>
        public bool setSignature(ImageSignature80.ImageSignature80 imgSig1)
        {
            if (imgSig1 == null)
            {
                HasSignature = false;
                return false;
            }

            imgSig = imgSig1;
            HasSignature = true;
            return HasSignature;
        }

        /// <summary>
        /// On null, the previous library and HasLibrary stay unchanged. The library is not
        /// inspected here; check_Train_Lib later requires it to be loaded, non-empty and sorted.
        /// </summary>
        public bool setLibrarySorted(ImageLibrary imgLib1)
        {
            if (imgLib1 == null)
            {
                setText("Set Library fails!\n");
                return false;
            }

            imgLib = imgLib1;
            HasLibrary = true;
            return true;
        }

        //Training and Library
        private bool check_Train_Lib()
        {
            // The checks run in a fixed order and stop at the first failure, most with a numbered
            // message: engine present, trained, library set, list loaded, list non-empty, library
            // sorted, index table built. Any exception gives false with no message.
            try
            {
                if (abmbln == null)
                {
                    abmbln.appendText("1. Null object\n");
                    return false;
                }
                if (abmbln.a == null)
                {
                    abmbln.appendText("2. Null object\n");
                    return false;
                }

                if (!isTrained())
                {
                    abmbln.appendText("3. Neural Filter is not Trained!\n");
                    return false;
                }

                if (!HasLibrary)
                {
                    abmbln.appendText("4. No Master Image Library!\n");
                    return false;
                }

                int n1 = 0;//number of signatures in library 100%
                if (imgLib.getList() == null)
                {
                    abmbln.appendText("5. Master Image Library not Loaded!\n");
                    return false;
                }

                // getNUsed gives the number of signatures in use; zero means there is nothing to
                // search.
                n1 = (int)imgLib.getList().getNUsed();
                if (n1 == 0)
                {
                    abmbln.appendText("Master Image Library is empty!\n");
                    return false;
                }

                // A binary search table needs sorted input, so an unsorted library is refused
                // before the table is built.
                SortinEngine80.SortingEngine soe80 = new SortinEngine80.SortingEngine(abmbln.display);
                if (!soe80.isSorted(imgLib))
                {
                    setText("6. No Library or Library Not Sorted!\n");
                    return false;
                }

                // Rebuilt on every call so the index follows whichever library is currently set.
                bool done = bSearchtable.setLibrary(imgLib);
                if (!done)
                {
                    setText("7. Index table fails!\n");
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        //Training
        private bool check_Train()
        {
            if (!isTrained())
            {
                abmbln.appendText("Neural Filter is not Trained!\n");
                return false;
            }

            if (!HasLibrary)
            {
                abmbln.appendText("No Master Image Library!\n");
                return false;
            }

            int n1 = 0;//number of signatures in library 100%
            n1 = (int)imgLib.getList().getNUsed();
            if (n1 == 0)
            {
                abmbln.appendText("Master Image Library is empty!\n");
                return false;
            }

            return true;
        }

        /// <summary>
        /// findMatch_1N
        /// </summary>
        public bool findMatch()
        {
            bool ret2;

            // Matches the signature stored by setSignature against the library, passing 100 as the
            // percent argument.
            bool flag = check_Train_Lib();
            if (!flag)
            {
                return false;
            }

            ret2 = match_1ToN(imgSig, 100);

            return ret2;
        }

        /// <summary>
        /// match_1to1
        /// </summary>
        public Results_1N findMatch11(ImageSignature80.ImageSignature80 sig, ImageSignature80.ImageSignature80 sig1)
        {
            // No library is needed here; only both signatures and training are checked. These
            // early failures return null, while failures inside match_1To1 return an empty
            // Results_1N instead.
            if (canPrint)
            {
                abmbln.appendText("Step 1. Check signature.\n");
            }
            if (sig == null)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return null;
            }
            if (sig1 == null)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return null;
            }

            if (canPrint)
            {
                abmbln.appendText("Step 2. Check trained.\n");
            }
            if (!isTrained())
            {
                abmbln.appendText("Neural Filter is not Trained!\n");
                return null;
            }

            return match_1To1(sig, sig1);
        }

        public long findMatch11_Diagnosis(ImageSignature80.ImageSignature80 sig, ImageSignature80.ImageSignature80 sig1, int iLevel)
        {
            // Performs no checks of its own. match_1To1_Diagnosis returns -1 when the filters are
            // not ready or when matching throws.
            return match_1To1_Diagnosis(sig, sig1, iLevel);
        }

        public bool findMatch(ImageSignature80.ImageSignature80 sig)
        {
            return findMatch(sig, 100);
        }

        public bool findMatch(ImageSignature80.ImageSignature80 sig, Int32 percent)
        {
            if (canPrint)
            {
                abmbln.appendText("Step 1. Check signature.\n");
            }
            // Storing sig here means a later no-argument findMatch reuses it.
            bool ret = setSignature(sig);
            if (!ret)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return false;
            }

            if (canPrint)
            {
                abmbln.appendText("Step 2. Check library.\n");
            }
            ret = check_Train_Lib();
            if (!ret)
            {
                return false;
            }


            if (canPrint)
            {
                abmbln.appendText("Step 3. matching.\n");
            }
            return match_1ToN(sig, percent);
        }

        public Results_1N getOutput()
        {
            // Returns whatever meo holds from its most recent match.
            return meo.getOutput();
        }

        //End of Find Match

        private Int32 check()
        {
            // Returns the first negative code, from a.check() and then bf63.check(), or 0 when
            // neither is negative. A failure in a therefore hides any problem in bf63.
            Int32 i = abmbln.a.check();
            if (i < 0)
            {
                return i;
            }
            i = abmbln.bf63.check();
            if (i < 0)
            {
                return i;
            }
            return 0;
        }

        public bool match_1ToN(ImageSignature80.ImageSignature80 sig, Int32 percent)
        {
            // Must come first: the scaled bound arrays handed to setTrainingInput below are read
            // from bf63 after setScale.
            abmbln.bf63.setScale();
            Int32 err = check();
            if (err < 0)
            {
                appendText("1:N Checking: Filters are not trained! " + err + "!\n");
                return false;
            }
            // Filter data, bounds and cuts are handed over fresh on every call, so a retrain or
            // rescale takes effect on the next match. A false result means the training data is
            // not available.
            bool done = meo.setTrainingInput(abmbln.a.getAbmtga(), abmbln.a.getAbmtga1(), abmbln.bf63.getAbmbilsw_Scaled().radius, abmbln.bf63.getAbmbilsw_Scaled().relativeRadius, abmbln.bf63.getAbmbilsw_Scaled().type, this.lowCut, this.highCut, this.getNeuralOutputType());

            if (!done)
            {
                appendText("1:N, Please train the NeuralFilter!\n");
                return false;
            }

            try
            {
                // Exceptions thrown during matching are reported and turned into false.
                done = meo.match_1ToN(sig, percent);
            } catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
            return done;
        }

        public Results_1N match_1To1(ImageSignature80.ImageSignature80 sig, ImageSignature80.ImageSignature80 sig1)
        {
            // Same preparation as match_1ToN. Every failure here returns an empty Results_1N
            // rather than null.
            abmbln.bf63.setScale();
            Int32 err = check();
            if (err < 0)
            {
                appendText("1:1 Checking: Filters are not trained! " + err + "!\n");
                return new Results_1N();
            }
            bool done = meo.setTrainingInput(abmbln.a.getAbmtga(), abmbln.a.getAbmtga1(), abmbln.bf63.getAbmbilsw_Scaled().radius, abmbln.bf63.getAbmbilsw_Scaled().relativeRadius, abmbln.bf63.getAbmbilsw_Scaled().type, this.lowCut, this.highCut, this.getNeuralOutputType());

            if (!done)
            {
                appendText("1:1, Please train the NeuralFilter!\n");
                return new Results_1N();
            }

            Results_1N r = null;
            try
            {
                r = meo.match_1To1(sig, sig1);
            } catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return new Results_1N();
            }

            return r;
        }

        public long match_1To1_Diagnosis(ImageSignature80.ImageSignature80 sig, ImageSignature80.ImageSignature80 sig1, int iLevel)
        {
            // Returns -1 when the filters are not ready or an exception occurs; otherwise it
            // returns the value from the object's diagnosis run.
            abmbln.bf63.setScale();
            Int32 err = check();
            if (err < 0)
            {
                appendText("1:1 Checking: Filters are not trained! " + err + "!\n");
                return -1;
            }
            bool done = meo.setTrainingInput(abmbln.a.getAbmtga(), abmbln.a.getAbmtga1(), abmbln.bf63.getAbmbilsw_Scaled().radius, abmbln.bf63.getAbmbilsw_Scaled().relativeRadius, abmbln.bf63.getAbmbilsw_Scaled().type, this.lowCut, this.highCut, this.getNeuralOutputType());

            if (!done)
            {
                appendText("1:1D, Please train the NeuralFilter!\n");
                return -1;
            }

            long r = 0;
            try
            {
                r = meo.match_1To1_Diagnosis(sig, sig1, iLevel);
            } catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return -1;
            }

            return r;
        }

        /// <summary>
        /// Same preparation as the other match methods. The two libraries are passed straight to
        /// the object, which writes outputFile.
        /// </summary>
        public bool match_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, String outputFile)
        {
            abmbln.bf63.setScale();
            Int32 err = check();
            if (err < 0)
            {
                appendText("N:M Checking: Filters are not trained! " + err + "!\n");
                return false;
            }
            bool done = meo.setTrainingInput(abmbln.a.getAbmtga(), abmbln.a.getAbmtga1(), abmbln.bf63.getAbmbilsw_Scaled().radius, abmbln.bf63.getAbmbilsw_Scaled().relativeRadius, abmbln.bf63.getAbmbilsw_Scaled().type, this.lowCut, this.highCut, this.getNeuralOutputType());

            if (!done)
            {
                appendText("N:M, Please train the NeuralFilter!\n");
                return false;
            }

            try
            {
                done = meo.match_NToM(a1_lib, a2_lib, outputFile);
            } catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }

            if (!done)
            {
                return false;
            }

            // The file is opened only after a successful run, and the result of opening it does
            // not affect the return value.
            openFile(outputFile);

            return true;
        }

        public bool findMatchNM(String a1_txt, String a2_txt, String outputFile)
        {
            // Both libraries are loaded from text files. A file that fails to load, or that loads
            // with no signatures, stops the run with a message naming that file.
            ImageLibrary a1_lib = new ImageLibrary(abmbln.display);
            ImageLibrary a2_lib = new ImageLibrary(abmbln.display);

            bool ret = a1_lib.load(a1_txt);
            if (!ret)
            {
                appendText("Input file, " + a1_txt + " fails!\n");
                return false;
            }
            ret = a2_lib.load(a2_txt);
            if (!ret)
            {
                appendText("Input file, " + a2_txt + " fails!\n");
                return false;
            }

            int n1 = 0;
            n1 = (int)a1_lib.getList().getNUsed();
            if (n1 == 0)
            {
                appendText("Input file, " + a1_txt + " has no data!\n");
                return false;
            }
            n1 = 0;
            n1 = (int)a2_lib.getList().getNUsed();
            if (n1 == 0)
            {
                appendText("Input file, " + a2_txt + " has no data!\n");
                return false;
            }

            // Clearing the local references and forcing a collection lets the memory of both
            // loaded libraries be reclaimed before returning.
            ret = match_NToM(a1_lib, a2_lib, outputFile);
            a1_lib = null;
            a2_lib = null;
            GC.Collect();
            return ret;
        }

        public bool findMatchNM(String a1_txt, ImageLibrary l2, String outputFile)
        {
            // Works like the text-file overload, but the second library has already been loaded by
            // the caller. Clearing a2_lib below only drops the local reference, so the caller's
            // library stays usable.
            ImageLibrary a1_lib = new ImageLibrary(abmbln.display);
            ImageLibrary a2_lib = l2;

            bool ret = a1_lib.load(a1_txt);
            if (!ret)
            {
                appendText("Input file, " + a1_txt + " fails!\n");
                return false;
            }
            if (a2_lib == null)
            {
                appendText("Input library fails!\n");
                return false;
            }
            int n1 = 0;
            n1 = (int)a1_lib.getList().getNUsed();
            if (n1 == 0)
            {
                appendText("Input file, " + a1_txt + " has no data!\n");
                return false;
            }
            n1 = 0;
            n1 = (int)a2_lib.getList().getNUsed();
            if (n1 == 0)
            {
                appendText("Input library has no data!\n");
                return false;
            }

            ret = match_NToM(a1_lib, a2_lib, outputFile);
            a1_lib = null;
            a2_lib = null;
            GC.Collect();
            return ret;
        }
        //External utility

        internal void appendText(String s)
        {
            // All text from this layer goes to the engine's message output.
            abmbln.appendText(s);
        }

        internal void setText(String s)
        {
            abmbln.setText(s);
        }
    }
}
