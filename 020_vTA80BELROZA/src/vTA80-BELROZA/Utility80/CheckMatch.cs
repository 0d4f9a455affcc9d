/*
 * Holds two picture boxes, a rich text box wrapped in Helper80, an image folder path and a match
 * file name, and passes itself to abmBioLayerCheck or abmBioLayerCheckMissed so those workers can
 * send status text and images back through it. matchDotTextCheck, check and threadStart each
 * confirm that the match file exists, run abmBioLayerCheck on it and then drop it. getThreshold
 * confirms two files exist and runs abmBioLayerCheckMissed on them. The abms2c field is set only
 * for the length of a run, so stop has something to forward to only then. The picture and text
 * helpers use Invoke to move onto the control's thread when they are called from another one.
 */
using System;
using System.Drawing;
using System.Windows.Forms; 

namespace Peldador.TransApplet80.Utility80
{
   /// <summary>
/// Check and Get threshold
/// </summary>
    public class CheckMatch   
        {
        public PictureBox p1;
        public PictureBox p2;
        /// <summary>
        /// Set just before run and reset to null right after it returns, so it is non-null only
        /// while a check is in progress.
        /// </summary>
        private abmBioLayerCheck abms2c = null;
        /// <summary>
        /// Internal so the worker classes can reach it, for example abmBioLayerCheckMissed calls
        /// msg.getRichTextBox() to build its match list reader.
        /// </summary>
        internal Peldador.TransApplet80.Helper80.Helper80 msg;
        public string path ="";
        public string matchDotTextFile ="match.txt";
        /// <summary>
        /// Only DelayTime reads or writes this here.
        /// </summary>
        public int delay = 1000; //ms
        private RichTextBox display3;
         public CheckMatch(RichTextBox display3a, PictureBox p1a, PictureBox p2a, 
             string path1, string fileName1)
        {             
            display3 = display3a;
            msg = new Peldador.TransApplet80.Helper80.Helper80(display3a);
            p1 = p1a;
            p2 = p2a;
            path = path1;
            // Makes sure the folder path ends with a separator so a file name can be appended
            // directly; on Windows "C:\img" becomes "C:\img\", and "C:\img\" is left as it is.
            if(!path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                path += System.IO.Path.DirectorySeparatorChar;
            }
            // The match file name is stored as given and not joined to path, so a relative name is
            // resolved against the process working directory.
            matchDotTextFile = fileName1;
        } // end of constructor

        public int DelayTime
        {
            get {return delay;}
            set {delay = value;}
        }
        /// <summary>
        /// Checks happen in a fixed order: folder, match file, p1, p2. The first failure appends a
        /// message and returns false, so only one problem is reported per call.
        /// </summary>
        public bool getStatus()
        {
            bool flag = true;
            flag = System.IO.Directory.Exists(path);
            if(!flag)
            {
                appendText("Image folder does not exist!\n");
                return false;
            }
            flag = System.IO.File.Exists(matchDotTextFile);
            if(!flag)
            {
                appendText("Matching file does not exist:\n "+
                    matchDotTextFile +"\n");
                return false;
            }
            if(p1 == null)
            {
                appendText("Picutre Box 1 does not exist!\n");
                return false;
            }
            if(p2 == null)
            {
                appendText("Picutre Box 2 does not exist!\n");
                return false;
            }

            return true;
        } // end of method getStatus

        public bool stop()
        {
            // Returns false when no check is running.
            if(abms2c ==null) return false;
            return abms2c.stop();
        } // end of method stop

        public bool matchDotTextCheck()
        {
            if(!System.IO.File.Exists(matchDotTextFile))
            {
                setText("Invalid file: "+ matchDotTextFile+"\n");
                return false;
            }
            setText("Checking " + matchDotTextFile +"...\n");

            // run blocks until the check finishes, and the field is cleared afterwards so a later
            // stop returns false.
            abms2c = new abmBioLayerCheck(this);
            abms2c.run(matchDotTextFile);
            abms2c = null;

            return true;
        }

        public void check() { 
            if(!System.IO.File.Exists(matchDotTextFile))
            {
                setText("Invalid file: "+ matchDotTextFile+"\n");
                return;
            }
            setText("Checking " + matchDotTextFile +"...\n");

            abms2c = new abmBioLayerCheck(this);
            abms2c.run(matchDotTextFile);
            abms2c = null;
        }        
        /// <summary>
        /// The object argument is ignored; the one-object signature matches a thread start
        /// callback, and the body is the same as check.
        /// </summary>
        public void threadStart(object oNotUsed) {
            if(!System.IO.File.Exists(matchDotTextFile))
            {
                setText("Invalid file: "+ matchDotTextFile+"\n");
                return;
            }
            setText("Checking " + matchDotTextFile +"...\n");

            abms2c = new abmBioLayerCheck(this);
            abms2c.run(matchDotTextFile);
            abms2c = null;

        }

        /// <summary>
        /// outputFile is parsed into result blocks and answerFile into expected pairs. run acts
        /// only on code 0, and the 1 is passed through as the file type. The result is true once
        /// both files exist, even if the check itself stops early, because run returns nothing.
        /// </summary>
        public bool getThreshold(string outputFile, string answerFile)
        {
            if(!System.IO.File.Exists(outputFile))
            {
                setText("Invalid file: "+ outputFile+"\n");
                return false;
            }
            if(!System.IO.File.Exists(answerFile))
            {
                setText("Invalid file: "+ answerFile+"\n");
                return false;
            }

            setText("Checking Template Matching Results!\n");
            abmBioLayerCheckMissed tc = new abmBioLayerCheckMissed(this);
            tc.run(0, outputFile, answerFile, 1);

            tc = null;


            return true;
        }

        internal void appendText(String s)
        {
            msg.appendText(s);
        }
      
        internal void setText(String s)
        {
            msg.setText(s);
        }

        private delegate void setPictureDelegate1(Bitmap bTmp);
        /// <summary>
        /// When called off p1's owning thread, it calls itself again through p1.Invoke, which waits
        /// for the UI thread. Otherwise it sets the image and calls Refresh so it repaints
        /// immediately instead of waiting for the next paint cycle.
        /// </summary>
        internal void setPicture1(Bitmap bTmp)
        {
            if (p1.InvokeRequired)
            {
                setPictureDelegate1 del =
                    new setPictureDelegate1(setPicture1);
                p1.Invoke(del, new object[] { bTmp });
            } else
            {
                p1.Image = bTmp;
                p1.Refresh();
            }
        
        }

        private delegate void setPictureDelegate2(Bitmap bTmp);
        /// <summary>
        /// Same marshalling as setPicture1, for p2. The delegate passed to Invoke wraps
        /// setPicture2, so the second call takes the else branch on p2's thread.
        /// </summary>
        internal void setPicture2(Bitmap bTmp)
        {
            if (p2.InvokeRequired)
            {
                setPictureDelegate1 del =
                    new setPictureDelegate1(setPicture2);
                p2.Invoke(del, new object[] { bTmp });
            }
            else
            {
                p2.Image = bTmp;
                p2.Refresh();
            }
        
        }

        private delegate string GetTextDelegate();
        /// <summary>
        /// used in thread call
        /// </summary>
        /// <returns> text from this display</returns>
        internal string getText()
        {
            // Invoke returns the delegate's result as object, so the cast restores the string read
            // on the UI thread.
            if (display3.InvokeRequired)
            {
                GetTextDelegate del = 
            new GetTextDelegate(getText);
                return (string)display3.Invoke(del,new object[]{});
            } else {
                return display3.Text;
            }
        }
    } // end of class definition
}
