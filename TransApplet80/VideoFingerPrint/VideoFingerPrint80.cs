/*
 * Keeps a fingerprint as one flat int array beside identity strings: init sizes the array to N*M
 * and sets status 1, addElement copies a frame's M values in at offset frame*M, and toString
 * writes the result out. setSignature takes the caller's array as it is and leaves N and M
 * unchanged, so those two describe the array only while the caller keeps them in step.
 */
using System;
using System.Globalization;
using System.Text;

namespace Peldador.TransApplet80.VideoFingerPrint
{
    // One video's fingerprint: N frames (one a time step) of M attributes, frame-major (018/030 may
    // store it track-major through setSignature), with the video's identity. toString is one record
    // of a video library file (051 parses it): ID, path, name, videoLengthInSeconds,
    // currentIntervalInMilliSeconds, N, M and the N x M values, tab-separated.
    // Value -10000 at position 0 marks a deleted record.
    public class VideoFingerPrint80
    {
        public int N, M;
        public float videoLengthInSeconds;
        public int currentIntervalInMilliSeconds;
        private string ID = "", path = "", name = "";
        private string x = "0", y = "0", w = "0", h = "0";
        /// <summary>
        /// Status starts at 0, and init sets it to 1. The library writer keeps only fingerprints
        /// whose status is above 0.
        /// </summary>
        private int status = 0, signatureType = 0;
        private int[] signature = new int[0];

        /// <summary>
        /// Any earlier values are dropped: the array is replaced by N*M zeros, for example 300 ints
        /// for N = 3 and M = 100.
        /// </summary>
        public void init(int N1, int M1)
        {
            N = N1;
            M = M1;
            signature = new int[N * M];
            status = 1;
        }

        public bool addElement(int frame, int[] frameSignature)
        {
            // Rejects a frame outside 0..N-1 or an array that is not exactly M long; frame 2 with
            // M = 100 fills positions 200 to 299.
            if (frameSignature == null || frame < 0 || frame >= N || frameSignature.Length != M) return false;
            Array.Copy(frameSignature, 0, signature, frame * M, M);
            return true;
        }

        /// <summary>
        /// The array is kept by reference, so later changes made through it, or through
        /// getSignatureAttributes(), reach this fingerprint.
        /// </summary>
        public void setSignature(int[] s) { signature = s; }
        public int[] getSignatureAttributes() { return signature; }
        public int getSignatureAttributes(int i) { return signature[i]; }

        public bool setSignature_Element_Index(int value, int position)
        {
            if (signature == null || position < 0 || position >= signature.Length) return false;
            signature[position] = value;
            return true;
        }

        public void setID(string s) { ID = s; }
        public void setImagePath(string s) { path = s; }
        public void setImageName(string s) { name = s; }
        public string getID() { return ID; }
        public string getImagePath() { return path; }
        public string getImageName() { return name; }

        public void setStatus(int s) { status = s; }
        public int getStatus() { return status; }
        public void setSignatureType(int t) { signatureType = t; }

        public string getImageX() { return x; }
        public string getImageY() { return y; }
        public string getImageW() { return w; }
        public string getImageH() { return h; }
        public void setImageX(string s) { x = s; }
        public void setImageY(string s) { y = s; }
        public void setImageW(string s) { w = s; }
        public void setImageH(string s) { h = s; }

        // a deep copy of source into this
        public bool setFingerprint(VideoFingerPrint80 source)
        {
            if (source == null || source.signature == null) return false;
            N = source.N; M = source.M;
            videoLengthInSeconds = source.videoLengthInSeconds;
            currentIntervalInMilliSeconds = source.currentIntervalInMilliSeconds;
            ID = source.ID; path = source.path; name = source.name;
            x = source.x; y = source.y; w = source.w; h = source.h;
            status = source.status; signatureType = source.signatureType;
            // Cloning the array keeps later changes to the source's values out of this copy; the
            // strings are immutable and can be shared.
            signature = (int[])source.signature.Clone();
            return true;
        }

        public string toString()
        {
            StringBuilder sb = new StringBuilder();
            // InvariantCulture writes the length with a point, as 12.5, whatever the machine's
            // locale, so a reader that parses invariantly gets the same value back.
            sb.Append(ID + "\t" + path + "\t" + name + "\t" + videoLengthInSeconds.ToString(CultureInfo.InvariantCulture)
                + "\t" + currentIntervalInMilliSeconds + "\t" + N + "\t" + M);
            foreach (int v in signature) sb.Append("\t" + v);
            return sb.ToString();
        }
    }
}
