/*
 * Wires a video matching engine, two video libraries and externally supplied fingerprint filters
 * into one facade that builds fingerprint libraries, loads them and runs 1:1, 1:N and M:N matches.
 * The constructor binds the engine to the reference library vLib, and setExternalLibrary can later
 * rebind it; every load method fills whichever library vLib currently points at. The fingerprint
 * filters are public fields that callers must assign first, or the path-based calls return false
 * or null. Most failures are reported as text through the helper h80 instead of being thrown, and
 * tuning properties pass through to the engine, some range-checked or clamped.
 */
namespace Peldador.TransApplet80.VideoUnSupervisedFilter80
{
        using System;

        using Peldador.TransApplet80.VideoFingerPrint;
        using Peldador.TransApplet80.VideoFingerprintFilter80;
        using Peldador.TransApplet80.ImagePacket80;
        using Peldador.TransApplet80.Helper80;
        using Peldador.TransApplet80.ImagePreProcessing80;
        using Peldador.TransApplet80.ImageProcessing80;
        using Peldador.TransApplet80.ReductionFilter80;
        using Peldador.TransApplet80.VideoMatchingEngine80;

        using System.Windows.Forms;
        using System.IO;
        using Peldador.TransApplet80.VideoResult;

        using VideoLibrary = Peldador.TransApplet80.VideoLibrary80.VideoLibrary80;
        using VideoFingerprintFilterFFMpeg = Peldador.TransApplet80.VideoFingerprintFilterFFMPeg80.VideoFingerprintFilter80;

        /// <summary>
        /// The interface has no access modifier at namespace level, so it is internal, while the
        /// class implementing it is public; findMatch11 and findMatch1N each take either file paths
        /// or ready fingerprints.
        /// </summary>
        interface I_VideoUnSupervisedFilter
        {
                /// <summary>
                /// The implementation returns false for null and leaves the current library and
                /// engine binding untouched.
                /// </summary>
                bool setExternalLibrary(VideoLibrary lib);

                /// <summary>
                /// The second argument is passed unchanged to the reference filter's
                /// getVideoLibrary.
                /// </summary>
                bool createFingerprintLibrary(string[] imageAbsoultePath, string a1_txt);
                bool loadLibrary(string libFile);

                bool loadAdditionalLibrary(string libFile);
                bool loadAdditionalLibraries(string[] libFiles);
                bool loadLibraries(string[] libFiles);

                VideoResult findMatch11(string unknown, string reference);
                VideoResult findMatch1N(string unknown);

                VideoResult findMatch11(VideoFingerPrint80 unknown, VideoFingerPrint80 reference);
                VideoResult findMatch1N(VideoFingerPrint80 unknown);
                /// <summary>
                /// Takes a library file holding the unknown side of the match and an output file
                /// name that is handed to the engine.
                /// </summary>
                VideoResult findMatchMN(string a2_txt, string outputFile);
        };




        public class VideoUnSupervisedFilter80:I_VideoUnSupervisedFilter
        {
                RichTextBox richText1;
                PictureBox pictureBox1;
                internal ImagePacket80 imgpk;
                internal ImagePreProcessing80 imgpp;

                internal ImageProcessing80 ip70;
                internal ReductionFilter80 rd70;

                /// <summary>
                /// Never placed on a form; it is a scratch list of .txt paths that
                /// getFileList(string) fills and getFileList() reads back, and each directory scan
                /// clears it first.
                /// </summary>
                ListBox listBox2=new ListBox();
                internal Helper80 h80;
                internal VideoMatchingEngine80 mEngine;

                /// <summary>
                /// Public, but assigning this field directly does not rebind mEngine, which keeps
                /// the old library; setExternalLibrary updates both together.
                /// </summary>
                public VideoLibrary vLib;
                /// <summary>
                /// Filled again on every M:N call and passed to the engine per call, so it is never
                /// bound to mEngine through setLibrary.
                /// </summary>
                internal VideoLibrary vLibUnknown;  // for M:N


                /// <summary>
                /// Both stay null until a caller assigns them; the key filter fingerprints unknown
                /// videos and the reference filter fingerprints references and builds libraries.
                /// </summary>
                public VideoFingerprintFilter80 vFinFilterKeyExternal;
                public VideoFingerprintFilter80 vFinFilterRefExternal;

