/*
 * Builds a VideoInputList of parallel arrays for the files that VideoFinderInput80 returns for a
 * directory, or for a path array the caller supplies. Each list holds the absolute path, the file
 * name, the ID, the directory and five fixed key columns. The single iList field is shared state:
 * the setSubDirList methods fill its path array, then getTheList() derives the other columns from
 * it, and the public methods hand it out. The filtered getList replaces iList with a smaller list,
 * so a later getAbsoultePath call sees only the matching files.
 */
using System;
using System.Windows.Forms;
namespace Peldador.TransApplet80.InputModuleVideo
{
	using VideoInputList = Peldador.TransApplet80.VideoInputList.VideoInputList;
	using Helper80 = Peldador.TransApplet80.Helper80.Helper80;
	using VideoFinderInput80 = Peldador.TransApplet80.VideoFinderInput80.VideoFinderInput80;

	/// <summary>
	/// Get basic info for video files!
	/// </summary>
	public class InputModuleVideo
	{
		#region Fields
		internal Helper80 h80;
		VideoFinderInput80 videoFinderInput;
		/// <summary>
		/// Public methods return this object itself, so callers share it with later refills.
		/// </summary>
		VideoInputList iList = new VideoInputList();
		#endregion Fields
		#region Constructor
		public InputModuleVideo(Helper80 h80a)
		{
			h80 = h80a;
			videoFinderInput = new VideoFinderInput80(h80.getRichTextBox());
		}
		#endregion

		#region Private Mthods
		/// <summary>
		/// Needs imageAbsoultePath already set. It reallocates every other column at that length so
		/// index i describes the same file in each array.
		/// </summary>
		private void getTheList()
		{
			int d = iList.imageAbsoultePath.Length;
			iList.VideoID = new String[d];
			iList.VideoName = new String[d];
			iList.VideoPath = new String[d];
			iList.key0 = new String[d];
			iList.key1 = new String[d];
			iList.key2 = new String[d];
			iList.key3 = new String[d];
			iList.key4 = new String[d];
			for (int i = 0; i < iList.imageAbsoultePath.Length; i++)
			{
				iList.VideoName[i] = h80.getFileName(iList.imageAbsoultePath[i]); 
				// The ID comes from the file name alone, not the full path.
				iList.VideoID[i] = h80.getIDFromFileName(iList.VideoName[i]);
				iList.VideoPath[i] = h80.getDirectory(iList.imageAbsoultePath[i]);
				iList.key0[i] = "key0";
				iList.key1[i] = "key1";
				iList.key2[i] = "key2";
				iList.key3[i] = "key3";
				iList.key4[i] = "key4";
			}
		}

		/// <summary>
		/// Copies the caller's paths element by element into a new array and replaces all columns
		/// of iList.
		/// </summary>
		public VideoInputList getTheList(String[] absolutePath)
		{
			int d = absolutePath.Length;
			iList.imageAbsoultePath = new String[d];
			iList.VideoID = new String[d];
			iList.VideoName = new String[d];
			iList.VideoPath = new String[d];
			iList.key0 = new String[d];
			iList.key1 = new String[d];
			iList.key2 = new String[d];
			iList.key3 = new String[d];
			iList.key4 = new String[d];
			for (int i = 0; i < iList.imageAbsoultePath.Length; i++)
			{
				iList.imageAbsoultePath[i] = absolutePath[i];
				iList.VideoName[i] = h80.getFileName(iList.imageAbsoultePath[i]); 
				iList.VideoID[i] = h80.getIDFromFileName(iList.VideoName[i]);
				iList.VideoPath[i] = h80.getDirectory(iList.imageAbsoultePath[i]);
				iList.key0[i] = "key0";
				iList.key1[i] = "key1";
				iList.key2[i] = "key2";
				iList.key3[i] = "key3";
				iList.key4[i] = "key4";
			}
			return iList;
		}
		 
			

