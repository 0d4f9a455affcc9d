/*
 * Parses one tab-separated text record into a VideoFingerPrint80. The fields are ID, image path,
 * image name, video length, interval, N and M, followed by N*M integer signature elements.
 * StringToFingerPrint80 is the public entry point and passes each string to
 * StringToFingerPrintLayer. That layer owns one VideoFingerPrint80 and a message string, and both
 * are overwritten on every call. A caller that keeps an earlier result therefore sees it change on
 * the next parse.
 */
using Peldador.TransApplet80.VideoFingerPrint;
using System;

namespace Peldador.TransApplet80.StringToFingerPrint80
{
    class StringToFingerPrintLayerLow
    {
        public StringToFingerPrintLayerLow() { }
    }

    class StringToFingerPrintLayer : StringToFingerPrintLayerLow
    {
        /// <summary>
        /// Created once in the constructor and refilled by every parse, so each successful call
        /// returns this same object.
        /// </summary>
        VideoFingerPrint80 x = null;

        public StringToFingerPrintLayer()
        {
            x = new VideoFingerPrint80();
        }

        int signatureType;
        public int getSignatureType()
        {
            return signatureType;
        }
        /// <summary>
        /// Clamps the value into 0..1: for example, -3 becomes 0 and 5 becomes 1.
        /// </summary>
        public void setSignatureType(int x)
        {
            if (x < 0)
            {
                signatureType = 0;
            }
            else if (x > 1)
            {
                signatureType = 1;
            }
            else
            {
                signatureType = x;
            }
        }
        /// <summary>
        /// Type 0 goes to the unkeyed path and type 1 to the keyed path; both end in the same
        /// parser.
        /// </summary>
        public VideoFingerPrint80 createSignature(string s)
        {
            if (getSignatureType() == 0)
            {
                return createSignature_withoutKey(s);
            }
            else
            {
                return createSignature_withKey(s);
            }
        }

        public VideoFingerPrint80 createSignature_withKey(string s)
        {
            return createSignature_withoutKey(s);
        }

        /// <summary>
        /// Sets status to 0 before parsing. Status becomes 1 when all fields are read and -1 when
        /// any field is missing or unparsable. If an element is rejected, the method returns null
        /// with status still 0.
        /// </summary>
        public VideoFingerPrint80 createSignature_withoutKey(string s)
        {
            x.setStatus(0);
            x.setSignatureType(0);

            message = "";
            string s_begin;
            int count = 0;
            try
            {
                int n0, n1, index;
                bool ok;
                n0 = 0;
                // If no tab is left, IndexOf gives -1 and Substring throws, which lands in the
                // catch below. A null input also ends there.
                n1 = s.IndexOf("\t");
                s_begin = s.Substring(n0, n1 - n0);
                s = s.Substring(n1 + 1);

                x.setID(s_begin);

                n1 = s.IndexOf("\t");
                s_begin = s.Substring(n0, n1 - n0);
                s = s.Substring(n1 + 1);
                x.setImagePath(s_begin);

                n1 = s.IndexOf("\t");
                s_begin = s.Substring(n0, n1 - n0);
                s = s.Substring(n1 + 1);
                x.setImageName(s_begin);

                n1 = s.IndexOf("\t");
                s_begin = s.Substring(n0, n1 - n0);
                s = s.Substring(n1 + 1);
                // Invariant culture makes a value like "12.5" parse with a dot whatever the
                // machine's locale.
                x.videoLengthInSeconds = float.Parse(s_begin, System.Globalization.CultureInfo.InvariantCulture);

                n1 = s.IndexOf("\t");
                s_begin = s.Substring(n0, n1 - n0);
                s = s.Substring(n1 + 1);
                x.currentIntervalInMilliSeconds = int.Parse(s_begin);

                n1 = s.IndexOf("\t");
                s_begin = s.Substring(n0, n1 - n0);
                s = s.Substring(n1 + 1);
                x.N = int.Parse(s_begin);

                n1 = s.IndexOf("\t");
                s_begin = s.Substring(n0, n1 - n0);
                s = s.Substring(n1 + 1);
                x.M = int.Parse(s_begin);

                // Runs before any element is stored, using the N and M just read.
                x.init(x.N, x.M);

                message = "";

                // Reads every element except the last, each of which is followed by a tab. With
                // N=2 and M=3, counts 0 to 4 are read here and count 5 after the loop.
                for (count = 0; count < x.N * x.M - 1; count++)
                {
                    n1 = s.IndexOf("\t");
                    s_begin = s.Substring(n0, n1 - n0);
                    s = s.Substring(n1 + 1);
                    index = int.Parse(s_begin.Trim());

                    // A rejected index stops parsing, appends the count and index to the message,
                    // and returns null instead of the object.
                    ok = x.setSignature_Element_Index(index, count);
                    if (!ok)
                    {
                        appendText("Inserting fail (index attraibutes) : " + count + " " + index);
                        return null;
                    }
                }
        
                // The last field has no trailing tab, so the remainder is used; Trim drops a
                // trailing newline.
                index = int.Parse(s.Trim());
                ok = x.setSignature_Element_Index(index, count);
                
                x.setStatus(1);
                x.setSignatureType(0);
            }
            catch
            {
                // Replaces the message with how far parsing got, then writes -10000 to element 0
                // and returns the object with status -1.
                setText("Reading signature file: Records do not have enough fields: " + count + " " + x.N + " " + x.M + "\n");
                x.setSignature_Element_Index(-10000, 0);
                x.setStatus(-1);
                return x;
            }
            setText("x.toString () = " + x.toString());
            return x;
        }

