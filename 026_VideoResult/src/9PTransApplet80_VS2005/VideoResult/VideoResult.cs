/*
 * Stores a list of video match records and turns them into tab-separated text. Each record holds
 * an ID, name, path, length, score, timing values and five key columns. VideoResult is the public
 * entry point, and it forwards every add and read call to a VideoResultLayer. That layer keeps
 * thirteen ListBox controls as parallel columns, so record i is item i of every list, and the
 * record count comes from the ID list alone. Reading a value also moves that list's selection.
 * ToStrings reads the rows back through VideoResult's getters and converts frame numbers to
 * seconds using each row's own interval.
 */
using System;
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;


namespace Peldador.TransApplet80.VideoResult
{
    /// <summary>
    /// Holds no state. Both methods read a VideoResult row by row through its public getters and
    /// build a header plus one tab-separated line per row. They differ only in line endings and in
    /// a trailing blank line.
    /// </summary>
    class ToStrings {

        /**
          *  Serialization 
          */

        /// <summary>
        /// Serialize all fields without keys.
        /// 2007/9/17
        /// ToString() in VideoResult.cs was changed to point to here.
        /// </summary>
        /// <param name="vr"></param>
        /// <returns></returns>
        public String toStringWithoutKeys(Peldador.TransApplet80.VideoResult.VideoResult vr) {
            // Returns an empty string when there are no rows, otherwise a header and one line per
            // row, each ending in a bare line feed. If any exception is thrown, for example by a
            // non-numeric or missing timing value, the partial text is dropped and the prefixed
            // exception text is returned instead. Both results are plain strings, so callers
            // cannot tell a table from an error by type.
            try {
                System.Text.StringBuilder sb;
                int n;
                // The row count comes only from the ID column, while the other columns are read by
                // index and return null wherever they are shorter.
                n = vr.getNumberOfMatches();
                if (n == 0) {
                    // With no rows, not even the header is produced.
                    return "";
                }
                sb = new System.Text.StringBuilder();
                // The header names Length twice. The first is the stored video length, copied as
                // text; the last is the matched length, converted to seconds below.
                sb.Append("ID\tName\tPath\tLength\tScore\tStart\tLength\n");
                int s;
                float l;
                float dt;
                float sTime, lTime;
                // Each pass reads row i from every column and adds exactly one output line.
                for (int i = 0; i < n; i++) {
                    // The start frame is parsed as an int, so a start value with a fractional part
                    // throws here and control goes to the catch.
                    s = int.Parse(vr.getVideoStartInFrameNumber(i));
                    // int.Parse and float.Parse use the current culture's number format, so the
                    // decimal separator stored in these strings must match it.
                    l = float.Parse(vr.getVideoMatchedLengthInFrameNumber(i));
                    // dt is seconds per frame: the interval in milliseconds divided by 1000. For
                    // example, an interval of 40, a start frame of 250 and a matched length of 125
                    // give dt 0.04, a start of about 10 seconds and a length of about 5 seconds,
                    // allowing for float rounding.
                    dt = float.Parse(vr.getCurrentIntervalInMilliSeconds(i)) / 1000;
                    sTime = s * dt;
                    lTime = l * dt;

                    // ID, name, path, length and score are written as stored, and a null among
                    // them becomes empty text in the concatenation. The start and length fields
                    // are the computed seconds in float's default string form.
                    sb.Append(
                        vr.getVideoID(i) + "\t" +
                        vr.getVideoName(i) + "\t" +
                        vr.getVideoPath(i) + "\t" +
                        vr.getVideoLengthInSeconds(i) + "\t" +
                        vr.getVideoScore(i) + "\t" +
                        sTime + "\t" +
                        lTime + "\n");
                }
                // Returned only when every row parsed and formatted without an exception.
                return sb.ToString();
            } catch (System.Exception e) {
                // The fixed prefix followed by the full exception text takes the place of the
                // table.
                return "TransApplet70: " + e.ToString();
            }
        }

