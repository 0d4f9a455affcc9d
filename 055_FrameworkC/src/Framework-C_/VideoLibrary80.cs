/*
 * Wraps a list of video fingerprints behind a public facade that loads it from files, edits it,
 * prints it and saves it. VideoLibrary80 builds a Helper80 around a RichTextBox and hands that
 * helper to a VideoLibraryLayer. Each public call can log its own name and then forwards to the
 * layer. The layer inherits from VideoLibraryLayerLow, which inherits from ImageLibraryLayerData.
 * That base class creates the print, load and backup helpers, all sharing one Helper80, so their
 * messages reach the same output. The list itself is held by the VideoLibraryLoad80 helper and is
 * reached through getLibrary(). Most operations check it for null first, so a library must be
 * loaded before add, delete, replace, count or print calls can succeed. Loading passes code 0 for
 * the first file and code 1 for each file added after it.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.VideoFingerPrintList;
using Peldador.TransApplet80.VideoFingerPrint;

using System.Drawing.Imaging;

namespace Peldador.TransApplet80.VideoLibrary80
{
	// level2
	internal class ImageLibraryLayerData
	{
		// data member
		internal Helper80.Helper80 h80;
		internal int SECONDARYSIZE = 2000; //default secondary size
		
		internal ImageLibraryPrint imgLibPrint;
		
		// loading files
		internal VideoLibraryLoad80 imgLibLoad;
		
		// backup files
		internal VideoLibraryBackup80 imgLibbk2007;
		
		
		// internal variables
		// the files should be loaded
		internal StreamReader input;
		internal StreamReader input2;
		
		protected System.String sFileName;
		protected System.String sFileName2;
		
		protected internal int N;
		
		internal int N1;
		internal int N2;
		
		// software directory
		internal System.String softwareDir = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar;
		
		internal VideoFingerPrint.VideoFingerPrint80 x;
		internal bool isVersion2007 = true;
		internal bool canPrint;

		/// <summary>
		/// Starts as "0"; both VideoLibraryLayer constructors that take a helper overwrite it, with
		/// the given ID or with "0".
		/// </summary>
		internal System.String libraryID = "0";
		
		// v1.9
		internal bool useImageID = true;
		
        internal bool canLoad;
        
        
		private int signatureType;
        public System.String getLibraryID()
        {
            return libraryID;
        }
        public bool setLibraryID(System.String x)
        {
            libraryID = x;
            return true;
        }
        public int getSignatureType()
        {
            return signatureType;
        }
        /// <summary>
        /// Clamps the value into the range 0..1: for example -3 stores 0, 5 stores 1, and 0 or 1
        /// are stored as given.
        /// </summary>
        public void setSignatureType(int x)
        {
            if (x < 0)
            {
                signatureType = 0;
                return ;
            }
            if (x > 1)
            {
                signatureType = 1;
                return ;
            }

            signatureType = x;
        }
		
		
		// constructor
		public ImageLibraryLayerData(Helper80.Helper80 msg1)
		{
			h80 = msg1;
			
			imgLibPrint = new ImageLibraryPrint(h80);
			
			imgLibLoad = new VideoLibraryLoad80(h80);
			imgLibbk2007 = new VideoLibraryBackup80(h80);
		}
		/// <summary>
		/// With no helper supplied, messages go to a new RichTextBox that is not placed on any
		/// form.
		/// </summary>
		public ImageLibraryLayerData()
		{
			h80 = new Helper80.Helper80(new System.Windows.Forms.RichTextBox());
			
			imgLibPrint = new ImageLibraryPrint(h80);
			
			imgLibLoad = new VideoLibraryLoad80(h80);
			imgLibbk2007 = new VideoLibraryBackup80(h80);
		}
		// set and get
		// method
		internal void  appendText(System.String s)
		{
			h80.appendText(s);
		}
		
		internal void  setText(System.String s)
		{
			h80.setText(s);
		}
	}
	
	// level 3
	/// <summary> public class VideoLibrary .NET 1.0.0</summary>
	public class VideoLibrary80
	{
		// data member
		internal System.Windows.Forms.RichTextBox display;
		internal Helper80.Helper80 msg;
		
		private VideoLibraryLayer imgLibLayer;

		/// <summary>
		/// Defaults to false and is never set inside this class, so the trace lines below appear
		/// only if other code in the assembly sets it.
		/// </summary>
		internal bool canPrint;
		/// <summary>
		/// Builds the message helper around the given box and a layer whose libraryID is "0"; no
		/// library is loaded yet.
		/// </summary>
		public VideoLibrary80(System.Windows.Forms.RichTextBox display1)
		{
			display = display1;
			
			msg = new Helper80.Helper80(display);
			
			imgLibLayer = new VideoLibraryLayer(msg);
		}
		public VideoLibrary80()
		{
			display = new System.Windows.Forms.RichTextBox();
			
			msg = new Helper80.Helper80(display);
			
			imgLibLayer = new VideoLibraryLayer(msg);
		}
		
		// method
		public void  setRichTextBox(System.Windows.Forms.RichTextBox display1)
		{
			
			// Dropping the old layer also drops its load helper and the list it held, so after
			// switching boxes the caller must load the library again.
			display = null;
			msg = null;
			imgLibLayer = null;
			
			// Forces a collection so the objects released just above can be reclaimed before the
			// replacements are built.
			System.GC.Collect();
			
			display = display1;
			
			msg = new Helper80.Helper80(display);
			
			imgLibLayer = new VideoLibraryLayer(msg);
		}
		public System.String getLibraryID()
		{
			
			if (canPrint)
			{
				msg.appendText("getLibraryID ()");
			}
			
			return imgLibLayer.getLibraryID();
		}

		public bool setLibraryID(System.String x)
		{

			if (canPrint)
			{
				msg.appendText("setLibraryID (string x)");
			}
			return imgLibLayer.setLibraryID(x);
		}

		/// <summary>
		/// Loads lib1.txt from the application's startup directory with load code 0.
		/// </summary>
		public bool load()
		{
			if (canPrint)
			{
				msg.appendText("load ()");
			}
			return imgLibLayer.load();
		}
		public bool load(System.String fileName)
		{
			if (canPrint)
			{
				msg.appendText("load ( string fileName)");
			}
			return imgLibLayer.load(fileName);
		}

		public bool loadOneLine(System.String fileName)
		{
			if (canPrint)
			{
				msg.appendText("load ( string fileName)");
			}
			return imgLibLayer.loadOneLine(fileName);
		}
		/// <summary> load(string fileName)
		/// This function loads library in the disk specified by file name
		/// </summary>
		public bool loadLibrary(System.String fileName)
		{
			return load(fileName);
		}
		
		
		/// <summary> load(string fileName)
		/// This function loads library in the disk specified by file name
		/// </summary>
		public bool loadAdditionalLibrary(System.String fileName)
		{
			return imgLibLayer.loadAdditionalLibrary(fileName);
		}
		
		/// <summary> loadLibrary(string fileName1, string fileName2)
		/// This function loads two library in the disk specified by file name1 and file name2 respectively.
		/// </summary>
		public bool load(System.String fileName1, System.String fileName2)
		{
			if (canPrint)
			{
				msg.appendText("load ( string fileName1,  string fileName2)");
			}
			return imgLibLayer.loadLibrary(fileName1, fileName2);
		}

        // added 1.8.0 
        public bool loadLibraryList(System.String[] fileList)
        {
            if (canPrint)
            {
                msg.appendText("aaddMultiple ( string [] fileList)");
            }

            return imgLibLayer.loadLibraryList(fileList);
        }
		public bool loadAdditionalLibraryList(System.String[] fileList)
		{
			if (canPrint)
			{
				msg.appendText("aaddMultiple ( string [] fileList)");
			}
			
			return imgLibLayer.loadAdditionalLibraryList(fileList);
		}
		
		
		
		/// <summary>
		/// The current list is passed to the print helper without a null check, unlike quickPrint,
		/// which returns false when nothing is loaded.
		/// </summary>
		public bool print()
		{
			return imgLibLayer.printLibrary();
		}

		
		
		
		public bool quickPrint()
		{
			return imgLibLayer.quickPrint();
		}

        /// <summary>
        /// Passes step straight through to the print helper together with the current list.
        /// </summary>
        public bool print(int step)
        {
            return imgLibLayer.printing(step);
        }
		
		/// demo
		public bool printLibrary12()
		{
			return print();
		}
		
		public bool backup()
		{
			if (canPrint)
			{
				msg.appendText("backup ()");
			}
			return imgLibLayer.backup();
		}
		public bool backup(System.String fileName)
		{
			if (canPrint)
			{
				msg.appendText("backup (string fileName)");
			}
			return imgLibLayer.backup(fileName);
		}
		
		public bool clear()
		{
			if (canPrint)
			{
				msg.appendText("clear()");
			}
			return imgLibLayer.clear();
		}
		
		// consistent interface

        public bool addSignature(VideoFingerPrint.VideoFingerPrint80 sig)
        {
            if (canPrint)
            {
                msg.appendText("addSignature (I_ImageSignature sig)");
            }

            return imgLibLayer.addSignature(sig);
        }
		
		/// <summary>
		/// Rejected unless sig.getStatus() is above 0 and a library is loaded; the entry is then
		/// removed by sig's ID.
		/// </summary>
		public bool deleteSignature(Peldador.TransApplet80.VideoFingerPrint.VideoFingerPrint80 sig)
		{
			if (canPrint)
			{
				msg.appendText("deleteSignature (Peldador.TransApplet80.ImageLibrary80.ImageSignature sig)");
			}
			
			return imgLibLayer.deleteSignature(sig);
		}
		
		/// <summary>
		/// Needs only a loaded library: no status check is applied, unlike the overload that takes
		/// a fingerprint object.
		/// </summary>
		public bool deleteSignature(System.String ID)
		{
			if (canPrint)
			{
				msg.appendText("deleteSignature (string ID)");
			}
			
			return imgLibLayer.deleteSignature(ID);
		}
		
		public bool replaceSignature(Peldador.TransApplet80.VideoFingerPrint.VideoFingerPrint80 sig)
		{
			if (canPrint)
			{
				msg.appendText("replaceSignature (Peldador.TransApplet80.ImageSignature80.ImageSignature80 sig)");
			}
			return imgLibLayer.replaceSignature(sig);
		}
		
		
		
		
		
		public bool mergeLibrary(System.String libFile1, System.String libFile2, System.String outputLib)
		{
			if (canPrint)
			{
				msg.appendText("mergeLibrary (string libFile1, string libFile2, string outputLib)");
			}
			return imgLibLayer.mergeLibrary(libFile1, libFile2, outputLib);
		}

		
		/// <summary>
		/// Returns 0 when nothing is loaded, so a count of 0 does not tell an empty library from a
		/// missing one.
		/// </summary>
		public int getNumberOfSigutures()
		{
			return imgLibLayer.getNumberOfSigutures();
		}
		
		public int getNumberOfSiguturesUsed()
		{
			return imgLibLayer.getNumberOfSiguturesUsed();
		}
		
		public System.String toString()
		{
			return imgLibLayer.toString();
		}
		
		
		
		public  VideoFingerPrintList.VideoFingerPrintList getList()
		{
			return imgLibLayer.getList();
		}
		

		/// <summary>
		/// Reports only whether the load helper holds a list object, not whether that list has any
		/// entries.
		/// </summary>
		public  bool isLoaded()
		{
			if (imgLibLayer.getList() == null)
				return false;
			else
				return true;
		}
		
		public System.Windows.Forms.RichTextBox getRichTextBox()
		{
			return display;
		}
	}
	
}
namespace Peldador.TransApplet80.VideoLibrary80
{
	// level3
	internal class VideoLibraryLayerLow:ImageLibraryLayerData
	{
		// constructor
		public VideoLibraryLayerLow(Helper80.Helper80 msg1):base(msg1)
		{
		}
		public VideoLibraryLayerLow():base()
		{
		}
		// method
		protected void  cleanRAM()
		{
			N = 0;
			input = null;
			input2 = null;
			sFileName = null;
			sFileName2 = null;
			x = null;
			if (imgLibLoad.getLibrary() != null)
			{
				imgLibLoad.getLibrary().clearRAM();
				imgLibLoad.clear();
			}
		}
		
		/// <summary>
		/// canLoad is cleared first, so a missing file leaves getLibrary() returning "No library"
		/// even if an earlier file had been accepted.
		/// </summary>
		public bool setLibrary(System.String s)
		{
			canLoad = false;
			if (!System.IO.File.Exists(s))
			{
				appendText("File, " + s + "does not exists!\nLoad library fails!\n");
				return false;
			}
			
			sFileName = s;
			
			canLoad = true;
			return true;
		}
		/// <summary>
		/// Shares the canLoad flag with setLibrary, so a missing second file also makes
		/// getLibrary() report no library, although sFileName keeps the first name.
		/// </summary>
		public bool setLibrary2(System.String s2)
		{
			canLoad = false;
			if (!System.IO.File.Exists(s2))
			{
				appendText("File, " + s2 + "does not exists!\nLoad library fails!\n");
				return false;
			}
			
			sFileName2 = s2;
			
			canLoad = true;
			return true;
		}
		
		public System.String getLibrary()
		{
			if (canLoad)
			{
				return sFileName;
			}
			else
			{
				return "No library";
			}
		}
		
		
		/// <summary>
		/// Both branches return the load helper's result unchanged: true on success, false on
		/// failure.
		/// </summary>
		public bool loadLibrary(System.String s, int loadCode)
		{
			bool flag = imgLibLoad.loadLibrary(s, loadCode);
			
			if (!flag)
			{
				return false;
			}
			
			return flag;
		}
		
		public bool loadOneLine(System.String s)
		{
			bool flag = imgLibLoad.loadOneLine(s);
			
			if (!flag)
			{
				return false;
			}
			
			return flag;
		}

        /// <summary>
        /// Returns false when nothing is loaded; otherwise empties the list first and then resets
        /// the load helper.
        /// </summary>
        public bool clear()
        {
            if (imgLibLoad.getLibrary() == null)
            {
                return false;
            }

            imgLibLoad.getLibrary().Clear();
            imgLibLoad.clear();

            return true;
        }

		
	}
	
	// level4
	
	
	internal class VideoLibraryLayer:VideoLibraryLayerLow
	{
		// constructor
		public VideoLibraryLayer()
		{
		}
		
		public VideoLibraryLayer(Helper80.Helper80 msg1, System.String ID):base(msg1)
		{
			libraryID = ID;
		}
        
        public VideoLibraryLayer(Helper80.Helper80 msg1):base(msg1)
        {
            libraryID = "0";
        }
		// method
		public bool load()
		{
			return loadLibrary();
		}
		public bool loadLibrary()
		{
			return loadLibrary(softwareDir + "lib1.txt", 0);
		}
		public bool load(System.String s)
		{
			return loadLibrary(s, 0);
		}
		
		public bool loadAdditionalLibrary(System.String s)
		{
			bool flag = loadLibrary(s, 1); //loadCode = 1 for additional library
			
			return flag;
		}
		
		// 1.9.1
		public bool loadLibrary(System.String s, System.String s2)
		{
			bool flag = loadLibrary(s, 0);
			
			if (!flag)
				return false;
			
			flag = loadLibrary(s2, 1);
			
			return flag;
		}
		
		
		public bool backup()
		{
			return backup(softwareDir + "lib1_bk.txt");
		}
		/// <summary>
		/// Exceptions from the backup helper are caught, written through setText rather than
		/// appendText, and reported as false. Nothing checks whether a library is loaded before the
		/// list is passed on.
		/// </summary>
		public bool backup(System.String fileName)
		{
			bool flag = false;

			try
			{
				flag = imgLibbk2007.backup(fileName, imgLibLoad.getLibrary());
			}
			catch(System.Exception ex)
			{
				setText(ex.ToString() + "\n");
                return false;
            }
			
			return flag;
		}
		
        /// <summary>
        /// Only ID is used; ta, path and name are ignored, and no status check is applied.
        /// </summary>
        public bool deleteSignature(int[] ta, System.String path, System.String name, System.String ID)
        {
            return deleteSignature(ID);
        }
        /// <summary>
        /// Builds a new fingerprint from the parts. replaceSignature then accepts it only if its
        /// getStatus() is above 0, which depends on what VideoFingerPrint80 sets.
        /// </summary>
        public bool replaceSignature(int[] ta, System.String path, System.String name, System.String ID)
        {
            VideoFingerPrint.VideoFingerPrint80 r = new VideoFingerPrint.VideoFingerPrint80();

            r.setSignature(ta);
            r.setImagePath(path);
            r.setImageName(name);
            r.setID(ID);

            return replaceSignature(r);
        }
		
		
		// public interface
        private bool Add_del_upd_consistent(VideoFingerPrint.VideoFingerPrint80 sig)
        {
            if (sig.getStatus() <= 0)
            {
                appendText("Only signature with valid status can be added!\n");
                return false;
            }
            if (imgLibLoad.getLibrary() == null)
            {
                appendText("Please load library first!\n");
                return false;
            }

            return true;
        }
		public bool addSignature(VideoFingerPrint.VideoFingerPrint80 sig)
		{
            bool flag = false;

			flag = Add_del_upd_consistent(sig);
			
			if (!flag)
			{
				return false;
			}

            // The insert result is returned as is, so a rejection by the list surfaces here as
            // false.
            flag = imgLibLoad.getLibrary().InsertAfter(sig);
            
            return flag;
		}
		public bool deleteSignature(VideoFingerPrint.VideoFingerPrint80 sig)
		{
            bool flag = false;

			flag = Add_del_upd_consistent(sig);
			
			if (!flag)
			{
				return false;
			}

			return deleteSignature(sig.getID());
		}

		public bool deleteSignature(System.String ID)
		{
			if (imgLibLoad.getLibrary() == null)
			{
				appendText("Please load library first!\n");
				return false;
			}
			bool b = imgLibLoad.getLibrary().delete(ID);
			
			return b;
		}
		public bool replaceSignature(VideoFingerPrint.VideoFingerPrint80 sig)
		{
            bool flag = false;

			flag = Add_del_upd_consistent(sig);
			
			if (!flag)
			{
				return false;
			}
			
			
			// Replace is a delete by the signature's ID followed by an insert of the new object,
			// and the status and load checks run again inside both calls. If the ID is not found,
			// nothing is added. If the insert fails after the delete, the old entry stays removed.
			bool flag2;
			flag2 = deleteSignature(sig);
			
			if (!flag2)
			{
				appendText("Replace Fail: original signature does not exist!\n");
				return flag2;
			}

			bool flag3 = addSignature(sig);
			
			if (!flag3)
			{
				return flag3;
			}
			
			return true;
		}
		
		
		
		
		
		/// <summary>
		/// Loads libFile1 with code 0 and libFile2 with code 1 into this layer's list, then saves
		/// that list with backup(outputLib). For example, mergeLibrary("a.txt","b.txt","c.txt")
		/// loads a.txt, adds b.txt and writes c.txt. The merged list stays loaded afterwards.
		/// </summary>
		public bool mergeLibrary(System.String libFile1, System.String libFile2, System.String outputLib)
		{
			bool flag;
			
			appendText("Merge Libraries: " + libFile1 + " " + libFile2 + " " + outputLib + "!\n");
			
			flag = loadLibrary(libFile1, libFile2);
			
			if (!flag)
			{
				appendText("Library Loading Fails!\n");
				return false;
			}

			flag = backup(outputLib);

			if (!flag)
			{
				appendText("Library Saving Fails!\n");
				return false;
			}
			
			appendText("Merge Library completed: " + libFile1 + " " + libFile2 + " " + outputLib + "!\n");
			
			
			return true;
		}

		
		/// <summary>
		/// getN() is the total count, as opposed to getNUsed() below; both return 0 when no list is
		/// loaded.
		/// </summary>
		public int getNumberOfSigutures()
		{
			if (imgLibLoad.getLibrary() == null)
			{
				return 0;
			}
			
			return (int)imgLibLoad.getLibrary().getN();
		}
		
		public int getNumberOfSiguturesUsed()
		{
			if (imgLibLoad.getLibrary() == null)
			{
				return 0;
			}
			
			return (int)imgLibLoad.getLibrary().getNUsed();
		}

		public bool printLibrary()
		{
			return imgLibPrint.printLibrary(imgLibLoad.getLibrary());
		}

		
		/// <summary>
		/// Prints only the two counts, not the entries, and returns false when no helper or no list
		/// is present.
		/// </summary>
		public bool quickPrint()
		{
            if (imgLibLoad == null)
            {
                return false;
            }
			if (imgLibLoad.getLibrary() == null)
			{
				return false;
			}
			
			appendText("Number Of Signatures in Library: " + imgLibLoad.getLibrary().getN() + "\n");
			appendText("Number Of Signatures in Use: " + imgLibLoad.getLibrary().getNUsed() + "\n");
			
			return true;
		}

        public  bool printing(int step)
        {            
            return imgLibPrint.printLibrary(imgLibLoad.getLibrary(),step);
        }
		
		/// <summary>
		/// Builds the same two-line summary that quickPrint writes, but returns it as text; when
		/// nothing is loaded it returns a fixed message instead.
		/// </summary>
		public System.String toString()
		{
			if (imgLibLoad.getLibrary() == null)
			{
				return "Library not loaded!\n";
			}
			
			System.String s;
			
			s = "Number Of Signatures in Library: " + imgLibLoad.getLibrary().getN() + "\n";
			s = s + "Number Of Signatures in Use: " + imgLibLoad.getLibrary().getNUsed() + "\n";
			
			return s;
		}
		
		
		
		
		// consistent interface
		
		internal VideoFingerPrintList.VideoFingerPrintList get1()
		{
			return imgLibLoad.getLibrary();
		}
		
		internal VideoFingerPrintList.VideoFingerPrintList getList()
		{
			return imgLibLoad.getLibrary();
		}
		
		

        
        // added 1.8.0 
        public bool loadLibraryList(System.String[] fileList)
        {
            int maxK = fileList.Length;
            if (maxK == 0)
            {
                appendText("Library file list length = " + maxK + "\n");
                return false;
            }

            System.String file1 = fileList[0];
            appendText("0. loading " + file1 + "...\n");
            bool flag = loadLibrary(file1, 0);
            if (flag == false)
            {
                return false;
            }

            for (int i = 1; i < maxK; i++)
            {
                System.String file2 = fileList[i];
                appendText("" + i + ". loading " + file2 + "...\n");
                flag = loadLibrary(file2, 1);
                if (flag == false)
                {
                    return false;
                }
            }

            return true;
        }


        // 2.5
		public bool loadAdditionalLibraryList(System.String[] fileList)
		{

			int maxK = fileList.Length;
			if (maxK == 0)
			{
                appendText("Library file list length = " + maxK + "\n");
				return false;
			}

            for (int i = 0; i < maxK; i++)
            {
				bool flag;
                System.String file2 = fileList[i];
                appendText("" + i + ". loading " + file2 + "...\n");
				flag = loadLibrary(file2, 1);
                if (!flag)
                {
                    return false;
                }
            }
			
			return true;
		}
    }
}
namespace Peldador.TransApplet80.VideoLibrary80
{
    /// <summary>
    /// Lists the library operations a caller can rely on: loading one or more files, printing,
    /// clearing, backup, fingerprint add, delete and replace, and merging two files into an output
    /// file.
    /// </summary>
    public interface I_VideoLibrary80
    {
        // consistent with version 1.6.1
        System.String getLibraryID();
        bool setLibraryID(System.String x);

        bool load();
        bool load(System.String fileName);
        bool load( System.String fileName1,  System.String fileName2);
        bool loadAdditionalLibrary(System.String fileName);
        bool loadLibraryList(System.String[] fileList);
		bool loadAdditionalLibraryList(System.String[] fileList);
        bool print();
        bool clear();
        bool backup();
        bool backup(System.String fileName);

        bool addFigerprint(VideoFingerPrint.VideoFingerPrint80 sig);
        bool deleteFigerprint(VideoFingerPrint.VideoFingerPrint80 sig);
        bool deleteFigerprint(System.String VideoName);
        bool replaceFigerprint(VideoFingerPrint.VideoFingerPrint80 sig);

        
        bool mergeLibrary(System.String libFile1, System.String libFile2, System.String outputLib);
    }
}
