/*
 * Exposes 1:1, 1:N and N:M image-signature matching on top of an engine whose neural filter and
 * BioFilter must already be trained, with a MatchingEngineObject doing every actual comparison.
 * Setters clamp tuning values into inherited fields, and setSignature and setLibrary store the
 * probe signature and master library that the parameterless findMatch relies on. Every match
 * method follows one sequence: rescale the BioFilter, require both filters to pass check, load the
 * current training data, scaled BioFilter radius and type, cut values and output type into the
 * MatchingEngineObject, then delegate, turning any exception into a logged failure. The file-based
 * N:M methods first load text files into temporary libraries and reject empty ones, and after a
 * successful N:M run the output file is opened through abmbilFile. All status and error text goes
 * to the owning engine's message output.
 */
namespace Peldador.TransApplet80.MatchingEngine80
{
    using System;
    using Peldador.TransApplet80.ImageLibrary80;
    using Peldador.TransApplet80.Helper80;
    using Peldador.TransApplet80.ImageSignature80;
    using Peldador.TransApplet80.Results_1N80;

    /// <summary>
    /// Fields such as abmbln, lowCut, highCut, iOutputType, iCutOff, sensitivity, blurring, imgSig,
    /// imgLib, HasSignature, HasLibrary and canPrint, and the method getSignatureType, are not
    /// declared here and come from the base chain.
    /// </summary>
    public class MatchingEngineLayer : MatchingEngineLow
    {
        /// <summary>
        /// Built last in the constructor, from this layer itself.
        /// </summary>
        internal abmBioLayerNeuralScore abmbilnsc;

        // MatchingEngineObject
        private MatchingEngineObject meo;

        // Network BioFile File output file in Text
        internal abmBioLayerBioFile abmbilFile;

        /// <summary>
        /// Labels indexed 0 to 5, as the trailing comments give; entries 1 to 5 run from 200
        /// neurons down to 10, while the size word grows as the count falls.
        /// </summary>
        internal string[] NeuralFilterNames = new string[] {
            "Neural Filter", //0
            "NeuralFilter 200 Neurons (Very Small)", //1
            "NeuralFilter 100 Neurons (Small)", //2
            "NeuralFilter 50 Neurons (Medium)", //3
            "NeuralFilter 25 Neurons (Large)", //4
            "NeuralFilter 10 Neurons (Very Large)", //5
        };

        /// <summary>
        /// The base constructor runs first with the same engine; meo and abmbilFile are then
        /// created from abmbln1 and abmbln.msg, and abmbilnsc last because it takes this as its
        /// argument.
        /// </summary>
        public MatchingEngineLayer(MatchingEngine abmbln1) : base(abmbln1)
        {
            this.meo = new MatchingEngineObject(abmbln1);

            this.abmbilFile = new abmBioLayerBioFile(this.abmbln.msg);

            this.abmbilnsc = new abmBioLayerNeuralScore(this);

        }

        /// <summary>
        /// Plain accessors for the inherited cut values, with no range check unlike the setters
        /// below; every match method passes the current lowCut and highCut into setTrainingInput.
        /// </summary>
        internal int getLowCut()
        {
            return (this.lowCut);
        }
        internal void setLowCut(int x)
        {
            this.lowCut = x;
        }

        internal int getLHighCut()
        {
            return (this.highCut);
        }
        internal void setHighCut(int x)
        {
            this.highCut = x;
        }

        /// <summary>
        /// Only 0, 1 and 2 are accepted; any other value, e.g. 3 or -1, is stored as 0 and reported
        /// as text output. The stored mode reaches the matcher through getNeuralOutputType inside
        /// each setTrainingInput call.
        /// </summary>
        public void setNeuralOutputType(int x)
        {
            if ((x == 0) || (x == 1) || (x == 2))
            {
                this.iOutputType = x;
            }
            else
                this.iOutputType = 0;
            if (this.iOutputType == 0)
                appendText("NeuralFilter Output Type: Text Output\n");
            else if (this.iOutputType == 1)
                appendText("NeuralFilter Output Type: Html Output without Images!\n");
            else if (this.iOutputType == 2)
                appendText("NeuralFilter Output Type: Html Output with Images!\n");
            else
                appendText("NeuralFilter Output Type: Text Output\n");
        }
        public int getNeuralOutputType()
        {
            return (this.iOutputType);
        }
        /// <summary>
        /// Negative values become 0 and there is no upper bound, so setThreshold(-5) stores 0 and
        /// setThreshold(500) stores 500.
        /// </summary>
        public void setThreshold(int x)
        {
            if (x < 0)
                this.iCutOff = 0;
            else
                this.iCutOff = x;
        }
        public int getThreshold()
        {
            return (this.iCutOff);
        }