        /// <summary>
        /// Serialize all fields without keys, with \r\n. So it can be
        /// written to text file or applet parameter.
        /// 2007/9/22
        /// </summary>
        /// <param name="vr"></param>
        /// <returns></returns>
        public String toStringTextFile(Peldador.TransApplet80.VideoResult.VideoResult vr)
        {
            // Produces the same columns and rows as toStringWithoutKeys, but ends each line with a
            // carriage return and line feed. One more line break follows the last row, so
            // non-empty text ends with a blank line.
            try
            {
                System.Text.StringBuilder sb;
                int n;
                n = vr.getNumberOfMatches();
                if (n == 0)
                {
                    // An empty result still has no header and no trailing line break.
                    return "";
                }
                sb = new System.Text.StringBuilder();
                sb.Append("ID\tName\tPath\tLength\tScore\tStart\tLength");
                // Characters 13 and 10 are carriage return and line feed, written after the
                // header.
                sb.Append(""+(char)13+(char)10);

                int s;
                float l;
                float dt;
                float sTime, lTime;
                for (int i = 0; i < n; i++)
                {
                    // Same timing conversion as the other method: seconds equal the frame number
                    // times the interval in milliseconds, divided by 1000.
                    s = int.Parse(vr.getVideoStartInFrameNumber(i));
                    l = float.Parse(vr.getVideoMatchedLengthInFrameNumber(i));
                    dt = float.Parse(vr.getCurrentIntervalInMilliSeconds(i)) / 1000;
                    sTime = s * dt;
                    lTime = l * dt;

                    // The row is appended without a terminator; the following line adds the
                    // carriage return and line feed.
                    sb.Append(
                        vr.getVideoID(i) + "\t" +
                        vr.getVideoName(i) + "\t" +
                        vr.getVideoPath(i) + "\t" +
                        vr.getVideoLengthInSeconds(i) + "\t" +
                        vr.getVideoScore(i) + "\t" +
                        sTime + "\t" +
                        lTime);
                    sb.Append("" + (char)13 + (char)10);
                }
                // This extra line break after the loop leaves an empty line at the end of the
                // text.
                sb.Append("" + (char)13 + (char)10);
                return sb.ToString();
            }
            catch (System.Exception e)
            {
                // Any failure discards the rows already built and returns the prefixed exception
                // text.
                return "TransApplet70: " + e.ToString();
            }
        }
    }
    /// <summary>
    /// Holds the storage: a back reference to the owning VideoResult plus one ListBox per column.
    /// Within this file only the lists' Items collections and SelectedIndex are used, so they serve
    /// as ordered string storage with a current position.
    /// </summary>
    class VideoResultLayerData {

        /// <summary>
        /// The owner, whose setText receives init's messages.
        /// </summary>
        internal VideoResult a;

        /// <summary>
        /// Column lists. Each holds one string per record, and index i in every list belongs to the
        /// same record. This first list also defines the record count for the whole object.
        /// </summary>
        internal ListBox sVideoID = new ListBox();
        internal ListBox sVideoName = new ListBox();
        internal ListBox sVideoPath = new ListBox();
        internal ListBox sVideoLengthInSeconds = new ListBox();
        /// <summary>
        /// Interval and frame columns hold text that ToStrings later parses: milliseconds per
        /// frame, start frame and matched length in frames.
        /// </summary>
        internal ListBox sCurrentIntervalInMilliSeconds = new ListBox();
        internal ListBox sVideoStartInFrameNumber = new ListBox();
        internal ListBox sVideoMatchedLengthInFrameNumber = new ListBox();
        internal ListBox sVideoScore = new ListBox();
        /// <summary>
        /// Key columns. VideoResult.add fills them with empty text when the source has no value,
        /// keeping them as long as the ID column.
        /// </summary>
        internal ListBox sKey0 = new ListBox();
        internal ListBox sKey1 = new ListBox();
        internal ListBox sKey2 = new ListBox();
        internal ListBox sKey3 = new ListBox();
        internal ListBox sKey4 = new ListBox();

        /// <summary>
        /// The lists already exist, empty, from the field initialisers; the constructor only
        /// records the owner.
        /// </summary>
        public VideoResultLayerData(VideoResult a1)
        {
            a = a1;
        }
    }

    /// <summary>
    /// General methods directly to  data model.
    /// </summary>
    class VideoResultLayerLow : VideoResultLayerData {
        /// <summary>
        /// Adds no members and only passes the owner on to the data layer.
        /// </summary>
        public VideoResultLayerLow(VideoResult a1) : base(a1) { }
    }

    /// <summary>
    /// The working layer. It adds clearing, initial selection, counting, appending and indexed or
    /// whole-column reads on the inherited lists.
    /// </summary>
    class VideoResultLayer : VideoResultLayerLow {
        /// <summary>
        /// The owner passed here is the one init reports to.
        /// </summary>
        public VideoResultLayer(VideoResult a1) 
            : base(a1) { }
        
        /**
          *  Basic methods 
          */

        /// <summary>
        /// clear output fields
        /// </summary>
        public void clear()
        {
            // Empties every column, so getN then returns 0 and getStatus returns false. The owner
            // reference is kept.
            sVideoID.Items.Clear();
            sVideoName.Items.Clear();
            sVideoPath.Items.Clear();
            sVideoLengthInSeconds.Items.Clear();
            sCurrentIntervalInMilliSeconds.Items.Clear();
            sVideoStartInFrameNumber.Items.Clear();
            sVideoMatchedLengthInFrameNumber.Items.Clear();
            sVideoScore.Items.Clear();
            sKey0.Items.Clear();
            sKey1.Items.Clear();
            sKey2.Items.Clear();
            sKey3.Items.Clear();
            sKey4.Items.Clear();
        }

