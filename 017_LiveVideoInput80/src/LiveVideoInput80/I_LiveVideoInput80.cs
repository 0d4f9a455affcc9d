/*
 * Declares members for a live video input: capture status, a flag and directory for writing video
 * to images, initialization, attach, detach and text queries.
 */
using System.Windows.Forms;

namespace Peldador.TransApplet80.Interface80
{
	/// <summary>
	/// Summary description for I_LiveVideoInput70.
	/// </summary>
	public interface I_LiveVideoInput70
	{
		bool getCaptureStatus();
		bool getVideoToImagesDirStatus();
		void setVideoToImagesDirStatus(bool b);
		string getVideoToImagesDir ();
		void setVideoToImagesDir (string s);
		bool initialization();
		bool attach();
		bool detach();
		//
		string getMessage();
		string getInfomation();
		string toString();
	}
}
