using System;
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;
using System.Drawing;
using Peldador.TransApplet80.VideoInputList;
using Peldador.TransApplet80.ImageList80;

namespace Peldador.TransApplet80.VideoGUI
{
	/// <summary>
	/// GUI from the key image.
	/// </summary>
	public class GUI_Key
	{
		protected PictureBox pictureBox1;
		protected Helper80.Helper80 h80;
		public VideoInputList.VideoInputList libraryList;

		protected Bitmap bTrain;

        internal bool [] flags; //flag the images in the list (true/false).
        internal int flagIndex; //which image the mouse is on right now (while flipping the image).
        internal string [] imageAbsoultePath; //Array of all videos found from the folder.

        /// <summary>
        /// Set ready-made VideoInputList object.
        /// It is the information about the videos in specified folders.
        /// </summary>
		public bool setInput(VideoInputList.VideoInputList libraryList1)
		{
			// A null input is rejected and any earlier list is kept.
			if(libraryList1 == null)
			{
				return false;
			}

			libraryList = libraryList1;			

			return true;
		}

        /// <summary>
        /// Get GUI_Key's Library status (to see if library is specified or not; true = spcified).
        /// </summary>
		public bool getStatus()
		{
			if(libraryList == null)
			{
				return false;
			}

			//check  if is specified.
			if(libraryList.imageAbsoultePath == null)
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// Get the Current Image Path (for drawing the image on the GUI).
        /// </summary>
        /// <returns>A string of the absolute path for current image</returns>
		public string getCurrentImagePath()
		{
			// Empty until a navigation button has read the first image.
			return librarytheAbsoluete.Trim();
		}

        //these lists are for all videos found from folder.
		public ImageList80.ImageList80 libraryimageAbsoultePathList = new ImageList80.ImageList80(); //Absolute Path list of images
		protected ImageList80.ImageList80 libraryimageIDList = new ImageList80.ImageList80(); //ID list of images
		protected ImageList80.ImageList80 libraryimageNameList = new ImageList80.ImageList80(); //name of images
		protected ImageList80.ImageList80 libraryimagePathList = new ImageList80.ImageList80(); //file path list except the name of images

        //records the information for current image selected.
		internal string librarytheAbsoluete = "";
		internal string librarytheID = "";
		internal string librarytheName = "";
		internal string librarythePath = "";
        /// <summary>
        /// Only GUI_Results updates the score; the base class keeps "0".
        /// </summary>
        internal string librarytheScore = "0";

		internal bool flag = true;
		protected string message = ""; // to store error or warning message from the function.


        //Constructor:
		/// <summary>
		/// Create a GUI_Key.
        /// With a PictureBox that can draw the image on the GUI
        /// and an Helper80 that display the information at the message box.
		/// </summary>
		public GUI_Key(PictureBox p1, Helper80.Helper80 h)
		{
			pictureBox1 = p1; //prevoius designed GUI
			h80 = h; //message
		}

        /// <summary>
        /// Get the Message (error or warning message from the functions) in this class.
        /// </summary>
		public string getMessage()
		{
			return message;
		}

        /// <summary>
        /// Set all the lists (String[]) from one object to another.
        /// </summary>
		public void setLists()
		{
			// Requires a successful setInput first; a null libraryList throws here. The array is
			// shared with libraryList, not copied.
			imageAbsoultePath = libraryList.imageAbsoultePath;

			libraryimageAbsoultePathList.setList(libraryList.imageAbsoultePath);
			libraryimageIDList.setList(libraryList.VideoID);
			libraryimageNameList.setList(libraryList.VideoName);
			libraryimagePathList.setList(libraryList.VideoPath);
			
			// Every call clears all flags and sizes them to the current image count.
			flags = new bool[imageAbsoultePath.Length];
			flagIndex = 0;
		}

        /// <summary>
        /// BUTTON: first.
        /// </summary>
		public bool Button_First(bool printNewLine)
		{          
			try
			{
				// Reset before the checks, so the index returns to 0 even when the call fails.
				flagIndex = 0;

				if(libraryimageAbsoultePathList == null)
				{
					h80.appendText("Display Image Fail!\nPlease specify folder!\n");
					return false;
				}

				if(libraryimageAbsoultePathList.getStatus() == false)
				{
					h80.appendText("Display Image Fail!\nPlease specify folder!\n");
					return false;
				}

				data_First_Library();

				if(printNewLine)
				{
					// When printNewLine is false, the new text is appended to what is already
					// shown. Next and Previous always clear first.
					h80.setText("");
				}

				printLibrary();
			}
			catch
			{
				// Holds the path read just before the failure, or the previous image's path if
				// reading failed first.
				h80.appendText("Invalid image: "+librarytheAbsoluete);
				return false;
			}

			return true;
		}

        /// <summary>
        /// Update all text strings for the first image.
        /// </summary>
		protected void data_First_Library()
		{
			librarytheAbsoluete = libraryimageAbsoultePathList.getFirst();
			librarytheID = libraryimageIDList.getFirst();
			librarytheName = libraryimageNameList.getFirst();
			librarythePath = libraryimagePathList.getFirst();
		}

        /// <summary>
        /// Display the text for Library (if currently selecting one of the library images).
        /// </summary>
		protected void printLibrary()
		{
			h80.appendText("ID: "+librarytheID+"\n");
			h80.appendText("Name: "+librarytheName+"\n");
			h80.appendText("Path: "+librarythePath+"\n");
		}

        /// <summary>
        /// Get the keyword from a path string that ends with a separator:
        /// the name of the last folder in the path.
        /// </summary>
		protected string getkeyword(string sInput)
		{
			// Drops the trailing separator before searching, so "C:\a\cars\" gives "cars". With no
			// backslash, LastIndexOf returns -1 and the whole trimmed string is returned. An empty
			// input throws.
			string s1 = sInput.Substring(0,sInput.Length-1);

			int i = s1.LastIndexOf("\\");

			return s1.Substring(i+1);
		}

        /// <summary>
        /// BUTTON: Next.
        /// </summary>
		public bool Button_Next()
		{
			try
			{
				if(libraryimageAbsoultePathList == null)
				{
					h80.appendText("Display Image Fail!\nPlease specify folder!\n");
					return false;
				}

				if(libraryimageAbsoultePathList.getStatus() == false)
				{
					h80.appendText("Display Image Fail!\nPlease specify folder!\n");
					return false;
				}

				// Wraps past the last image back to 0; with 5 images, index 4 becomes 0. If
				// setLists has not run, flags is null and the exception is caught below. An empty
				// list throws DivideByZeroException, also caught.
				flagIndex = (flagIndex+1)%flags.Length;
				
				data_Next_Library();
				h80.setText("");
				printLibrary();
			}
			catch
			{
				h80.appendText("Invalid image: "+librarytheAbsoluete);
				return false;
			}
			
			return true;
		}

        /// <summary>
        /// Update all text strings for the next image.
        /// </summary>
		protected void data_Next_Library()
		{
			librarytheAbsoluete = libraryimageAbsoultePathList.getNext();
			librarytheID = libraryimageIDList.getNext();
			librarytheName = libraryimageNameList.getNext();
			librarythePath = libraryimagePathList.getNext();
		}

        /// <summary>
        /// BUTTON: previous.
        /// </summary>
		public bool Button_Previous()
		{
			try
			{
				if(libraryimageAbsoultePathList == null)
				{
					h80.appendText("Display Image Fail!\nPlease specify folder!\n");
					return false;
				}

				if(libraryimageAbsoultePathList.getStatus() == false)
				{
					h80.appendText("Display Image Fail!\nPlease specify folder!\n");
					return false;
				}

				// C# % keeps the sign of the dividend, so Length is added first to keep the index
				// non-negative; with 5 images, index 0 becomes (0-1+5)%5 = 4.
				flagIndex = (flagIndex-1+flags.Length)%flags.Length;
				
				data_Previous_Library();
				h80.setText("");
				printLibrary();
			}
			catch
			{
				h80.appendText("Invalid image: "+librarytheAbsoluete);
				return false;
			}
			
			return true;
		}

        /// <summary>
        /// Update all text strings for the previous image.
        /// </summary>
		protected void data_Previous_Library()
		{
			librarytheAbsoluete = libraryimageAbsoultePathList.getPrevious();
			librarytheID = libraryimageIDList.getPrevious();
			librarytheName = libraryimageNameList.getPrevious();
			librarythePath = libraryimagePathList.getPrevious();
		}

        /// <summary>
        /// Set the flag (true/false) for current image.
        /// </summary>
		public void setFlags(bool theFlag)
		{
			// An out-of-range index is ignored.
			if(flagIndex>=0 && flagIndex < flags.Length)
				flags[flagIndex] = theFlag;
		}
	}