        /// <summary>
        /// Locate in first item
        /// </summary>
        public void init()
        {
            // With no records, init only writes a message to the owner and leaves every selection
            // unchanged.
            if (getN() == 0)
            {
                a.setText("No output data!\n");
                return;
            }
            try
            {
                // Selects row 0 in every list. If any list is empty while the ID list is not, the
                // assignment throws and the lists after it keep their earlier selection. The
                // exception text then replaces the message window's contents.
                sVideoID.SelectedIndex = 0;
                sVideoName.SelectedIndex = 0;
                sVideoPath.SelectedIndex = 0;
                sVideoLengthInSeconds.SelectedIndex = 0;
                sCurrentIntervalInMilliSeconds.SelectedIndex = 0;
                sVideoStartInFrameNumber.SelectedIndex = 0;
                sVideoMatchedLengthInFrameNumber.SelectedIndex = 0;
                sVideoScore.SelectedIndex = 0;
                sKey0.SelectedIndex = 0;
                sKey1.SelectedIndex = 0;
                sKey2.SelectedIndex = 0;
                sKey3.SelectedIndex = 0;
                sKey4.SelectedIndex = 0;
            }
            catch (System.Exception e) { a.setText(e.ToString() + "\n"); }
        }

        /// <summary>
        /// True only when at least one video ID has been added; the other columns are not checked.
        /// </summary>
        public bool getStatus()
        {
            // Derived from getN, so a record that has other fields but no ID yet is not counted.
            return (getN() > 0) ? true : false;
        }

        /// <summary>
        /// Get number of returned items
        /// </summary>
        /// <returns></returns>
        public int getN()
        {
            // Only the ID column is counted, and every consumer, including ToStrings and
            // VideoResult.add, loops up to this number.
            return sVideoID.Items.Count;
        }


        /**
          *  Add methods
          */

        public void addVideoID(String si)
        {
            // Each add appends to the end of its own list only. A record is complete, and aligned
            // across all lists, only once every column has received its value.
            sVideoID.Items.Add(si);
        }
        public void addVideoName(String si)
        {
            sVideoName.Items.Add(si);
        }
        public void addVideoPath(String si)
        {
            sVideoPath.Items.Add(si);
        }
        public void addVideoLengthInSeconds(String si)
        {
            sVideoLengthInSeconds.Items.Add(si);
        }
        public void addCurrentIntervalInMilliSeconds(String si)
        {
            // Stored as text; ToStrings parses it with float.Parse, so it must be numeric for
            // formatting to succeed.
            sCurrentIntervalInMilliSeconds.Items.Add(si);
        }
        public void addVideoStartInFrameNumber(String si)
        {
            // ToStrings parses this with int.Parse, so it must be a whole number.
            sVideoStartInFrameNumber.Items.Add(si);
        }
        public void addVideoMatchedLengthInFrameNumber(String si)
        {
            // ToStrings parses this with float.Parse, so a fractional frame count is accepted.
            sVideoMatchedLengthInFrameNumber.Items.Add(si);
        }
        public void addVideoScore(String si)
        {
            sVideoScore.Items.Add(si);
        }
        /// <summary>
        /// The key columns are not read by ToStrings; they are only copied by add and returned by
        /// the key getters.
        /// </summary>
        public void addkey0(String si)
        {
            sKey0.Items.Add(si);
        }
        public void addkey1(String si)
        {
            sKey1.Items.Add(si);
        }
        public void addkey2(String si)
        {
            sKey2.Items.Add(si);
        }
        public void addkey3(String si)
        {
            sKey3.Items.Add(si);
        }
        public void addkey4(String si)
        {
            sKey4.Items.Add(si);
        }

        /**
          *  Reading methods
          */

        public int getSelectedIndex()
        {
            // Returns the ID list's selection. It is -1 before any selection and is moved by every
            // ID read: after getVideoID() it points to the last row, and after init to row 0.
            return sVideoID.SelectedIndex;
        }

        /// <summary>
        /// An index outside 0 to Count-1 returns null rather than throwing. A valid index selects
        /// that item and returns its text, so every read also moves this list's selection. For
        /// example, with 3 items, i = 2 returns the third item and i = 3 returns null.
        /// </summary>
        public String getVideoID(int i)
        {
            if ((i >= 0) && (i < sVideoID.Items.Count))
            {
                sVideoID.SelectedIndex = i;
                return (sVideoID.SelectedItem.ToString());
            }
            return null;
        }
        /// <summary>
        /// Same bounds rule as getVideoID(int), but checked against this list's own count, which
        /// can differ from the record count.
        /// </summary>
        public String getVideoName(int i)
        {
            if ((i >= 0) && (i < sVideoName.Items.Count))
            {
                sVideoName.SelectedIndex = i;
                return (sVideoName.SelectedItem.ToString());
            }
            return null;
        }

        /// <summary>
        /// Null for an out-of-range index; a valid read leaves the path list selected at i.
        /// </summary>
        public String getVideoPath(int i)
        {
            if ((i >= 0) && (i < sVideoPath.Items.Count))
            {
                sVideoPath.SelectedIndex = i;
                return (sVideoPath.SelectedItem.ToString());
            }
            return null;
        }