                /// <summary>
                /// Of this pair, only the reference filter is read here, by
                /// createFingerprintLibraryFFMpeg.
                /// </summary>
                public VideoFingerprintFilterFFMpeg vFinFilterKeyExternalFFMpeg;
                public VideoFingerprintFilterFFMpeg vFinFilterRefExternalFFMpeg;



                /// <summary>
                /// Stores the given UI and image helpers, creates the helper, engine and two
                /// libraries all reporting to display1, and leaves every fingerprint filter null.
                /// </summary>
                public VideoUnSupervisedFilter80(RichTextBox display1, PictureBox pictureBox11, ImagePacket80 imgpk1, ImagePreProcessing80 imgpp1, ImageProcessing80 ip70_1, ReductionFilter80 rd70_1)
                {
                        richText1 = display1;
                        pictureBox1 = pictureBox11;
                        imgpk = imgpk1;
                        imgpp = imgpp1;
                        ip70 = ip70_1;
                        rd70 = rd70_1;

                        h80 = new Helper80(display1);
                        mEngine = new VideoMatchingEngine80(display1);
                        vLib = new VideoLibrary(display1);
                        vLibUnknown = new VideoLibrary(display1);



                        // Without this binding, 1:N and M:N calls would reach an engine with no
                        // reference library.
                        mEngine.setLibrary(vLib);


                }

               


                /// <summary>
                /// On success the same library object becomes both vLib and the engine's library,
                /// so later loads go into the caller's library.
                /// </summary>
                public bool setExternalLibrary(VideoLibrary lib)
                {
                        if (lib == null)
                        {
                                return false;
                        }
                        else
                        {
                                vLib = lib;
                                mEngine.setLibrary(vLib);
                                return true;
                        }
                }
                /// <summary>
                /// Returns false with a message for a null path array, false silently when no
                /// reference filter is set, and false after logging any exception; otherwise
                /// returns the filter's own result. The built library is not loaded into vLib here,
                /// so a caller must still call loadLibrary.
                /// </summary>
                public bool createFingerprintLibrary(string[] imageAbsoultePath, string a1_txt)
                {
                        try
                        {
                                if (imageAbsoultePath == null)
                                {
                                        h80.appendText("Invalid File!\n");
                                        return false;
                                }


                                if (vFinFilterRefExternal == null)
                                {
                                        return false;
                                }
                                return vFinFilterRefExternal.getVideoLibrary(imageAbsoultePath, a1_txt);
                        }
                        catch (Exception e)
                        {
                                h80.appendText(e.ToString() + "\n");
                                return false;
                        }//end catch
                }

                /// <summary>
                /// Same checks and error handling as createFingerprintLibrary, but it builds the
                /// library through the FFMpeg-based reference filter.
                /// </summary>
                public bool createFingerprintLibraryFFMpeg(string[] imageAbsoultePath, string a1_txt)
                {
                        try
                        {
                                if (imageAbsoultePath == null)
                                {
                                        h80.appendText("Invalid File!\n");
                                        return false;
                                }


                                if (vFinFilterRefExternalFFMpeg == null)
                                {
                                        return false;
                                }
                                return vFinFilterRefExternalFFMpeg.getVideoLibrary(imageAbsoultePath, a1_txt);
                        }
                        catch (Exception e)
                        {
                                h80.appendText(e.ToString() + "\n");
                                return false;
                        }//end catch
                }

              
                /// <summary>
                /// Loads into the library vLib refers to now, which is the one bound to the engine;
                /// failure appends a message and exceptions are written with setText, and both
                /// return false.
                /// </summary>
                public bool loadLibrary(string a1_txt)
                {
                        try
                        {
                                bool ret1 = vLib.load(a1_txt);
                                if (!ret1)
                                {
                                        h80.appendText("Load fails\n");
                                        return false;
                                }
                                return true;
                        }
                        catch (Exception e)
                        {
                                h80.setText(e.ToString());
                                return false;
                        }
                }


                /// <summary>
                /// Adds one more file to vLib through the library's own loadAdditionalLibrary, with
                /// the same reporting as loadLibrary.
                /// </summary>
                public bool loadAdditionalLibrary(string a1_txt)
                {
                        try
                        {
                                bool ret1 = vLib.loadAdditionalLibrary(a1_txt);
                                if (!ret1)
                                {
                                        h80.appendText("Load fails\n");
                                        return false;
                                }
                                return true;
                        }
                        catch (Exception e)
                        {
                                h80.setText(e.ToString());
                                return false;
                        }
                }