		/// <summary>
		/// Writes the error and returns false if the finder yields null or anything throws. On
		/// success it prints each path with its index under a heading naming cDir.
		/// </summary>
		internal Boolean setSubDirList(String cDir)
		{
			try 
			{
				iList.imageAbsoultePath = videoFinderInput.getSubDirList(cDir);
				if(iList.imageAbsoultePath == null)
				{
					h80.appendText("Data Source fails!\n");
					return false;
				}
				getTheList();
				printList(cDir + ":\n");
				
			}
			catch(Exception e)
			{h80.appendText(e.ToString() + "\n");
				return false;}
			return true;
		}

		/// <summary>
		/// Does the same as setSubDirList but prints no listing.
		/// </summary>
		internal Boolean setSubDirListNoPrint(String cDir)
		{

			try 
			{
				iList.imageAbsoultePath = videoFinderInput.getSubDirList(cDir);
				if(iList.imageAbsoultePath == null)
				{
					h80.appendText("Data Source fails!\n");
					return false;
				}
				getTheList();
				
			}
			catch(Exception e)
			{h80.appendText(e.ToString() + "\n");
				return false;}
			return true;
		}


		private void printList(String richtextBoxString)
		{

			h80.appendText(richtextBoxString);
			for (int j = 0; j < iList.imageAbsoultePath.Length; j++)
				{
				h80.appendText("" + j + " " + iList.imageAbsoultePath[j] + "\n");
				}
		}
		#endregion

		#region Public Methods
		public VideoInputList getList(String cDir)
		{
			// On failure iList is still returned, with a null path array or with columns left from
			// an earlier scan.
			setSubDirList(cDir);
			return iList;
		}

		/// <summary>
		/// Returns null if the scan fails or no name matches. In that case iList keeps the full,
		/// unfiltered list.
		/// </summary>
		public VideoInputList getList(String cDir, String aSingleFileType)
		{
			if (!setSubDirListNoPrint(cDir))
			{
				return null;
			}

			VideoInputList temp = new VideoInputList();
			// The match is a case-insensitive suffix test: "avi" matches "Clip.AVI". A dot counts
			// only if the caller includes it.
			String singleFileType = aSingleFileType.ToUpper();
			String[] tempStr = iList.VideoName;
			int len = tempStr.Length;
			int lenx = 0;
			int j;
			// This first pass only counts matches so the new arrays can be sized exactly.
			for(j = 0; j < len ; j++)
			{
				if((tempStr[j].ToUpper()).EndsWith(singleFileType)) 
				{
					lenx ++;
				}
				
			}
			if(lenx == 0)
			{
				return null;
			}
			temp.imageAbsoultePath = new String[lenx];
			temp.VideoID = new String[lenx];
			temp.VideoName = new String[lenx];
			temp.VideoPath = new String[lenx];
			temp.key0 = new String[lenx];
			temp.key1 = new String[lenx];
			temp.key2 = new String[lenx];
			temp.key3 = new String[lenx];
			temp.key4 = new String[lenx];
			
			
			int k, m;
			m = 0;
			for(k = 0; k < len ; k++)
			{
				if((tempStr[k].ToUpper()).EndsWith(singleFileType))
				{
					temp.imageAbsoultePath[m] = iList.imageAbsoultePath[k];
					temp.VideoID[m] = iList.VideoID[k];
					temp.VideoName[m] = iList.VideoName[k];
					temp.VideoPath[m] = iList.VideoPath[k];
					temp.key0[m] = iList.key0[k];
					temp.key1[m] = iList.key1[k];
					temp.key2[m] = iList.key2[k];
					temp.key3[m] = iList.key3[k];
					temp.key4[m] = iList.key4[k];
					// The printed numbers are positions in the filtered list, not in the scan.
					h80.appendText("" + m + " " + temp.imageAbsoultePath[m] + "\n");
					m++;
				}
				
			}
			temp.status = iList.status;
			iList = null;
			// From here on, this object holds only the filtered files.
			iList = temp;
			return temp;

		}
		

		public String[] getAbsoultePath()
		{
			// Returns the stored array itself, not a copy.
			return iList.imageAbsoultePath;
		}

		#endregion


	}
}