        /// <summary>
        /// Clamped to 0..2000: setSensitivity(2500) stores 2000 and setSensitivity(-3) stores 0.
        /// </summary>
        public void setSensitivity(int x)
        {
            if (x < 0)
                this.sensitivity = 0;
            else if (x > 2000)
                this.sensitivity = 2000;
            else
                this.sensitivity = x;
        }
        public int getSensitivity()
        {
            return (this.sensitivity);
        }
        /// <summary>
        /// Clamped to 0..50: setBlurring(60) stores 50 and setBlurring(-1) stores 0.
        /// </summary>
        public void setBlurring(int x)
        {
            if (x < 0)
                this.blurring = 0;
            else if (x > 50)
                this.blurring = 50;
            else
                this.blurring = x;
        }
        public int getBlurring()
        {
            return (this.blurring);
        }
        /// <summary>
        /// Only 0 and 1 are kept; every other value, including 2 or -1, becomes 0 rather than the
        /// nearest bound.
        /// </summary>
        public void setUseRelativeScore(int x)
        {
            if (x < 0)
                this.useRelativeScore = 0;
            else if (x > 1)
                this.useRelativeScore = 0;
            else
                this.useRelativeScore = x;
        }
        public int getUseRelativeScore()
        {
            return (this.useRelativeScore);
        }


        /// <summary>
        /// Returns whatever abmbilFile.openFile reports for the path.
        /// </summary>
        public bool openFile(string s)
        {
            return (abmbilFile.openFile(s));
        }


        
        /// <summary>
        /// Reports false instead of throwing when the engine or its meTraining is missing, and any
        /// exception from the training check is written to the text output and also yields false.
        /// </summary>
        public bool isTrained()
        {
            try
            {
                                   if (abmbln == null)
                    return false;
                if (abmbln.meTraining == null)
                    return false;

                bool b = abmbln.meTraining.isTrained();

   
                return b;
            }
            catch (Exception exg) 
            {
                appendText(exg.ToString()+"\n");
                return false;
            }
           
        }
        /// <summary>
        /// A null signature clears HasSignature but leaves the previous imgSig in the field; a
        /// non-null one replaces imgSig and sets HasSignature.
        /// </summary>
        public bool setSignature(ImageSignature80 imgSig1)
        {
            if (imgSig1 == null)
            {
                this.HasSignature = false;
                return (false);
            }
            else
                this.imgSig = imgSig1;

            this.HasSignature = true;
            return (this.HasSignature);
        }
        /// <summary>
        /// A null library replaces the output text through setText rather than appending, returns
        /// false and leaves HasLibrary and imgLib as they were.
        /// </summary>
        public bool setLibrary(ImageLibrary imgLib1)
        {
            if (imgLib1 == null)
            {
                this.setText("Set Library fails!\n");
                return (false);
            }
            else
                this.imgLib = imgLib1;

            this.HasLibrary = true;
            return (this.HasLibrary);
        }