        /// <summary>
        /// The length text is returned as stored. ToStrings copies it unparsed, unlike the timing
        /// columns.
        /// </summary>
        public String getVideoLengthInSeconds(int i)
        {
            if ((i >= 0) && (i < sVideoLengthInSeconds.Items.Count))
            {
                sVideoLengthInSeconds.SelectedIndex = i;
                return (sVideoLengthInSeconds.SelectedItem.ToString());
            }
            return null;
        }

        /// <summary>
        /// A null result here makes float.Parse in ToStrings throw, which turns the whole formatted
        /// output into the error text.
        /// </summary>
        public String getCurrentIntervalInMilliSeconds(int i)
        {
            if ((i >= 0) && (i < sCurrentIntervalInMilliSeconds.Items.Count))
            {
                sCurrentIntervalInMilliSeconds.SelectedIndex = i;
                return (sCurrentIntervalInMilliSeconds.SelectedItem.ToString());
            }
            return null;
        }

        /// <summary>
        /// Same rule; ToStrings depends on this returning text it can parse as a whole number for
        /// every row.
        /// </summary>
        public String getVideoStartInFrameNumber(int i)
        {
            if ((i >= 0) && (i < sVideoStartInFrameNumber.Items.Count))
            {
                sVideoStartInFrameNumber.SelectedIndex = i;
                return (sVideoStartInFrameNumber.SelectedItem.ToString());
            }
            return null;
        }

        /// <summary>
        /// Same rule; a null result reaches float.Parse in ToStrings and ends formatting with the
        /// error text.
        /// </summary>
        public String getVideoMatchedLengthInFrameNumber(int i)
        {
            if ((i >= 0) && (i < sVideoMatchedLengthInFrameNumber.Items.Count))
            {
                sVideoMatchedLengthInFrameNumber.SelectedIndex = i;
                return (sVideoMatchedLengthInFrameNumber.SelectedItem.ToString());
            }
            return null;
        }

        /// <summary>
        /// The score is returned as stored text, with no numeric conversion anywhere in this file.
        /// </summary>
        public String getVideoScore(int i)
        {
            if ((i >= 0) && (i < sVideoScore.Items.Count))
            {
                sVideoScore.SelectedIndex = i;
                return (sVideoScore.SelectedItem.ToString());
            }
            return null;
        }

        /// <summary>
        /// Key getters follow the same rule. VideoResult.add relies on their null result for a
        /// missing row and substitutes empty text.
        /// </summary>
        public String getKey0(int i)
        {
            if ((i >= 0) && (i < sKey0.Items.Count))
            {
                sKey0.SelectedIndex = i;
                return (sKey0.SelectedItem.ToString());
            }
            return null;
        }

        /// <summary>
        /// Same null-on-out-of-range rule as the other key getters.
        /// </summary>
        public String getKey1(int i)
        {
            if ((i >= 0) && (i < sKey1.Items.Count))
            {
                sKey1.SelectedIndex = i;
                return (sKey1.SelectedItem.ToString());
            }
            return null;
        }
        public String getKey2(int i)
        {
            if ((i >= 0) && (i < sKey2.Items.Count))
            {
                sKey2.SelectedIndex = i;
                return (sKey2.SelectedItem.ToString());
            }
            return null;
        }
        public String getKey3(int i)
        {
            if ((i >= 0) && (i < sKey3.Items.Count))
            {
                sKey3.SelectedIndex = i;
                return (sKey3.SelectedItem.ToString());
            }
            return null;
        }
        public String getKey4(int i)
        {
            if ((i >= 0) && (i < sKey4.Items.Count))
            {
                sKey4.SelectedIndex = i;
                return (sKey4.SelectedItem.ToString());
            }
            return null;
        }
        
        /// <summary>
        /// Whole-column read. It returns null rather than an empty array when the list has no
        /// items; otherwise it copies every item in order and leaves the selection on the last
        /// item.
        /// </summary>
        public String[] getVideoID()
        {
            if (sVideoID.Items.Count <= 0)
                return null;
            // The array length is this list's own count, not getN, although for the ID list the
            // two are the same.
            String[] g = new String[sVideoID.Items.Count];
            for (int i = 0; i < sVideoID.Items.Count; i++)
            {
                sVideoID.SelectedIndex = i;
                g[i] = sVideoID.SelectedItem.ToString();
            }
            return g;
        }
        
        /// <summary>
        /// Same as getVideoID(): null when empty, otherwise items in stored order, with the
        /// selection left on the last one.
        /// </summary>
        public String[] getVideoName()
        {
            if (sVideoName.Items.Count <= 0)
                return null;
            String[] g = new String[sVideoName.Items.Count];
            for (int i = 0; i < sVideoName.Items.Count; i++)
            {
                sVideoName.SelectedIndex = i;
                g[i] = sVideoName.SelectedItem.ToString();
            }
            return g;
        }

