using Peldador.TransApplet80.VideoFingerPrint;

namespace Peldador.TransApplet80.VideoLibrary80
{
	// Prints a video library, every record or every step-th: position, ID, name, N and M;
	// a deleted record (value -10000 at position 0) is marked so.
	public class ImageLibraryPrint
	{
		private Helper80.Helper80 h80;

		public ImageLibraryPrint(Helper80.Helper80 msg1)
		{
			h80 = msg1;
		}

		public bool printLibrary(VideoFingerPrintList.VideoFingerPrintList list)
		{
			return printLibrary(list, 1);
		}

		public bool printLibrary(VideoFingerPrintList.VideoFingerPrintList list, int step)
		{
			if (list == null)
			{
				h80.appendText("Library not loaded!\n");
				return false;
			}
			if (step < 1)
			{
				h80.appendText("Invalid step: " + step + "\n");
				return false;
			}
			h80.appendText("#\tID\tName\tN\tM\n");
			int i = 0;
			for (list.Reset(); !list.EndOfList(); list.AdvanceN(step), i += step)
			{
				VideoFingerPrint80 x = list.CurrentItem();
				bool deleted = x.getSignatureAttributes().Length > 0 && x.getSignatureAttributes(0) == -10000;
				h80.appendText(i + "\t" + x.getID() + "\t" + x.getImageName()
					+ "\t" + x.N + "\t" + x.M + (deleted ? "\tdeleted" : "") + "\n");
			}
			return true;
		}
	}
}
