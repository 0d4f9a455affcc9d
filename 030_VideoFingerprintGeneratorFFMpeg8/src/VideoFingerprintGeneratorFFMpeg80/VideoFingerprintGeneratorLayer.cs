/*
 * Produces a fingerprint for one video file through a chain of steps, each of which logs a message
 * and returns null when it fails. The chain checks the path and extension, sets up a
 * MyFingerprint, loads the file, runs it at the configured interval, and optionally reorders the
 * result. Settings and per-run state live in the data base class, shared through inheritance.
 * Exceptions are logged and also give null.
 */
using System;
using Peldador.TransApplet80.VideoFingerPrint;



namespace Peldador.TransApplet80.VideoFingerprintGeneratorFFMpeg80
{
    /// <summary>
    /// Keeps the owner reference, the current MyFingerprint, the file name and the tunable
    /// settings, each starting at its default until the owner changes it.
    /// </summary>
    class VideoFingerprintGeneratorLayerData
    {
        internal VideoFingerprintGenerator80 a;

        // for handling video
        internal MyFingerprint mainObj;
        internal string sFileName;

        /// <summary>
        /// When false, only failures are logged, and the progress messages in getFingerprint are
        /// skipped.
        /// </summary>
        internal bool canPrint = false;

        // finger print type 1 -CV vector reordering  0 - regular CV vector
        internal int fingerprintType = 0;
        internal int normalizedW = 200;
        internal int normalizedH = 200;
        internal VideoFileFormats vfc = new VideoFileFormats();

        // time interval, millisecond
        internal int timeINtervalInMillisecond = 1000;

        internal VideoFingerprintGeneratorLayerData(VideoFingerprintGenerator80 a1)
        {
            a = a1;
        }

        internal void appendText(string s)
        {
            // Messages go through the owner's helper, so the owner's h80 must be set before
            // anything is logged.
            a.h80.appendText(s);
        }
    }

    class VideoFingerprintGeneratorLayerLow : VideoFingerprintGeneratorLayerData
    {
    
        internal VideoFingerprintGeneratorLayerLow(VideoFingerprintGenerator80 a1) : base(a1) { }
    }

    class VideoFingerprintGeneratorLayer : VideoFingerprintGeneratorLayerLow
    {
        internal VideoFingerprintGeneratorLayer(VideoFingerprintGenerator80 a1) : base(a1) { }

        /// <summary>
        /// The steps must run in this order: initVideoFingerPrint, then initFlvObject, then start;
        /// reArranging runs only after start succeeds and only for type 1.
        /// </summary>
        public VideoFingerPrint80 getFingerprint(string fileName)
        {
            try
            {
                mainObj = null;
                // A new MyFingerprint is made on each call, so every run works on fresh state.
                mainObj = new MyFingerprint(this);
                if (fileName == null)
                {
                    appendText("Invalid File: " + fileName + " !\n");
                    return null;
                }

                // Rejects missing files and unlisted extensions before any setup work.
                if (!vfc.checkVideoFormats(fileName))
                {
                    appendText("Not accepted video file\n");
                    return null;
                }

                if(canPrint) appendText("File exist: " + fileName + " !\n");

                // setup
                if (!mainObj.initVideoFingerPrint())
                {
                    appendText("Initialization Fails!\n");
                    return null;
                }

                if (!mainObj.initFlvObject(fileName))
                {
                    appendText("Invalid File: " + fileName + " !\n");
                    return null;
                }
                else
                {
                    sFileName = fileName;
                    if(canPrint) appendText("File load: " + fileName + " !\n");
                }

                if (canPrint) appendText("init: " + fileName + " !\n");
                sFileName = fileName;

                // run
                if (!mainObj.start(timeINtervalInMillisecond))
                {
                    appendText("Computation Fail Fails!\n");
                    return null;
                }

                // if necessary
                if (fingerprintType == 1)
                {
                    if (!mainObj.reArranging())
                    {
                        appendText("Computation Fail Fails!\n");
                        return null;
                    }
                }

                // With type 0 the result comes straight from start; with type 1 it is returned
                // only after reArranging succeeds.
                return mainObj.myFingerprint;
            }
            catch (Exception ex) { appendText(ex.ToString() + "\n"); }

            // Reached after an exception has been written to the log as text.
            return null;
        }
        
    }
}