                /// <summary>
                /// Passes the whole array to vLib in one call, so success or failure is reported
                /// for the list as a whole, not per file.
                /// </summary>
                public bool loadAdditionalLibraries(string[] a1_txt)
                {
                        try
                        {
                                bool ret1 = vLib.loadAdditionalLibraryList(a1_txt);
                                if (!ret1)
                                {
                                        h80.appendText("Load fails\n");
                                        return false;
                                }
                                return true;
                        }
                        catch (Exception e)
                        {
                                h80.setText(e.ToString());
                                return false;
                        }
                }

             
                /// <summary>
                /// An empty array returns false; a null array is not checked, so reading Length
                /// throws to the caller. For {a, b, c}, a is loaded with loadLibrary and {b, c} are
                /// then added with loadAdditionalLibraries; if that second step fails, a stays
                /// loaded.
                /// </summary>
                public bool loadLibraries(string[] libFiles)
                {
                        if (libFiles.Length == 0)
                        {
                                return false;
                        }

                        string a1_txt = libFiles[0];
                        bool ret2 = loadLibrary(a1_txt);
                        if (!ret2)
                        {
                                return false;
                        }
                        if (libFiles.Length == 1)
                        {
                                return true;
                        }

                        // Copies every path after the first, so an array of n paths yields a tail
                        // of n - 1.
                        string[] sub = new string[libFiles.Length-1];
                        for (int i = 0; i < sub.Length; i++)
                        {
                                sub[i] = libFiles[i + 1];
                        }
                        ret2 = loadAdditionalLibraries(sub);
                        if (!ret2)
                        {
                                return false;
                        }
                        return true;

                }


              

                /// <summary>
                /// The list is cleared before the folder check, so a missing folder leaves it
                /// empty. Only files directly in the folder are scanned, and the match on the .txt
                /// suffix is case-sensitive, so a file ending in .TXT is skipped.
                /// </summary>
                private bool getFileList(string sLibrary)
                {
                        try
                        {
                                listBox2.Items.Clear();

                                if (!Directory.Exists(sLibrary))
                                {
                                        h80.setText("Library folder, " + sLibrary + ", does not exist!\n");
                                        return false;
                                }

                                string[] files = Directory.GetFiles(sLibrary);

                                int n = files.Length;
                                for (int i = 0; i < n; i++)
                                {
                                        if (files[i].EndsWith(".txt"))
                                        {
                                                listBox2.Items.Add(files[i]);
                                        }
                                }
                        }
                        catch (Exception e)
                        {
                                h80.setText(e.ToString() + "\n");
                                return false;
                        }
                        return true;
                }

                /// <summary>
                /// Copies the current list items into an array in list order, converting each with
                /// ToString.
                /// </summary>
                private string[] getFileList()
                {
                        int n = listBox2.Items.Count;
                        string[] files = new string[n];
                        for (int i = 0; i < n; i++)
                        {
                                files[i] = listBox2.Items[i].ToString();
                        }
                        return files;
                }


                /// <summary>
                /// The first .txt path in the list becomes the main library and the rest are added
                /// to it. Directory.GetFiles does not guarantee an order, so which file loads first
                /// depends on what the file system returns.
                /// </summary>
                public bool loadLibraries(string dirName)
                {
                        bool ret1 = getFileList(dirName);
                        if (!ret1)
                        {
                                return false;
                        }
                        if (listBox2.Items.Count == 0)
                        {
                                h80.setText("Empty Library List!\n");
                                return false;
                        }

                        return loadLibraries(getFileList());

                }

                /// <summary>
                /// Every .txt file found is appended to the library already in vLib, and none of
                /// them replaces it.
                /// </summary>
                public bool loadAdditionalLibraries(string dirName)
                {
                        bool ret1 = getFileList(dirName);
                        if (!ret1)
                        {
                                return false;
                        }
                        if (listBox2.Items.Count == 0)
                        {
                                h80.setText("Empty Library List!\n");
                                return false;
                        }
                        return loadAdditionalLibraries(getFileList());
                }


                /// <summary>
                /// Matches two ready fingerprints directly through the engine, without using either
                /// fingerprint filter.
                /// </summary>
                public VideoResult findMatch11(VideoFingerPrint80 unknown, VideoFingerPrint80 reference)
                {
                        return mEngine.findMatch11(unknown,reference);
                }