        /// <summary>
        /// The array matches the path list's own length, which may differ from the ID list's
        /// length.
        /// </summary>
        public String[] getVideoPath()
        {
            if (sVideoPath.Items.Count <= 0)
                return null;
            String[] g = new String[sVideoPath.Items.Count];
            for (int i = 0; i < sVideoPath.Items.Count; i++)
            {
                sVideoPath.SelectedIndex = i;
                g[i] = sVideoPath.SelectedItem.ToString();
            }
            return g;
        }

        /// <summary>
        /// Null for an empty column; otherwise every stored length in order.
        /// </summary>
        public String[] getVideoLengthInSeconds()
        {
            if (sVideoLengthInSeconds.Items.Count <= 0)
                return null;
            String[] g = new String[sVideoLengthInSeconds.Items.Count];
            for (int i = 0; i < sVideoLengthInSeconds.Items.Count; i++)
            {
                sVideoLengthInSeconds.SelectedIndex = i;
                g[i] = sVideoLengthInSeconds.SelectedItem.ToString();
            }
            return g;
        }

        /// <summary>
        /// Null for an empty column; otherwise every stored interval in order.
        /// </summary>
        public String[] getCurrentIntervalInMilliSeconds()
        {
            if (sCurrentIntervalInMilliSeconds.Items.Count <= 0)
                return null;
            String[] g = new String[sCurrentIntervalInMilliSeconds.Items.Count];
            for (int i = 0; i < sCurrentIntervalInMilliSeconds.Items.Count; i++)
            {
                sCurrentIntervalInMilliSeconds.SelectedIndex = i;
                g[i] = sCurrentIntervalInMilliSeconds.SelectedItem.ToString();
            }
            return g;
        }

        /// <summary>
        /// Null for an empty column; the returned strings are unparsed frame numbers.
        /// </summary>
        public String[] getVideoStartInFrameNumber()
        {
            if (sVideoStartInFrameNumber.Items.Count <= 0)
                return null;
            String[] g = new String[sVideoStartInFrameNumber.Items.Count];
            for (int i = 0; i < sVideoStartInFrameNumber.Items.Count; i++)
            {
                sVideoStartInFrameNumber.SelectedIndex = i;
                g[i] = sVideoStartInFrameNumber.SelectedItem.ToString();
            }
            return g;
        }

        /// <summary>
        /// Null for an empty column; otherwise every matched length in order, still as text.
        /// </summary>
        public String[] getVideoMatchedLengthInFrameNumber()
        {
            if (sVideoMatchedLengthInFrameNumber.Items.Count <= 0)
                return null;
            String[] g = new String[sVideoMatchedLengthInFrameNumber.Items.Count];
            for (int i = 0; i < sVideoMatchedLengthInFrameNumber.Items.Count; i++)
            {
                sVideoMatchedLengthInFrameNumber.SelectedIndex = i;
                g[i] = sVideoMatchedLengthInFrameNumber.SelectedItem.ToString();
            }
            return g;
        }

        /// <summary>
        /// Null for an empty column; otherwise every score in insertion order, with no sorting
        /// applied.
        /// </summary>
        public String[] getVideoScore()
        {
            if (sVideoScore.Items.Count <= 0)
                return null;
            String[] g = new String[sVideoScore.Items.Count];
            for (int i = 0; i < sVideoScore.Items.Count; i++)
            {
                sVideoScore.SelectedIndex = i;
                g[i] = sVideoScore.SelectedItem.ToString();
            }
            return g;
        }
        
        /// <summary>
        /// Key columns use the same whole-column rule: null when empty, selection ending on the
        /// last item.
        /// </summary>
        public String[] getKey0()
        {
            if (sKey0.Items.Count <= 0)
                return null;
            String[] g = new String[sKey0.Items.Count];
            for (int i = 0; i < sKey0.Items.Count; i++)
            {
                sKey0.SelectedIndex = i;
                g[i] = sKey0.SelectedItem.ToString();
            }
            return g;
        }
        /// <summary>
        /// Null when the column has no items; otherwise items in order.
        /// </summary>
        public String[] getKey1()
        {
            if (sKey1.Items.Count <= 0)
                return null;
            String[] g = new String[sKey1.Items.Count];
            for (int i = 0; i < sKey1.Items.Count; i++)
            {
                sKey1.SelectedIndex = i;
                g[i] = sKey1.SelectedItem.ToString();
            }
            return g;
        }
        public String[] getKey2()
        {
            if (sKey2.Items.Count <= 0)
                return null;
            String[] g = new String[sKey2.Items.Count];
            for (int i = 0; i < sKey2.Items.Count; i++)
            {
                sKey2.SelectedIndex = i;
                g[i] = sKey2.SelectedItem.ToString();
            }
            return g;
        }
        public String[] getKey3()
        {
            if (sKey3.Items.Count <= 0)
                return null;
            String[] g = new String[sKey3.Items.Count];
            for (int i = 0; i < sKey3.Items.Count; i++)
            {
                sKey3.SelectedIndex = i;
                g[i] = sKey3.SelectedItem.ToString();
            }
            return g;
        }
        public String[] getKey4()
        {
            if (sKey4.Items.Count <= 0)
                return null;
            String[] g = new String[sKey4.Items.Count];
            for (int i = 0; i < sKey4.Items.Count; i++)
            {
                sKey4.SelectedIndex = i;
                g[i] = sKey4.SelectedItem.ToString();
            }
            return g;
        }
    }