        /// <summary>
        /// Checks X, Y, W and H in that order. The first one that is not an integer resets all four
        /// to "0" and makes the method return false; it returns true only when all four parse.
        /// </summary>
        public bool check(VideoFingerPrint80 tp)
        {
            try
            {
                int.Parse(tp.getImageX());
            }
            catch
            {
                tp.setImageX("0");
                tp.setImageY("0");
                tp.setImageW("0");
                tp.setImageH("0");
                return false;
            }

            try
            {
                int.Parse(tp.getImageY());
            }
            catch
            {
                tp.setImageX("0");
                tp.setImageY("0");
                tp.setImageW("0");
                tp.setImageH("0");
                return false;
            }

            try
            {
                int.Parse(tp.getImageW());
            }
            catch
            {
                tp.setImageX("0");
                tp.setImageY("0");
                tp.setImageW("0");
                tp.setImageH("0");
                return false;
            }
            try
            {
                int.Parse(tp.getImageH());
            }
            catch
            {
                tp.setImageX("0");
                tp.setImageY("0");
                tp.setImageW("0");
                tp.setImageH("0");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Holds the outcome of the last parse: the success text, the failure text, or the appended
        /// rejection note.
        /// </summary>
        string message = "";
        public void appendText(string s)
        {
            message = message + s;
        }
        public void setText(string s)
        {
            message = s;
        }
        public string getMessage()
        {
            return message;
        }

    }

    class StringToFingerPrintLayerData
    {
        public StringToFingerPrintLayerData() { }
    }

    /// <summary>
    /// Public wrapper that creates its own layer, so each instance has a separate shared
    /// fingerprint and message.
    /// </summary>
    public class StringToFingerPrint80 : I_StringToFingerPrint
    {
        StringToFingerPrintLayer stflayer = null;
        public StringToFingerPrint80()
        {
            stflayer = new StringToFingerPrintLayer();
        }

        public VideoFingerPrint80 createFingerprint(string s)
        {
            return stflayer.createSignature(s);
        }

        public string getMessage()
        {
            return stflayer.getMessage();
        }

    }

    interface I_StringToFingerPrint
    {
        VideoFingerPrint80 createFingerprint(string s);
    }

}