                 /// <summary>
                 /// Needs both filters, and the unknown and the reference are each fingerprinted
                 /// with their own filter. Whatever the filters return, null included, is passed to
                 /// the engine unchecked.
                 /// </summary>
                 public VideoResult findMatch11(string unknown, string reference)
                {
                        if (vFinFilterKeyExternal == null)
                        {
                                h80.setText("Null Fingerprint Filter !\n");
                                return null;
                        }
                        if (vFinFilterRefExternal == null)
                        {
                                h80.setText("Null Fingerprint Filter !\n");
                                return null;
                        }

                        VideoFingerPrint80 vu = vFinFilterKeyExternal.getFingerprint(unknown);
                        VideoFingerPrint80 vr = vFinFilterRefExternal.getFingerprint(reference);

                        return findMatch11(vu,vr);
                }


                 /// <summary>
                 /// Passes the call to the engine's multiple-instance 1:1 match unchanged.
                 /// </summary>
                 internal VideoResult findMatch11_MultipleInstance(VideoFingerPrint80 unknown, VideoFingerPrint80 reference)
                 {
                         return mEngine.findMatch11_MultipleInstance(unknown, reference);
                 }


                 /// <summary>
                 /// Matches one fingerprint through the engine's multiple-instance search, using
                 /// the library the engine holds.
                 /// </summary>
                 public VideoResult findMatch_MultipleInstance(VideoFingerPrint80 sig)
                 {
                         return mEngine.findMatch_MultipleInstance(sig);
                 }


            
                /// <summary>
                /// Fingerprints the path with the key filter and searches the library bound to the
                /// engine; only the key filter has to be set.
                /// </summary>
                public VideoResult findMatch1N(string unknown)
                {
                        if (vFinFilterKeyExternal == null)
                        {
                                h80.setText("Null Fingerprint Filter !\n");
                                return null;
                        }

                        VideoFingerPrint80 vu = vFinFilterKeyExternal.getFingerprint(unknown);

                        return findMatch1N(vu);
                }
                /// <summary>
                /// Loads a2_txt into vLibUnknown each time, then has the engine match it against
                /// its bound reference library. A failed load or any exception returns null, with
                /// the failure reported through h80.
                /// </summary>
                public VideoResult findMatchMN(string a2_txt,string outputFile)
                {
                        try
                        {
                                h80.appendText("Load library ...\n");
                                bool ret1 = vLibUnknown.load(a2_txt);
                                if (!ret1)
                                {
                                        h80.appendText("Load fails\n");
                                        return null;
                                }
                                // Printed only after the unknown library has loaded, so it marks
                                // the switch from loading to matching.
                                h80.appendText("2. M:N Matching!\n");

              

                                return mEngine.findMatchMN(vLibUnknown, outputFile);
                        }
                        catch (Exception e)
                        {
                                h80.setText(e.ToString());
                                return null;
                        }
                }

                /// <summary>
                /// Follows the same steps as findMatchMN, but calls the engine's multiple-instance
                /// M:N match.
                /// </summary>
                public VideoResult findMatchMN_MultipleInstance(string a2_txt, string outputFile)
                {
                        try
                        {
                                h80.appendText("Load library ...\n");
                                bool ret1 = vLibUnknown.load(a2_txt);
                                if (!ret1)
                                {
                                        h80.appendText("Load fails\n");
                                        return null;
                                }
                                h80.appendText("2. M:N Matching!\n");



                                return mEngine.findMatchMN_MultipleInstance(vLibUnknown, outputFile);
                        }
                        catch (Exception e)
                        {
                                h80.setText(e.ToString());
                                return null;
                        }
                }


                /// <summary>
                /// Searches the library last given to the engine through setLibrary, which is vLib
                /// unless it has since been rebound.
                /// </summary>
                public VideoResult findMatch1N(VideoFingerPrint80 unknown)
                {
                        
                        return mEngine.findMatch(unknown);
                }






                /// <summary>
                /// Passed straight to the engine with no range check, unlike the BioImageFilter
                /// properties below.
                /// </summary>
                public int Tolerance
                {
                        get
                        {
                               
                                        return mEngine.Tolerance;
                                



                        }
                        set
                        {
                                
                                       mEngine.Tolerance=value;


                                        return;
                          
                        }
                }//end property

