/*
 * Loads a list of match records, then steps through them and shows each pair of image files in the
 * CheckMatch window, logging any pair with a missing file. run drives the sequence: getMatchList
 * fills y1 and N1, startChecking walks the records, and cleanRAM then drops the references.
 * Columns 1 and 2 of each record are file names resolved against checkMatch.path. stop clears go
 * to end the walk early. Because cleanRAM sets abmml to null, one instance serves a single run.
 */
namespace Peldador.TransApplet80.Utility80 {
     using System;
    using System.Drawing;
    using System.IO;

    class abmBioLayerCheck {

        CheckMatch checkMatch;
        bool       canPrint;
        /// <summary>
        /// stop clears this flag. The loop reads it before each record, so stopping takes effect
        /// after the current sleep ends.
        /// </summary>
        bool       go=true;

        string inputFile;
        string sbFile;

        int          NLines;
        string[]     lines;
        int          N, N1;
        int[]        blockCount;
        string[][]   blocks;

        public abmBioLayerBioMatchList abmml;

        abmBioLayerBioMatchRecord       x1;
        abmBioLayerBioMatchRecordArray  y1;
        
        public abmBioLayerCheck(CheckMatch a1) {
            checkMatch=a1;
            abmml=new abmBioLayerBioMatchList(checkMatch.msg.getRichTextBox());
        }

        public void setInputFile(String s) {
            inputFile=s;
        }

        /// <summary>
        /// Reads the whole file into sbFile. It logs and returns false when the file is missing or
        /// cannot be read.
        /// </summary>
        public bool Com_recLoadFile(String sFileName) {
            if (!File.Exists(sFileName)) {
                appendText("Cannot find file: "+sFileName+"\n");
                return false;
            }
            FileInfo ff=new FileInfo(sFileName);
            StreamReader ss=ff.OpenText();
            String sInput;
            try {
                sInput=ss.ReadToEnd();
                ss.Close();
                ff=null;
            } catch (Exception) {
                appendText("Cannot read from file: "+sFileName+"\n");
                return false;
            }
            sbFile=sInput;
            return true;
        }

        /// <summary>
        /// Returns true for null, empty or whitespace-only text.
        /// </summary>
        bool isBlank(String s) {
            if (s==null) { return true; }
            s=s.Trim();
            if (s.CompareTo("")==0) { return true; }
            if (s.Length==0) { return true; }
            return false;
        }

        String[] getBlock(int i) {
            return blocks[i];
        }
        void printBlock(String[] sList,int position) {
            appendText("Block "+position+":\n");
            for(int i=0;i<sList.Length;i++) {
                appendText(sList[i]+"\n");
            }
        }
        
        /// <summary>
        /// abmml.getSWStart does the loading. On success, y1 and N1 are cached, and startChecking
        /// and printMatchArray rely on them.
        /// </summary>
        bool getMatchList(String sFileGood) {
            bool r=abmml.getSWStart(sFileGood);
            if (!r) { return r; }
            y1=abmml.getArray();
            N1=y1.getN();
            if (canPrint) {
                printMatchArray();
            }
            return true;
        }

        void printMatchRecord(int M) {
            for(int j=0;j<M;j++) {
                appendText("\t"+x1.get(j));
            }
            appendText("\n");
        }
        
        void printMatchArray() {
            for(int i=0;i<N1;i++) {
                x1=y1.get(i);
                int M=x1.getM();
                appendText(i+">");
                printMatchRecord(M);
            }
        }

        /// <summary>
        /// Compares the two names case-insensitively by upper-casing both. For example, "a.bmp"
        /// matches "A.BMP".
        /// </summary>
        bool match(String currentName,String nextName) {
            String s1=currentName.ToUpper();
            String s2=nextName.ToUpper();
            if (canPrint) {
                appendText("****"+s1+"\t"+s2+"\t"+s1.Equals(s2)+"\n");
            }
            return s1.Equals(s2);
        }

        bool startChecking() {
            bool r;
            int currentWait=checkMatch.delay;
            try {
                string s1,s2;
                s1="";s2="";
                setText("");
                go=true;
                // go is reset here, so a stop from an earlier walk does not block this one.
                for(int i=0;i<N1 && go;i++) {
                    x1=y1.get(i);
                    s1=x1.get(1);
                    s2=x1.get(2);
                    // The path is joined by plain concatenation, so checkMatch.path must already
                    // end with a separator.
                    r=((File.Exists(checkMatch.path+s1))&&(File.Exists(checkMatch.path+s2)));
                    if (r) {
                        displayImage(i,s1,s2);
                        currentWait=checkMatch.delay;
                    } else {
                        if (!File.Exists(checkMatch.path+s1)) {
                            appendText(i+"\t1st Image Not Exist:\t"+checkMatch.path+s1+"\n");
                        }
                        if (!File.Exists(checkMatch.path+s2)) {
                            appendText(i+"\t2nd Image Not Exist:\t"+checkMatch.path+s2+"\n");
                        }
                        // A skipped pair waits only 10 ms, so missing entries pass quickly instead
                        // of taking the full display delay.
                        currentWait=10;
                    }
                    // The sleep blocks the calling thread for each record.
                    System.Threading.Thread.Sleep(currentWait);
                }
            } catch (Exception e) { 
                appendText(e.ToString()+"\n");
                return false;
            }
            return true;
        }

        bool displayImage(int i, String s1,String s2) {
            try { 
                // This line is prepended to the text, so the newest shown pair appears at the top.
                appendTextReverse(i+"\t"+s1+"\t"+s2+"\n");
                // Bitmap.FromFile returns an Image, which is cast to Bitmap for the picture
                // setters.
                checkMatch.setPicture1((Bitmap)(Bitmap.FromFile(checkMatch.path+s1)));
                checkMatch.setPicture2((Bitmap)(Bitmap.FromFile(checkMatch.path+s2)));
            } catch (Exception e) { 
                appendText(e.ToString()+"\n");
                return false;
            }
            return true;
        }

        void PrintMatchList(string[] sList,string sKey)
        {
            appendText("Match List "+sKey+":\n");
            for (int i=0;i<sList.Length;i++) {
                appendText(sList[i]+"\n");
            }
        }

        public bool stop() {
            go=false;
            return true;
        }

        public bool run(String sFileGood) {
            appendText("Get "+sFileGood+"... \n");
            bool r=getMatchList(sFileGood);
            if (!r) {
                return false;
            }
            appendText("Check... \n");
            // run returns true whenever the list loaded, whatever startChecking returned.
            r=startChecking();
            cleanRAM();
            return true;
        }

        public void cleanRAM() {
            inputFile=null;
            sbFile=null;
            x1=null;
            y1=null;
            abmml=null;
        }

        String getFileName(string currentFullName) {
            // For "dir\\x.bmp" this returns "x.bmp". With no backslash, pos is -1 and the whole
            // string comes back.
            int pos=currentFullName.LastIndexOf("\\");
            return currentFullName.Substring(pos+1);
        }
        
        void appendText(string s){
            checkMatch.appendText(s);
        }
        void appendTextReverse(string s){
            // The new text is placed before the current contents.
            checkMatch.setText(s+checkMatch.getText());
        }
        void setText(string s){
            checkMatch.setText(s);
        }
        
    }

}