    /// <summary>
    /// GUI from the key image (search image).
    /// </summary>
    public class GUI_Search:GUI_Key
    {
        /// <summary>
        /// Create a GUI_SEarch.
        /// </summary>
        public GUI_Search(PictureBox p1, Helper80.Helper80 h):base(p1,h)
        {
		}
    }

    /// <summary>
    /// GUI for output image (after search).
    /// </summary>
    public class GUI_Results:GUI_Key
    {
        //the following list is for search images (samples).
		private ImageList80.ImageList80 libraryImageScoreList = new ImageList80.ImageList80(); //ratio score 
		//of search (ratio of the key image in the found videos).

        /// <summary>
        /// keywords of the search image.
        /// </summary>
        public string currentKey = "";

        /// <summary>
        /// constructor.
        /// </summary>
        public GUI_Results(PictureBox p1, Helper80.Helper80 h):base(p1,h)
        {
		}

        /// <summary>
        /// Print out the string for key image selecting.
        /// </summary>
        private new void printLibrary()
        {
            // This hides rather than overrides the base method, so the inherited base methods
            // still print the shorter format; only the methods declared here print keyword and
            // score.
            h80.appendText("Keywords: " + currentKey + "\n");
            h80.appendText("Sample images under this keyword:\n");
            h80.appendText("\tID: " + librarytheID + "\n");
            h80.appendText("\tName: " + librarytheName + "\n");
            h80.appendText("\tPath: " + librarythePath + "\n");
            h80.appendText("\tScore: " + librarytheScore + "\n");
        }

