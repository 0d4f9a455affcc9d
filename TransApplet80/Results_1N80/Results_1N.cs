/*
 * Stores each column as its own list of strings in a fixed array of 20, with the ten key columns
 * from KEY0 on. Rows line up only through the order in which callers add cells, and a row exists
 * once its score is added, so other columns may be shorter. Reads past a column's end fall back to
 * defaults. sort and sortWithKeys build new tables and leave this one as it is, and the toString
 * forms write tab-separated lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Peldador.TransApplet80.Results_1N80
{
    // The result table of the image engines: parallel string columns, one row per match
    // (a row for each addScore).
    public class Results_1N
    {
        private const int ID = 0, NAME = 1, PATH = 2, SCORE = 3, X = 4, Y = 5, W = 6, H = 7, R = 8, S = 9, KEY0 = 10;
        /// <summary>
        /// Ten fixed columns (ID through S) plus ten key columns.
        /// </summary>
        private List<string>[] columns = new List<string>[20];

        public Results_1N()
        {
            for (int i = 0; i < columns.Length; i++) columns[i] = new List<string>();
        }

        public Results_1N(RichTextBox display) : this()
        {
        }

        public void addImageID(string s) { columns[ID].Add(s); }
        public void addImageName(string s) { columns[NAME].Add(s); }
        public void addImagePath(string s) { columns[PATH].Add(s); }
        public void addScore(string s) { columns[SCORE].Add(s); }
        public void addX(string s) { columns[X].Add(s); }
        public void addY(string s) { columns[Y].Add(s); }
        public void addW(string s) { columns[W].Add(s); }
        public void addH(string s) { columns[H].Add(s); }
        public void addR(string s) { columns[R].Add(s); }
        public void addS(string s) { columns[S].Add(s); }
        public void addKey0(string s) { columns[KEY0 + 0].Add(s); }
        public void addKey1(string s) { columns[KEY0 + 1].Add(s); }
        public void addKey2(string s) { columns[KEY0 + 2].Add(s); }
        public void addKey3(string s) { columns[KEY0 + 3].Add(s); }
        public void addKey4(string s) { columns[KEY0 + 4].Add(s); }
        public void addKey5(string s) { columns[KEY0 + 5].Add(s); }
        public void addKey6(string s) { columns[KEY0 + 6].Add(s); }
        public void addKey7(string s) { columns[KEY0 + 7].Add(s); }
        public void addKey8(string s) { columns[KEY0 + 8].Add(s); }
        public void addKey9(string s) { columns[KEY0 + 9].Add(s); }

        public string getImageID(int i) { return get(ID, i); }
        public string getImageName(int i) { return get(NAME, i); }
        public string getImagePath(int i) { return get(PATH, i); }
        public string getScore(int i) { return get(SCORE, i); }
        public string getX(int i) { return get(X, i); }
        public string getY(int i) { return get(Y, i); }
        public string getW(int i) { return get(W, i); }
        public string getH(int i) { return get(H, i); }
        public string getR(int i) { return get(R, i); }
        public string getKey0(int i) { return get(KEY0 + 0, i); }
        public string getKey1(int i) { return get(KEY0 + 1, i); }
        public string getKey2(int i) { return get(KEY0 + 2, i); }
        public string getKey3(int i) { return get(KEY0 + 3, i); }
        public string getKey4(int i) { return get(KEY0 + 4, i); }
        public string getKey5(int i) { return get(KEY0 + 5, i); }
        public string getKey6(int i) { return get(KEY0 + 6, i); }
        public string getKey7(int i) { return get(KEY0 + 7, i); }
        public string getKey8(int i) { return get(KEY0 + 8, i); }
        public string getKey9(int i) { return get(KEY0 + 9, i); }

        // a missing cell reads "" ("0" for a score, which 015 parses from an empty result)
        private string get(int column, int i)
        {
            // A negative or too-large index falls back to the default rather than throwing.
            if (i >= 0 && i < columns[column].Count) return columns[column][i];
            return column == SCORE ? "0" : "";
        }

        /// <summary>
        /// Rows are counted by the score column alone.
        /// </summary>
        public int getNumberOfMatches() { return columns[SCORE].Count; }

        public bool getStatus() { return getNumberOfMatches() > 0; }

        public void clear()
        {
            foreach (List<string> c in columns) c.Clear();
        }

        // descending score
        public Results_1N sort()
        {
            // Scores are compared as numbers, so "87" ranks above "9"; ties keep their original
            // order.
            return sorted(Enumerable.Range(0, getNumberOfMatches()).OrderByDescending(i => score(i)));
        }

        // grouped by image name, each group by descending score
        public Results_1N sortWithKeys()
        {
            return sorted(Enumerable.Range(0, getNumberOfMatches())
                .OrderBy(i => getImageName(i), StringComparer.Ordinal).ThenByDescending(i => score(i)));
        }

        private double score(int i)
        {
            double d;
            // Scores are parsed with the invariant culture, and an unparsable score counts as 0.
            return double.TryParse(getScore(i), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        private Results_1N sorted(IEnumerable<int> order)
        {
            Results_1N r = new Results_1N();
            foreach (int i in order)
                for (int c = 0; c < columns.Length; c++)
                    if (columns[c].Count > 0) r.columns[c].Add(get(c, i));
            return r;
        }

        // one line a row: ID, name, path, score, x, y, w, h
        public string toStringNN()
        {
            // R is 8, so only columns 0..7 are written.
            return toString(R);
        }

        // one line a row with every column
        public string toString()
        {
            // Writes all 20 columns, with "" for any missing cell.
            return toString(columns.Length);
        }

        private string toString(int nColumns)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < getNumberOfMatches(); i++)
                sb.Append(string.Join("\t", Enumerable.Range(0, nColumns).Select(c => get(c, i))) + "\n");
            return sb.ToString();
        }
    }
}