    /// <summary>
    /// Search result class for TransFL and TransEP.
    /// 2007-11-20
    /// </summary>
    public class VideoResult
    {
        

        /// <summary>
        /// Storage and operations; every add and read on VideoResult is forwarded to this layer.
        /// </summary>
        internal VideoResultLayer abmol;
        /// <summary>
        /// Formatter used by toString and toStringTextFile, which pass this instance to it.
        /// </summary>
        internal ToStrings ts;
        /// <summary>
        /// Message target. setText and appendText write through it, and getMessage reads its
        /// display3 text.
        /// </summary>
        internal MessageWindow msg;

        /// <summary>
        /// SearchResult may send warning message to RichTextBox.
        /// </summary>
        /// <param name="richTextBox1a"></param>
        public VideoResult(RichTextBox richTextBox1a)
        {
            // The layer receives this instance so that init can report through setText.
            abmol = new VideoResultLayer(this);
            ts = new ToStrings();
            // Messages go to the RichTextBox the caller passed in.
            msg = new MessageWindow(richTextBox1a);
        }

        /// <summary>
        /// No message window. Messages go to an internal RichTextBox.
        /// </summary>
        public VideoResult()
        {
            // Creates the same layer and formatter as the other constructor; only the message
            // target differs.
            abmol = new VideoResultLayer(this);
            ts = new ToStrings();
            // The new RichTextBox is not added to any form here, but it still collects messages
            // that getMessage can return.
            msg = new Peldador.TransApplet80.Helper80.MessageWindow(new RichTextBox());
        }

        /// <summary>
        /// Get status of the instance. It is ready for data output if true.
        /// </summary>
        /// <returns></returns>
        public bool getStatus()
        { return abmol.getStatus(); }

        /// <summary>
        /// getNumberOfMatches()
        /// </summary>
        /// <returns></returns>
        public int getNumberOfMatches()
        { return abmol.getN(); }

        /// <summary>
        /// add all data in vr to this.
        /// 2007/3/29
        /// </summary>
        /// <param name="vr"></param>
        /// <returns></returns>
        public bool add(VideoResult vr)
        {
            // Returns false, without changing this instance, when the source is null or has no
            // records.
            if (vr == null)
                return false;
            // The count is read once before the loop, from the source's ID column.
            int n = vr.getNumberOfMatches();
            if (n == 0)
                return false;
            // Appends each source row after the existing rows, so existing indexes do not change
            // and duplicates are not detected. For example, 2 rows here plus 3 from vr gives 5,
            // with vr's row 0 landing at index 2.
            for (int i = 0; i < n; i++)
            {
                // Reading through vr's getters also moves vr's list selections.
                abmol.addVideoID(vr.getVideoID(i));
                abmol.addVideoName(vr.getVideoName(i));
                abmol.addVideoPath(vr.getVideoPath(i));
                abmol.addVideoLengthInSeconds(vr.getVideoLengthInSeconds(i));
                abmol.addCurrentIntervalInMilliSeconds(vr.getCurrentIntervalInMilliSeconds(i));
                abmol.addVideoStartInFrameNumber(vr.getVideoStartInFrameNumber(i));
                abmol.addVideoMatchedLengthInFrameNumber(vr.getVideoMatchedLengthInFrameNumber(i));
                abmol.addVideoScore(vr.getVideoScore(i));
                // Only the key columns turn a missing value into empty text. A source whose key
                // lists are shorter than its ID list still adds one key per row, so this
                // instance's key columns stay aligned.
                abmol.addkey0(vr.getKey0(i) ?? "");
                abmol.addkey1(vr.getKey1(i) ?? "");
                abmol.addkey2(vr.getKey2(i) ?? "");
                abmol.addkey3(vr.getKey3(i) ?? "");
                abmol.addkey4(vr.getKey4(i) ?? "");
            }
            // True means at least one row was appended to every column.
            return true;
        }