        /// <summary>
        /// Guards a 1:N run in order: engine present, training present and trained, library set,
        /// library list loaded, and at least one used entry. Each failing step appends its own
        /// message, but an exception anywhere returns false silently.
        /// </summary>
        private bool check_Train_Lib()
        {
            try
            {


                if (abmbln == null)
                    return false;
                if (abmbln.meTraining == null)
                    return false;
                if (!isTrained())
                {
                    abmbln.appendText("Neural Filter is not Trained!\n");
                    return (false);
                }
                if (!this.HasLibrary)
                {
                    abmbln.appendText("No Master Image Library!\n");
                    return (false);
                }
                int n1 = 0;
                if ((this.imgLib.getList() == null))
                {
                    abmbln.appendText("Master Image Library not Loaded!\n");
                    return (false);
                }
                n1 = (this.imgLib.getList().getNUsed());
                if (n1 == 0)
                {
                    abmbln.appendText("Master Image Library is empty!\n");
                    return (false);
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return (true);
        }

        /// <summary>
        /// Same checks as check_Train_Lib without the null guards on the engine, training or
        /// library list and without catching exceptions, so a missing list throws here instead of
        /// returning false.
        /// </summary>
        private bool check_Train()
        {

            if (!isTrained())
            {
                abmbln.appendText("Neural Filter is not Trained!\n");
                return (false);
            }
            if (!this.HasLibrary)
            {
                abmbln.appendText("No Master Image Library!\n");
                return (false);
            }
            int n1 = 0;
            n1 = (this.imgLib.getList().getNUsed());
            if (n1 == 0)
            {
                abmbln.appendText("Master Image Library is empty!\n");
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Matches the signature stored earlier by setSignature, so setSignature must be called
        /// first; HasSignature is not consulted here, only the trained state and library.
        /// </summary>
        public bool findMatch()
        {

            bool yes = this.check_Train_Lib();
            if (!yes)
            {
                return (false);
            }

            return (this.match_1ToN(this.imgSig));
        }

        /// <summary>
        /// Validation failures here return null, whereas failures inside match_1To1 return an empty
        /// Results_1N, so callers can tell rejected input from a failed match.
        /// </summary>
        public Results_1N findMatch11(ImageSignature80 sig, ImageSignature80 sig1)
        {
            if (this.canPrint)
            {
                abmbln.appendText("Step 1. Check signature.\n");
            }
            if (sig == null)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return (null);
            }
            if (sig1 == null)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return (null);
            }
            if (this.canPrint) 
                abmbln.appendText("Step 2. Check trained.\n");
            if (!this.isTrained())
            {
                abmbln.appendText("Neural Filter is not Trained!\n");
                return (null);
            }
            return (this.match_1To1(sig, sig1));
        }
        /// <summary>
        /// Same validation as findMatch11, then passes iLevel unchanged to match_1To1_Diagnosis.
        /// </summary>
        public Results_1N findMatch11_Diagnosis(ImageSignature80 sig, ImageSignature80 sig1, int iLevel)
        {
            if (this.canPrint)
            {
                abmbln.appendText("Step 1. Check signature.\n");
            }
            if (sig == null)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return (null);
            }
            if (sig1 == null)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return (null);
            }
            if (this.canPrint)
                abmbln.appendText("Step 2. Check trained.\n");
            if (!this.isTrained())
            {
                abmbln.appendText("Neural Filter is not Trained!\n");
                return (null);
            }
            return (this.match_1To1_Diagnosis(sig, sig1,iLevel));
        }

        /// <summary>
        /// Stores sig through setSignature before checking the library, so a later parameterless
        /// findMatch reuses it; the "Step" lines appear only when canPrint is set, while error
        /// messages always appear.
        /// </summary>
        public bool findMatch(ImageSignature80 sig)
        {
            if (this.canPrint)
            {
                abmbln.appendText("Step 1. Check signature.\n");
            }
            bool yes = this.setSignature(sig);
            if (!yes)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return (false);
            }
            if (this.canPrint) 
                abmbln.appendText("Step 2. Check library.\n");
            yes = this.check_Train_Lib();
            if (!yes)
            {
                return (false);
            }
            if (this.canPrint) 
                abmbln.appendText("Step 3. matching.\n");
            return (this.match_1ToN(sig));
        }

        /// <summary>
        /// Delegates to meo, so it reflects whatever the MatchingEngineObject last produced.
        /// </summary>
        public Results_1N getOutput()
        {
            return (this.meo.getOutput());
        }


        /// <summary>
        /// Returns the first negative code, neural filter before BioFilter, or 0 when both pass;
        /// e.g. a BioFilter code of -2 with a passing neural filter returns -2 and logs only the
        /// BioFilter message.
        /// </summary>
        private int check()
        {
            // Check whether Neural Filter is trained or not
            int n1 = abmbln.meTraining.check();
            if (n1 < 0)
            {
                this.appendText("Neural Filter not trained!\n");
                return (n1);
            }
            n1 = abmbln.meTrainingBF.check();
            if (n1 < 0)
            {
                this.appendText("BioFilter not trained!\n");
                return (n1);
            }
            return (0);
        }

