/*
 * Renames the files in selected subfolders of a root folder and writes pairing lists for them,
 * logging progress through the Helper80 wrapper around a RichTextBox. start runs three steps in
 * order that share state through fields: it lists the subfolders, then keeps those whose status
 * file in the root is missing or holds 0, then renames the files of the kept folders. Each kept
 * folder's files get the folder's filtered name plus an underscore as a prefix. The folder's a.txt
 * and the root's match.txt then get tab-separated lines pairing each renamed file with the file at
 * the mirrored position. Finally each processed folder's status file is set to 1, so later runs
 * skip that folder.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Peldador.TransApplet80.Helper80;


namespace Peldador.TransApplet80.AutoRetrain
{
    public interface I_AutoRetrain
    {
        /// <summary>
        /// Returns false when the root is missing, has no subfolders, or the kept folders hold no
        /// files.
        /// </summary>
        bool start(string foldername);
    }

    public class AutoRetrain:I_AutoRetrain
    {
        private RichTextBox richTextBox2;
        private Helper80.Helper80 h80;
        private string[] files=null;
        private string[] folders_initial = null;
        private string[] folders_good = null;
        /// <summary>
        /// Writer for the root-level match.txt; step3_matchTxt opens it, and it must be open before
        /// singleFolder writes to it.
        /// </summary>
        private StreamWriter swMaster = null;
        private bool canPrint = false;
        /// <summary>
        /// Rename prefix for the folder being processed; step3_matchTxt sets it just before
        /// singleFolder reads it.
        /// </summary>
        private string textBox3_Text = "";
        /// <summary>
        /// Separator placed after the filtered folder name, so folder 'Set 1' gives the prefix
        /// 'Set1_'.
        /// </summary>
        private string currentPrifix = "_";

        public AutoRetrain(RichTextBox r)
        {
            this.richTextBox2 = r;
            h80 = new Helper80.Helper80(this.richTextBox2);
        }

        public bool start(string folderName)
        {
            // Each step reads fields filled by the step before it, so the order cannot change.
            // When step3 finds no files, nothing is logged here.
            bool rtn = step1_subfolders(folderName);
            if (rtn == false)
            {
                h80.appendText(folderName + " does not exist.\n");
                return false;
            }

            rtn = step2_goodFolders(folderName);
            if (rtn == false)
            {
                h80.appendText("Data does not exist.\n");
                return false;
            }

            rtn = step3_matchTxt(folderName);
            if (rtn == false) return false;

            return true;
        }

        private bool step1_subfolders(string folderName)
        { 
            if (Directory.Exists(folderName)==false)
            {
                return false;
            }

            // Only direct subfolders are listed; files in the root are ignored.
            folders_initial = Directory.GetDirectories(folderName);

            if (folders_initial == null) 
                return false;

            if (folders_initial.Length == 0) 
                return false;

            for (int i = 0; i < folders_initial.Length; i++)
            {
                h80.appendText(folders_initial[i]+"\n");
            }

            h80.appendText(folders_initial.Length + " folders.\n");

            return true;
        }

        private bool step2_goodFolders(string folderName)
        {
            if (folders_initial == null) return false;
            if (folders_initial.Length == 0) return false;
            // Sized for the case where every folder qualifies; only the first goodCount entries
            // are filled.
            string[] folders_temp = new string[folders_initial.Length];
            int i, goodCount=0; 
            int foldersAssignmentIndex=0;

            for (i = 0; i < folders_initial.Length; i++)
            {
                int indexOfLastSlash= folders_initial[i].LastIndexOf(Path.DirectorySeparatorChar);
                string tempString1 = folders_initial[i].Substring(indexOfLastSlash+1);
                // The status file sits in the root, not in the subfolder: for root C:\data and
                // subfolder 'Set 1' it is C:\data\Set1.txt.
                string tempString2 = Path.DirectorySeparatorChar+getRidOfChineseWords(tempString1)+".txt";
                string tempString3 = folderName + tempString2;

                if (File.Exists(tempString3) == false)
                {
                    h80.appendLine(tempString3 + " does not exist!");
                    // A missing status file is created holding 0, so the folder counts as not yet
                    // processed.
                    StreamWriter sw = new StreamWriter(tempString3);
                    sw.Write("0");
                    sw.Close();
                    folders_temp[foldersAssignmentIndex++] = folders_initial[i];
                    goodCount++;
                }else
                {
                    StreamReader sr = new StreamReader(tempString3);
                    string currentValue = sr.ReadLine();
                    sr.Close();
                    // Only the first line is read. An empty file gives null and non-numeric text
                    // cannot be parsed; in both cases int.Parse throws out of start. Any value
                    // other than 0 skips the folder.
                    if (int.Parse(currentValue)==0)
                    {
                        folders_temp[foldersAssignmentIndex++] = folders_initial[i];
                        goodCount++;
                    }
                }
            }

            folders_good = new string[goodCount];
            for (int j = 0; j < goodCount; j++)
            {
                folders_good[j] = folders_temp[j];
                h80.appendText(folders_good[j] + "\n");
                
            }
            h80.appendText(folders_good.Length + " retrain folders.\n");
            return true;
        }

        private void singleFolder(string folderName)
        {
            files = Directory.GetFiles(folderName);
            singleFolder(files);
        }

        private bool singleFolder(string[] files)
        {
            string[] newFileName = new string[files.Length];

            FileInfo fileInfo = null;
            for (int i = 0; i < files.Length; i++)
            {
                h80.appendText(files[i] + "\n");
                fileInfo = new FileInfo(files[i]);
                string oldName = fileInfo.Name;
                string path = fileInfo.DirectoryName+Path.DirectorySeparatorChar;
                // With the prefix 'Set1_', 'img.jpg' is moved to 'Set1_img.jpg' in the same
                // directory.
                newFileName[i] = textBox3_Text + oldName;
                fileInfo.MoveTo(path + newFileName[i]);
            }

            h80.appendText(files.Length + " matches. \n");
            // An empty folder writes no a.txt and adds no lines to match.txt.
            if (files.Length == 0) return true;

            fileInfo=new FileInfo(files[0]);
            // a.txt is created after the moves, so it is not among the files renamed in this pass.
            StreamWriter sw_t = new StreamWriter(Path.Combine(fileInfo.DirectoryName, "a.txt"));
            for (int i = 0; i < newFileName.Length; i++)
            {
                int indexOfDoc=newFileName[i].LastIndexOf('.');
                string pureNewName=indexOfDoc < 0 ? newFileName[i] : newFileName[i].Substring(0,indexOfDoc);

                // Pairs each entry with its mirror in reverse order: for files A, B and C the
                // lines are 0 A C, 1 B B and 2 C A, with extensions removed.
                indexOfDoc=newFileName[newFileName.Length-1-i].LastIndexOf('.');
                string pureNewMatchName = indexOfDoc < 0 ? newFileName[newFileName.Length - 1-i] : newFileName[newFileName.Length - 1-i].Substring(0, indexOfDoc);

                sw_t.WriteLine(i + "\t" + pureNewName + "\t"+pureNewMatchName+"\t");
                // The same line also goes to the root match.txt, where the indexes restart at 0
                // for each folder.
                swMaster.WriteLine(i + "\t" + pureNewName + "\t"+pureNewMatchName+"\t");
                
            }
            sw_t.Close();
            return true;
        }

        private bool step3_matchTxt(string foldername)
        {
            // Created in the root folder, replacing any earlier match.txt.
            swMaster = new StreamWriter(foldername + "//match.txt");
            int total = 0;
            // This first pass only counts files, so the total can be the first line of match.txt.
            for (int i = 0; i < folders_good.Length; i++)
            {
                string[] files = Directory.GetFiles(folders_good[i]);
                total += files.Length;
                
            }
            // When the kept folders hold no files, match.txt is left empty and no status file
            // changes.
            if (total == 0)
            {
                swMaster.Close();
                return false;
            }
            swMaster.WriteLine(total);
            h80.appendText(total +"  matched.\n");
             
            for (int i = 0; i < folders_good.Length; i++)
            {
                h80.appendText(i+ ". " + folders_good[i] +"\n");

                int indexOfLastSlash = folders_good[i].LastIndexOf(Path.DirectorySeparatorChar);
                string tempString1 = folders_good[i].Substring(indexOfLastSlash+1);
                if (canPrint) h80.appendText(tempString1 + "\n");

                string prifix = getRidOfChineseWords(tempString1) + currentPrifix;
                // Must be set before singleFolder runs, because it uses this value as the rename
                // prefix.
                textBox3_Text = prifix;

                if (canPrint) h80.appendText(prifix + "\n");
                singleFolder(folders_good[i]);
            }
            h80.appendText(folders_good.Length +" folders.\n");
            swMaster.Close();

            // Status files are marked only after every folder is renamed. An exception earlier
            // leaves them all at 0, including those of folders already renamed.
            for (int i = 0; i < folders_good.Length; i++)
            {
                
                int indexOfLastSlash = folders_good[i].LastIndexOf(Path.DirectorySeparatorChar);
                string tempString1 = folders_good[i].Substring(indexOfLastSlash+1);
                string tempString2 = Path.DirectorySeparatorChar + getRidOfChineseWords(tempString1)+".txt";
                string tempString3 = foldername + tempString2;

                if (File.Exists(tempString3) == false)
                {
                    h80.appendLine(tempString3 + " does not exist!");
                }else
                {
                    // Overwrites the status with 1, so step2_goodFolders skips this folder on
                    // later runs.
                    StreamWriter sw = new StreamWriter(tempString3);
                    sw.Write("1");
                    sw.Close();
                }

            }
                


            return true;
        }

        /// <summary>
        /// Keeps every Unicode letter or digit and every dot, and drops spaces, punctuation and
        /// symbols: 'Set 1-a' becomes 'Set1a'. Folders whose names differ only in dropped
        /// characters share one status file and one prefix.
        /// </summary>
        private string getRidOfChineseWords(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < s.Length;j++)
            {
                Char c = s.ToCharArray()[j];
                if (Char.IsLetterOrDigit(c) || c == '.')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
