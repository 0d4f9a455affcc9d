using System.IO;
using Peldador.TransApplet80.VideoFingerPrint;
using Peldador.TransApplet80.StringToFingerPrint80;

namespace Peldador.TransApplet80.VideoLibrary80
{
	// Reads video library files into 054's list. A library file (007 getVideoLibrary, 016 backup) is
	// the number of records, then one 051 record a line; a key file (007 getVideoKey) is one record.
	// Records that 051 cannot read (status <= 0) are left out. The list is null until a load.
	public class VideoLibraryLoad80
	{
		private Helper80.Helper80 h80;
		private VideoFingerPrintList.VideoFingerPrintList library;

		public VideoLibraryLoad80(Helper80.Helper80 msg1)
		{
			h80 = msg1;
		}

		public VideoFingerPrintList.VideoFingerPrintList getLibrary()
		{
			return library;
		}

		public void clear()
		{
			library = null;
		}

		// loadCode 0: a new list; 1: added to the loaded one
		public bool loadLibrary(string file, int loadCode)
		{
			return load(file, loadCode, true);
		}

		public bool loadOneLine(string file)
		{
			return load(file, 0, false);
		}

		private bool load(string file, int loadCode, bool countLine)
		{
			if (!File.Exists(file))
			{
				h80.appendText("Cannot find file: " + file + "\n");
				return false;
			}
			string[] lines = File.ReadAllLines(file);
			int n;
			if (countLine && (lines.Length == 0 || !int.TryParse(lines[0].Trim(), out n)))
			{
				h80.appendText(file + " is not a video library: its first line is not the number of records!\n");
				return false;
			}
			if (loadCode == 0 || library == null) library = new VideoFingerPrintList.VideoFingerPrintList();
			StringToFingerPrint80.StringToFingerPrint80 parser = new StringToFingerPrint80.StringToFingerPrint80();
			for (int i = countLine ? 1 : 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimEnd('\r');
				if (line.Trim().Length == 0) continue;
				VideoFingerPrint80 fp = parser.createFingerprint(line);
				if (fp == null || fp.getStatus() <= 0)
				{
					h80.appendText(file + ", line " + (i + 1) + " skipped: " + parser.getMessage() + "\n");
					continue;
				}
				library.InsertAfter(fp);
			}
			return true;
		}
	}
}