        /**
          *  Add methods
          */
        public void addVideoID(String si) { 
            // Each add forwards to a single column. Add every column once per record so that row
            // indexes stay aligned, as counting, reading and formatting all assume.
            abmol.addVideoID(si); 
        }
        public void addVideoName(String si) {
            abmol.addVideoName(si); 
        }
        /// <summary>
        /// Appends to the path column only; getN does not change until an ID is added.
        /// </summary>
        public void addVideoPath(String si) {
            abmol.addVideoPath(si); 
        }
        /// <summary>
        /// The four timing and length adds feed the values ToStrings parses, so they should be
        /// numeric text.
        /// </summary>
        public void addVideoLengthInSeconds(String si) { 
            abmol.addVideoLengthInSeconds(si); 
        }
        public void addCurrentIntervalInMilliSeconds(String si) { 
            abmol.addCurrentIntervalInMilliSeconds(si); 
        }
        public void addVideoStartInFrameNumber(String si) { 
            abmol.addVideoStartInFrameNumber(si); 
        }
        public void addVideoMatchedLengthInFrameNumber(String si) {
            abmol.addVideoMatchedLengthInFrameNumber(si); 
        }
        /// <summary>
        /// Appends to the score column only.
        /// </summary>
        public void addVideoScore(String si) { 
            abmol.addVideoScore(si); 
        }
        /// <summary>
        /// The key adds forward without substituting anything for missing values; only
        /// add(VideoResult) does that.
        /// </summary>
        public void addkey0(String si) { 
            abmol.addkey0(si); 
        }
        public void addkey1(String si) {
            abmol.addkey1(si); 
        }
        public void addkey2(String si) { 
            abmol.addkey2(si); 
        }
        public void addkey3(String si) { 
            abmol.addkey3(si); 
        }
        public void addkey4(String si) { 
            abmol.addkey4(si); 
        }

        /**
          *  Read methods
          */

        /// <summary>
        /// getVideoID(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getVideoID(int i)
        { return abmol.getVideoID(i); }
        /// <summary>
        /// getVideoID(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getVideoID()
        { return abmol.getVideoID(); }

        /// <summary>
        /// getVideoName(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getVideoName(int i)
        { return abmol.getVideoName(i); }
        /// <summary>
        /// getVideoName(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getVideoName()
        { return abmol.getVideoName(); }

        /// <summary>
        /// getVideoPath(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getVideoPath(int i)
        { return abmol.getVideoPath(i); }
        /// <summary>
        /// getVideoPath(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getVideoPath()
        { return abmol.getVideoPath(); }

        /// <summary>
        /// getVideoLengthInSeconds(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getVideoLengthInSeconds(int i)
        { return abmol.getVideoLengthInSeconds(i); }
        /// <summary>
        /// getVideoLengthInSeconds(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getVideoLengthInSeconds()
        { return abmol.getVideoLengthInSeconds(); }

        /// <summary>
        /// getCurrentIntervalInMilliSeconds(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getCurrentIntervalInMilliSeconds(int i)
        { return abmol.getCurrentIntervalInMilliSeconds(i); }
        /// <summary>
        /// getCurrentIntervalInMilliSeconds(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getCurrentIntervalInMilliSeconds()
        { return abmol.getCurrentIntervalInMilliSeconds(); }

        /// <summary>
        /// getVideoStartInFrameNumber(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getVideoStartInFrameNumber(int i)
        { return abmol.getVideoStartInFrameNumber(i); }
        /// <summary>
        /// getVideoStartInFrameNumber(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getVideoStartInFrameNumber()
        { return abmol.getVideoStartInFrameNumber(); }

        /// <summary>
        /// getVideoMatchedLengthInFrameNumber(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getVideoMatchedLengthInFrameNumber(int i)
        { return abmol.getVideoMatchedLengthInFrameNumber(i); }
        /// <summary>
        /// getVideoMatchedLengthInFrameNumber(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getVideoMatchedLengthInFrameNumber()
        { return abmol.getVideoMatchedLengthInFrameNumber(); }

        /// <summary>
        /// getVideoScore(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getVideoScore(int i)
        { return abmol.getVideoScore(i); }
        /// <summary>
        /// getVideoScore(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getVideoScore()
        { return abmol.getVideoScore(); }

        /// <summary>
        /// getkey0(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getKey0(int i)
        { return abmol.getKey0(i); }
        /// <summary>
        /// getkey0(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getKey0()
        { return abmol.getKey0(); }

        /// <summary>
        /// getkey1(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getKey1(int i)
        { return abmol.getKey1(i); }
        /// <summary>
        /// getkey1(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getKey1()
        { return abmol.getKey1(); }

        /// <summary>
        /// getkey2(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getKey2(int i)
        { return abmol.getKey2(i); }
        /// <summary>
        /// getkey2(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getKey2()
        { return abmol.getKey2(); }

        /// <summary>
        /// getkey3(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getKey3(int i)
        { return abmol.getKey3(i); }
        /// <summary>
        /// getkey3(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getKey3()
        { return abmol.getKey3(); }

        /// <summary>
        /// getkey4(int i).
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public String getKey4(int i)
        { return abmol.getKey4(i); }
        /// <summary>
        /// getkey4(void). Return all output values.
        /// </summary>
        /// <returns></returns>
        public String[] getKey4()
        { return abmol.getKey4(); }

        /// <summary>
        /// Sort VideoResult. Not implemented.
        /// </summary>
        /// <returns></returns>
        public VideoResult sort()
        { return this; }

        /// <summary>
        /// String format for data file or display. Contains ID name path length score start length.
        /// </summary>
        /// <returns></returns>
        public String toString()
        {
            // Named toString with a lowercase t, so it does not override Object.ToString.
            // Converting a VideoResult to a string by other means does not produce this table. The
            // returned text uses bare line feeds.
            return ts.toStringWithoutKeys(this);
        }