                 /// <summary>
                 /// The property is spelled Bluring here, but it reads and writes the engine's
                 /// Blurring value.
                 /// </summary>
                 public int  Bluring
                {
                        get
                        {

                                return mEngine.Blurring;




                        }
                        set
                        {

                                mEngine.Blurring=value;


                                return;

                        }
                }//end property
                 public int Sensitivity
                {
                        get
                        {

                                return mEngine.Sensitivity;




                        }
                        set
                        {

                                mEngine.Sensitivity=value;


                                return;

                        }
                }//end property

                 public int Threshold
                 {
                         get
                         {

                                 return mEngine.Threshold;




                         }
                         set
                         {

                                 mEngine.Threshold=value;


                                 return;

                         }
                 }//end property
                 

                 /// <summary>
                 /// Only values from 0 to 100 inclusive are applied; any other value is ignored
                 /// without a message. For example, setting 150 keeps the previous value, and the
                 /// getter keeps returning it.
                 /// </summary>
                 public int Blurring_BioImageFilter
                 {
                         get
                         {

                                 return mEngine.Blurring_BioImageFilter;




                         }
                         set
                         {


                                 if (value >= 0 && value <= 100)
                                 {
                                         mEngine.Blurring_BioImageFilter = value;
                                 }

                         }
                 }//end property
                /// <summary>
                /// Applies the same silent 0 to 100 check as Blurring_BioImageFilter.
                /// </summary>
                public int  Sensitivity_BioImageFilter
                {
                        get
                        {

                                return mEngine.Sensitivity_BioImageFilter;




                        }
                        set
                        {

                                if (value >= 0 && value <= 100)
                                {
                                        mEngine.Sensitivity_BioImageFilter = value;
                                }

                        }
                }//end property

                /// <summary>
                /// Applies the same silent 0 to 100 check; unlike the plain Tolerance property,
                /// out-of-range values never reach the engine.
                /// </summary>
                public int Tolerance_BioImageFilter
                {
                        get
                        {

                                return mEngine.Tolerance_BioImageFilter;




                        }
                        set
                        {

                                if (value >= 0 && value <= 100)
                                {
                                        mEngine.Tolerance_BioImageFilter = value;
                                }

                        }
                }//end property

                /// <summary>
                /// Applies the same silent 0 to 100 check as the other BioImageFilter properties.
                /// </summary>
                public int Threshold_BioImageFilter
                {
                        get
                        {

                                return mEngine.Threshold_BioImageFilter;




                        }
                        set
                        {

                                if (value >= 0 && value <= 100)
                                {
                                        mEngine.Threshold_BioImageFilter = value;
                                }

                        }
                }//end property

                 /// <summary>
                 /// Returns -1 with a message when no key filter is set. It reads only the key
                 /// filter, which relies on the setter giving both filters the same value.
                 /// </summary>
                 public int TimeIntervalInMillisecond
                 {
                         get {
                                 if (vFinFilterKeyExternal == null)
                                 {
                                         h80.setText("Null Fingerprint Filter !\n");
                                         return -1;
                                 }
                                 else
                                 {
                                         return vFinFilterKeyExternal.getTimeINtervalInMillisecond();
                                 }
                         }
                         // Needs both filters, and if either is null neither is changed. The value
                         // is clamped to 20 through 10000 and written to both, so key and
                         // reference filters keep the same interval: 5 becomes 20, 500 stays 500,
                         // 9999 stays 9999, and both 10000 and 25000 become 10000.
                         set {
                                 if (vFinFilterKeyExternal == null)
                                 {
                                         h80.setText("Null Fingerprint Filter !\n");
                                         return ;
                                 }
                                 if (vFinFilterRefExternal == null)
                                 {
                                         h80.setText("Null Fingerprint Filter !\n");
                                         return ;
                                 }
                                 if (value < 20)
                                 {
                                         vFinFilterKeyExternal.setTimeINtervalInMillisecond(20);
                                         vFinFilterRefExternal.setTimeINtervalInMillisecond(20);
                                 }
                                 else  if (value < 10000)
                                 {
                                         vFinFilterKeyExternal.setTimeINtervalInMillisecond(value);
                                         vFinFilterRefExternal.setTimeINtervalInMillisecond(value);
                                 }
                                 else
                                 {
                                               vFinFilterKeyExternal.setTimeINtervalInMillisecond(10000);
                                         vFinFilterRefExternal.setTimeINtervalInMillisecond(10000);
                                 }
                         }
                 }//end property

        }//end class
}//end namespace