        /// <summary>
        /// Set GUI_Results Library
        /// (find the images under the corresponding keywords folder).
        /// </summary>
        public bool outputResults(VideoResult.VideoResult results_1N, string softwareDir)
        {
            // A null result leaves all lists unchanged.
            if (results_1N == null) return false;

            bool b1 = false;
            try
            {
                string[] paths = results_1N.getVideoPath();
                // The result is only acted on after every list is filled, so a failed conversion
                // still loads the lists but returns false.
                b1 = checkPath(paths, softwareDir);
                libraryimageIDList.setList(results_1N.getVideoID());
                libraryimageNameList.setList(results_1N.getVideoName());
                libraryimagePathList.setList(results_1N.getVideoPath());
                libraryImageScoreList.setList(results_1N.getVideoScore());

                //merge name & path:
                string[] s1 = new string[paths.Length];
                // getVideoName(i) must hold at least as many entries as the path array.
                for (int i = 0; i < s1.Length; i++)
                {
                    // Folder path and file name are joined with no separator, so each path must
                    // already end with one: "C:\v\" + "a.avi".
                    s1[i] = paths[i] + results_1N.getVideoName(i);
                }
                libraryimageAbsoultePathList.setList(s1);
            }
            catch { return false; }

            //second check:
            if (!b1) return false;

            return true;
        }

        /// <summary>
        /// Convert the non-absolute path to absolute path.
        /// </summary>
        private bool checkPath(string[] outputImagePath, string softwareDir)
        {
            if (outputImagePath == null) return false;

            try
            {
                for (int i = 0; i < outputImagePath.Length; i++)
                {
                    string s1 = outputImagePath[i];

                    // ".." must be tested before "." because "..x" also starts with "."; swapping
                    // them would leave a stray dot. With softwareDir "C:\app", "..\v\" becomes
                    // "C:\app\v\". Entries shorter than two characters make Substring throw, so
                    // the method records the exception and returns false.
                    if (s1.Substring(0, 2).Equals(".."))
                    {
                        s1 = softwareDir + s1.Substring(2);
                    }
                    else if (s1.Substring(0, 1).Equals("."))
                    {
                        s1 = softwareDir + s1.Substring(1);
                    }

                    // Rewrites the caller's array in place, so the paths merged in outputResults
                    // are already converted.
                    outputImagePath[i] = s1;
                }
            }
            catch (Exception ex) { message = ex.ToString(); return false; }

            return true;
        }

        /// <summary>
        /// Button: Display the first image in the search results.
        /// </summary>
        public new bool Button_First(bool printNewLine)
        {
            // Hides the base method: a call made through a GUI_Key reference runs the base
            // version, which neither reads the score list nor shows the score.
            try
            {
                if (libraryimageAbsoultePathList == null)
                {
                    h80.appendText("No Results!\n");
                    return false;
                }

                if (libraryimageAbsoultePathList.getStatus() == false)
                {
                    h80.appendText("No Results!\n");
                    return false;
                }

                data_First_Library();
                // The score list is advanced together with the other four lists so that every
                // cursor points at the same result.
                librarytheScore = libraryImageScoreList.getFirst();//new used just for result

                if (printNewLine)
                {
                    h80.setText("");
                }

                printLibrary();
            }
            catch
            {
                h80.appendText("Invalid image: " + librarytheAbsoluete);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Button: Display the previous image in the search results.
        /// </summary>
        public new bool Button_Previous()
        {
            try
            {
                if (libraryimageAbsoultePathList == null)
                {
                    h80.appendText("No Results!\n");
                    return false;
                }

                if (libraryimageAbsoultePathList.getStatus() == false)
                {
                    h80.appendText("No Results!\n");
                    return false;
                }

                data_Previous_Library();
                librarytheScore = libraryImageScoreList.getPrevious();//new used just for result
                h80.setText("");
                printLibrary();
            }
            catch
            {
                h80.appendText("Invalid image: " + librarytheAbsoluete);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Button: Display the next image in the search results.
        /// </summary>
        public new bool Button_Next()
        {
            try
            {
                if (libraryimageAbsoultePathList == null)
                {
                    h80.appendText("No Results!\n");
                    return false;
                }

                if (libraryimageAbsoultePathList.getStatus() == false)
                {
                    h80.appendText("No Results!\n");
                    return false;
                }

                data_Next_Library();
                librarytheScore = libraryImageScoreList.getNext();//new used just for result
                h80.setText("");
                printLibrary();
            }
            catch
            {
                h80.appendText("Invalid image: " + librarytheAbsoluete);
                return false;
            }

            return true;
        }
    }
}