        /// <summary>
        /// String format for data file or display. Contains ID name path length score start length.
        /// </summary>
        /// <returns></returns>
        public String toStringTextFile()
        {
            // Returns the carriage-return and line-feed form with a trailing blank line, or the
            // prefixed exception text if formatting fails.
            return ts.toStringTextFile(this);
        }

        /// <summary>
        /// Abstarct information of this class.
        /// </summary>
        /// <returns></returns>
        public String getInfomation()
        {
            // Fixed text, independent of the stored data.
            return "Peldador.TransApplet";
        }

        /// <summary>
        /// Embed message.
        /// </summary>
        /// <returns></returns>
        public String getMessage()
        {
            // Returns all text the message window currently holds, including any message written
            // by init.
            return msg.display3.Text;
        }

        /// <summary>
        /// Send message to message text panel.
        /// </summary>
        /// <param name="s"></param>
        internal void appendText(String s)
        {
            // Adds to the message window without clearing it. Being internal, it can only be
            // called from this assembly.
            msg.appendText(s);
        }

        /// <summary>
        /// Replace all text in message window.
        /// </summary>
        /// <param name="s"></param>
        internal void setText(String s)
        {
            // Replaces the message window's text; init uses this, so each init message discards
            // earlier ones.
            msg.setText(s);
        }

    }

    /// <summary>
    /// Interface for all classes that share VideoResult.cs.
    /// </summary>
    public interface I_VideoResult
    {
        /// <summary>
        /// Return true if ready to ouput data. False if otherwise.
        /// </summary>
        /// <returns></returns>
        bool getStatus();

        /// <summary>
        /// getNumberOfMatch()
        /// </summary>
        /// <returns></returns>
        int getNumberOfMatches();

        /// <summary>
        /// getVideoID(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getVideoID(int i);
        /// <summary>
        /// getVideoID()
        /// </summary>
        /// <returns></returns>
        String[] getVideoID();

        /// <summary>
        /// getVideoName(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getVideoName(int i);
        /// <summary>
        /// getVideoName()
        /// </summary>
        /// <returns></returns>
        String[] getVideoName();

        /// <summary>
        /// getVideoPath(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getVideoPath(int i);

        /// <summary>
        /// getVideoPath()
        /// </summary>
        /// <returns></returns>
        String[] getVideoPath();

        /// <summary>
        /// getVideoLengthInSeconds(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getVideoLengthInSeconds(int i);

        /// <summary>
        /// getVideoLengthInSeconds()
        /// </summary>
        /// <returns></returns>
        String[] getVideoLengthInSeconds();

        /// <summary>
        /// getCurrentIntervalInMilliSeconds(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getCurrentIntervalInMilliSeconds(int i);
        /// <summary>
        /// getCurrentIntervalInMilliSeconds()
        /// </summary>
        /// <returns></returns>
        String[] getCurrentIntervalInMilliSeconds();

        /// <summary>
        /// getVideoStartInFrameNumber(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getVideoStartInFrameNumber(int i);
        /// <summary>
        /// getVideoStartInFrameNumber()
        /// </summary>
        /// <returns></returns>
        String[] getVideoStartInFrameNumber();

        /// <summary>
        /// getVideoMatchedLengthInFrameNumber(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getVideoMatchedLengthInFrameNumber(int i);

        /// <summary>
        /// getVideoMatchedLengthInFrameNumber()
        /// </summary>
        /// <returns></returns>
        String[] getVideoMatchedLengthInFrameNumber();

        /// <summary>
        /// getVideoScore(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getVideoScore(int i);
        /// <summary>
        /// getVideoScore()
        /// </summary>
        /// <returns></returns>
        String[] getVideoScore();

        /// <summary>
        /// getkey0(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getKey0(int i);
        /// <summary>
        /// getkey0()
        /// </summary>
        /// <returns></returns>
        String[] getKey0();

        /// <summary>
        /// getkey1(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getKey1(int i);
        /// <summary>
        /// getkey1()
        /// </summary>
        /// <returns></returns>
        String[] getKey1();

        /// <summary> 
        /// getkey2(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getKey2(int i);
        /// <summary>
        /// getkey2()
        /// </summary>
        /// <returns></returns>
        String[] getKey2();

        /// <summary>
        /// getkey3(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getKey3(int i);
        /// <summary>
        /// getkey3()
        /// </summary>
        /// <returns></returns>
        String[] getKey3();

        /// <summary>
        /// getkey4(int i)
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        String getKey4(int i);
        /// <summary>
        /// getkey4()
        /// </summary>
        /// <returns></returns>
        String[] getKey4();

        /// <summary>
        /// Sort
        /// </summary>
        /// <returns></returns>
        VideoResult sort();

        /// <summary>
        /// toString()
        /// </summary>
        /// <returns></returns>
        String toString();
    }

    
}