        /// <summary>
        /// Returns false without throwing on every failure path: a failed check, a rejected
        /// training input or an exception from the matcher.
        /// </summary>
        public bool match_1ToN(ImageSignature80 sig)
        {
            // setScale runs before check and before the scaled settings are read, so
            // getAbmbilsw_Scaled below reflects the current scaling.
            abmbln.meTrainingBF.setScale();
            bool x;
            int n = check();
            if (n < 0)
            {
                this.appendText("1:N Checking: Filters are not trained! "+n+"!\n");
                return (false);
            }
            // Pushes both neural training sets, the scaled BioFilter radius, relativeRadius and
            // type, the cuts and output type into meo; a false return means the matcher rejected
            // this training input.
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("1:N, Please train the NeuralFilter!\n");
                return (false);
            }
            // Any exception from the matcher is written out in full and turned into false.
            try
            {
                x = meo.match_1ToN(sig);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return (false);
            }
            return (x);
        }

        /// <summary>
        /// Each failure path returns a new, empty Results_1N rather than null; only a successful
        /// call returns the matcher's own result.
        /// </summary>
        public Results_1N match_1To1(ImageSignature80 sig, ImageSignature80 sig1)
        {
            abmbln.meTrainingBF.setScale();
            bool x;
            Results_1N results=null;
            int n = check();
            if (n < 0)
            {
                this.appendText("1:1 Checking: Filters are not trained! " + n + "!\n");
                return new Results_1N();
            }
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("1:1, Please train the NeuralFilter!\n");
                return new Results_1N();
            }
            try
            {
                results = meo.match_1To1(sig, sig1);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return new Results_1N();
            }
            return (results);
        }
        /// <summary>
        /// Same flow as match_1To1, with iLevel forwarded to the matcher's diagnosis call.
        /// </summary>
        public Results_1N match_1To1_Diagnosis(ImageSignature80 sig, ImageSignature80 sig1, int iLevel)
        {
            abmbln.meTrainingBF.setScale();
            bool x;
            Results_1N results = null;
            int n = check();
            if (n < 0)
            {
                this.appendText("1:1 Checking: Filters are not trained! " + n + "!\n");
                return new Results_1N();
            }
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("1:1, Please train the NeuralFilter!\n");
                return new Results_1N();
            }
            try
            {
                results = meo.match_1To1_Diagnosis(sig, sig1, iLevel);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return new Results_1N();
            }
            return (results);
        }

        /// <summary>
        /// After a successful run the output file is opened through abmbilFile, and true is
        /// returned whatever openFile reports; a false result from the matcher skips the open.
        /// </summary>
        public bool match_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile)
        {
            abmbln.meTrainingBF.setScale();
            bool x;
            int n = check();
            if (n < 0)
            {
                this.appendText("N:M Checking: Filters are not trained! " + n + "!\n");
                return (false);
            }
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("N:M, Please train the NeuralFilter!\n");
                return (false);
            }
            try
            {
                x = meo.match_NToM(a1_lib, a2_lib, outputFile);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return (false);
            }
            if (!x)
                return (false);
            this.openFile(outputFile);
            return (true);
        }

        /// <summary>
        /// Same flow as match_NToM but calls the matcher's tag_NToM, again opening outputFile only
        /// after success.
        /// </summary>
        public bool tag_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile)
        {
            abmbln.meTrainingBF.setScale();
            bool x;
            int n = check();
            if (n < 0)
            {
                this.appendText("N:M Checking: Filters are not trained! " + n + "!\n");
                return (false);
            }
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("N:M, Please train the NeuralFilter!\n");
                return (false);
            }
            try
            {
                x = meo.tag_NToM(a1_lib, a2_lib, outputFile);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return (false);
            }
            if (!x)
                return (false);
            this.openFile(outputFile);
            return (true);
        }

        /// <summary>
        /// Returns null on every failure, including a null result from the matcher, and opens
        /// outputFile only when a result exists.
        /// </summary>
        public Results_1N tagResult_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile)
        {
            bool x;
            // This initial object is replaced by the matcher's result or discarded on an early
            // return.
            Results_1N results=new Results_1N();
            abmbln.meTrainingBF.setScale();
            int n = check();
            if (n < 0)
            {
                this.appendText("N:M Checking: Filters are not trained! " + n + "!\n");
                return (null);
            }
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("N:M, Please train the NeuralFilter!\n");
                return (null);
            }
            try
            {
                results = meo.tagResult_NToM(a1_lib, a2_lib, outputFile);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return (null);
            }
            if (results == null)
                return (null);
            this.openFile(outputFile);
            return (results);
        }

        /// <summary>
        /// Loads both text files into new libraries that share the engine's display and the
        /// inherited signature type, rejects a failed load or an empty list with a message naming
        /// the file, then runs match_NToM.
        /// </summary>
        public bool findMatchNM(string a1_txt, string a2_txt, string outputFile)
        {
            ImageLibrary l1 = new ImageLibrary(this.abmbln.display);
            ImageLibrary l2 = new ImageLibrary(this.abmbln.display);
            // The signature type is set before load so both libraries read entries with the type
            // this layer uses.
            l1.setSignatureType(this.getSignatureType());
            l2.setSignatureType(this.getSignatureType());
            bool yes = l1.load(a1_txt);
            if (!yes)
            {
                this.appendText("Input file, " + a1_txt + " fails!\n");
                return (false);
            }
            yes = l2.load(a2_txt);
            if (!yes)
            {
                this.appendText("Input file, " + a2_txt + " fails!\n");
                return (false);
            }

            // The first file is checked before the second, so when both are empty only the first
            // is reported.
            int n1 = 0;
            n1 = (l1.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input file, " + a1_txt + " has no data!\n");
                return (false);
            }
            n1 = 0;
            n1 = (l2.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input file, " + a2_txt + " has no data!\n");
                return (false);
            }

            yes = match_NToM(l1, l2, outputFile);
            // The local libraries are released and a full collection is forced before returning,
            // so their memory can be reclaimed as soon as the run ends.
            l1 = null;
            l2 = null;
            System.GC.Collect();
            return (yes);
        }

        /// <summary>
        /// Same flow as match_NToM but returns the matcher's Results_1N, or null on any failure or
        /// a null result; outputFile is opened only when results exist.
        /// </summary>
        public Results_1N match_N_To_M(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile)
        {
            abmbln.meTrainingBF.setScale();
            bool x;
            int n = check();
            if (n < 0)
            {
                this.appendText("N:M Checking: Filters are not trained! " + n + "!\n");
                return (null);
            }
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("N:M, Please train the NeuralFilter!\n");
                return (null);
            }
            Results_1N results = null;
            try
            {
                results = meo.match_N_To_M(a1_lib, a2_lib, outputFile);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return (null);
            }
            if (results == null)
                return (null);
            this.openFile(outputFile);
            return (results);
        }

        /// <summary>
        /// Same loading and emptiness checks as findMatchNM, returning null instead of false on
        /// failure and the Results_1N from match_N_To_M otherwise.
        /// </summary>
        public Results_1N findMatch_N_To_M(string a1_txt, string a2_txt, string outputFile)
        {
            ImageLibrary l1 = new ImageLibrary(this.abmbln.display);
            ImageLibrary l2 = new ImageLibrary(this.abmbln.display);
            l1.setSignatureType(this.getSignatureType());
            l2.setSignatureType(this.getSignatureType());
            bool yes = l1.load(a1_txt);
            if (!yes)
            {
                this.appendText("Input file, " + a1_txt + " fails!\n");
                return (null);
            }
            yes = l2.load(a2_txt);
            if (!yes)
            {
                this.appendText("Input file, " + a2_txt + " fails!\n");
                return (null);
            }

            int n1 = 0;
            n1 = (l1.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input file, " + a1_txt + " has no data!\n");
                return (null);
            }
            n1 = 0;
            n1 = (l2.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input file, " + a2_txt + " has no data!\n");
                return (null);
            }
            Results_1N results = match_N_To_M(l1, l2, outputFile);
            l1 = null;
            l2 = null;
            System.GC.Collect();
            return (results);
        }
        /// <summary>
        /// The first side comes from a text file and the second is a library supplied by the
        /// caller.
        /// </summary>
        public bool findMatchNM(string a1_txt, ImageLibrary l2, string outputFile)
        {
            ImageLibrary l1 = new ImageLibrary(this.abmbln.display);
            ImageLibrary l22 = l2;
            l1.setSignatureType(this.getSignatureType());
            // This changes the caller's own library, since l22 refers to the same object, and it
            // happens even if the later load or checks fail.
            if (l22 != null)
                l22.setSignatureType(this.getSignatureType());
            bool yes = l1.load(a1_txt);
            if (!yes)
            {
                this.appendText("Input file, " + a1_txt + " fails!\n");
                return (false);
            }
            // The null library is detected only after the file load, so a failing file is reported
            // first.
            if (l22 == null)
            {
                this.appendText("Input library fails!\n");
                return (false);
            }

            int n1 = 0;
            n1 = (l1.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input file, " + a1_txt + " has no data!\n");
                return (false);
            }
            n1 = (l22.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input library has no data!\n");
                return (false);
            }

            yes = match_NToM(l1, l22, outputFile);
            // Clearing l22 drops only this local reference; the caller's library stays alive
            // through the caller's own reference.
            l1 = null;
            l22 = null;
            System.GC.Collect();
            return (yes);
        }

        /// <summary>
        /// Same preparation as the library overload of findMatchNM, with the same side effect on
        /// the caller's signature type, but runs tag_NToM.
        /// </summary>
        public bool findTagNM(string a1_txt, ImageLibrary l2, string outputFile)
        {
            ImageLibrary l1 = new ImageLibrary(this.abmbln.display);
            ImageLibrary l22 = l2;
            l1.setSignatureType(this.getSignatureType());
            if (l22 != null)
                l22.setSignatureType(this.getSignatureType());
            bool yes = l1.load(a1_txt);
            if (!yes)
            {
                this.appendText("Input file, " + a1_txt + " fails!\n");
                return (false);
            }
            if (l22 == null)
            {
                this.appendText("Input library fails!\n");
                return (false);
            }

            int n1 = 0;
            n1 = (l1.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input file, " + a1_txt + " has no data!\n");
                return (false);
            }
            n1 = (l22.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input library has no data!\n");
                return (false);
            }

            yes = tag_NToM(l1, l22, outputFile);
            l1 = null;
            l22 = null;
            System.GC.Collect();
            return (yes);
        }
        /// <summary>
        /// Same preparation as findTagNM, returning null on any failure and the Results_1N from
        /// tagResult_NToM otherwise.
        /// </summary>
        public Results_1N findTagResultNM(string a1_txt, ImageLibrary l2, string outputFile)
        {
            ImageLibrary l1 = new ImageLibrary(this.abmbln.display);
            ImageLibrary l22 = l2;
            l1.setSignatureType(this.getSignatureType());
            if (l22 != null)
                l22.setSignatureType(this.getSignatureType());
            bool yes = l1.load(a1_txt);
            if (!yes)
            {
                this.appendText("Input file, " + a1_txt + " fails!\n");
                return (null);
            }
            if (l22 == null)
            {
                this.appendText("Input library fails!\n");
                return (null);
            }

            int n1 = 0;
            n1 = (l1.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input file, " + a1_txt + " has no data!\n");
                return (null);
            }
            n1 = (l22.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input library has no data!\n");
                return (null);
            }
            Results_1N results = tagResult_NToM(l1, l22, outputFile);
            l1 = null;
            l22 = null;
            System.GC.Collect();
            return (results);
        }


        /// <summary>
        /// Forwards to the engine so every message of this layer lands in one output.
        /// </summary>
        internal void appendText(string s)
        {
            abmbln.appendText(s);
        }
        /// <summary>
        /// Replaces the engine's text rather than appending to it.
        /// </summary>
        internal void setText(string s)
        {
            abmbln.setText(s);
        }


        /// <summary>
        /// Overload of findMatch11 that forwards code to the matching match_1To1 overload;
        /// validation failures still return null.
        /// </summary>
        public Results_1N findMatch11(ImageSignature80 sig, ImageSignature80 sig1,int code)
        {
            if (this.canPrint)
            {
                abmbln.appendText("Step 1. Check signature.\n");
            }
            if (sig == null)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return (null);
            }
            if (sig1 == null)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return (null);
            }
            if (this.canPrint)
                abmbln.appendText("Step 2. Check trained.\n");
            if (!this.isTrained())
            {
                abmbln.appendText("Neural Filter is not Trained!\n");
                return (null);
            }
            return (this.match_1To1(sig, sig1,code));
        }
        /// <summary>
        /// Same flow and empty-result failure behaviour as the two-argument match_1To1, with code
        /// passed to the matcher.
        /// </summary>
        public Results_1N match_1To1(ImageSignature80 sig, ImageSignature80 sig1,int code)
        {
            abmbln.meTrainingBF.setScale();
            bool x;
            Results_1N results = null;
            int n = check();
            if (n < 0)
            {
                this.appendText("1:1 Checking: Filters are not trained! " + n + "!\n");
                return new Results_1N();
            }
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("1:1, Please train the NeuralFilter!\n");
                return new Results_1N();
            }
            try
            {
                results = meo.match_1To1(sig, sig1,code);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return new Results_1N();
            }
            return (results);
        }

        /// <summary>
        /// Overload of findMatch(sig) that forwards code to match_1ToN; it also stores sig through
        /// setSignature.
        /// </summary>
        public bool findMatch(ImageSignature80 sig,int code)
        {
            if (this.canPrint)
            {
                abmbln.appendText("Step 1. Check signature.\n");
            }
            bool yes = this.setSignature(sig);
            if (!yes)
            {
                abmbln.appendText("Invalid Image Signature!\n");
                return (false);
            }
            if (this.canPrint) 
                abmbln.appendText("Step 2. Check library.\n");
            yes = this.check_Train_Lib();
            if (!yes)
            {
                return (false);
            }
            if (this.canPrint) 
                abmbln.appendText("Step 3. matching.\n");
            return (this.match_1ToN(sig, code));
        }

        /// <summary>
        /// Same flow as the one-argument match_1ToN, with code passed to the matcher.
        /// </summary>
        public bool match_1ToN(ImageSignature80 sig, int code)
        {
            abmbln.meTrainingBF.setScale();
            bool x;
            int n = check();
            if (n < 0)
            {
                this.appendText("1:N Checking: Filters are not trained! " + n + "!\n");
                return (false);
            }
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("1:N, Please train the NeuralFilter!\n");
                return (false);
            }
            try
            {
                x = meo.match_1ToN(sig,code);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return (false);
            }
            return (x);
        }

        /// <summary>
        /// Same as the two-file findMatchNM, but logs each file name before loading it and forwards
        /// code to match_NToM.
        /// </summary>
        public bool findMatchNM(string a1_txt, string a2_txt, string outputFile, int code)
        {
            ImageLibrary l1 = new ImageLibrary(this.abmbln.display);
            ImageLibrary l2 = new ImageLibrary(this.abmbln.display);
            l1.setSignatureType(this.getSignatureType());
            l2.setSignatureType(this.getSignatureType());
            this.appendText("Load file: " + a1_txt + "\n");
            bool yes = l1.load(a1_txt);
            if (!yes)
            {
                this.appendText("Input file, " + a1_txt + " fails!\n");
                return (false);
            }
            this.appendText("Load file: " + a2_txt + "\n");
            yes = l2.load(a2_txt);
            if (!yes)
            {
                this.appendText("Input file, " + a2_txt + " fails!\n");
                return (false);
            }

            int n1 = 0;
            n1 = (l1.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input file, " + a1_txt + " has no data!\n");
                return (false);
            }
            n1 = 0;
            n1 = (l2.getList().getNUsed());
            if (n1 == 0)
            {
                this.appendText("Input file, " + a2_txt + " has no data!\n");
                return (false);
            }

            yes = match_NToM(l1, l2, outputFile,code);
            l1 = null;
            l2 = null;
            System.GC.Collect();
            return (yes);
        }

        /// <summary>
        /// Same flow as the three-argument match_NToM, with code passed to the matcher and
        /// outputFile opened only after success.
        /// </summary>
        public bool match_NToM(ImageLibrary a1_lib, ImageLibrary a2_lib, string outputFile, int code)
        {
            abmbln.meTrainingBF.setScale();
            bool x;
            int n = check();
            if (n < 0)
            {
                this.appendText("N:M Checking: Filters are not trained! " + n + "!\n");
                return (false);
            }
            x = this.meo.setTrainingInput(abmbln.meTraining.getAbmtga(),
                this.abmbln.meTraining.getAbmtga1(),
                abmbln.meTrainingBF.getAbmbilsw_Scaled().radius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().relativeRadius,
                abmbln.meTrainingBF.getAbmbilsw_Scaled().type,
                this.lowCut,
                this.highCut,
                this.getNeuralOutputType());
            if (!x)
            {
                this.appendText("N:M, Please train the NeuralFilter!\n");
                return (false);
            }
            try
            {
                x = meo.match_NToM(a1_lib, a2_lib, outputFile, code);
            }
            catch (Exception exg)
            {
                this.appendText(exg.ToString()+"\n");
                return (false);
            }
            if (!x)
                return (false);
            this.openFile(outputFile);
            return (true);
        }
    }

}
