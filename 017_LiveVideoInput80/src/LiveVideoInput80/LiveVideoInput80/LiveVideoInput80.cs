/*
 * Wraps a video capture device so that a form can show a live preview and receive single frames.
 * The caller must call initialization first, because only init creates the capture object. init
 * picks a video device, pairs it with an audio device at the same index and sets the panel as the
 * preview window. attach then subscribes CaptureDone to the frame event and requests a frame. Each
 * frame reaches setPicture, which moves it onto the UI thread and shows it in the picture box. The
 * image folder, frame count and interval are settings that are only stored and returned here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldador.TransApplet80.Interface80;
using DirectX.Capture;

namespace Peldador.TransApplet80.LiveVideoInput80 
{
	/// <summary>
	/// Summary description for LiveVideoInput80.
	/// </summary>
	public class LiveVideoInput80 : I_LiveVideoInput70
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel1;
		//
		private DirectX.Capture.Filters filters;
		private Capture capture;
		private bool captureStatus;
		//
		private bool canInit = true;
		//
		private bool videoToImagesDirStatus = true;
		/// <summary>
		/// The default folder is a temp subfolder of the application's startup directory.
		/// </summary>
		private string videoToImagesDir = Application.StartupPath + "\\temp\\";
		//
		private string message = "LiveVideoInput70";
		//
		private int numOfFrames = 50;
		private int timeInterval = 1000;
		//
		private int myCamera;
		/// <summary>
		/// Only the three-argument constructor sets this to true; while it is false, init picks a
		/// random device.
		/// </summary>
		private bool useMyCamera = false;
		//
		public LiveVideoInput80(PictureBox pictureBox1a, Panel panel1a)
		{
			pictureBox1 = pictureBox1a;
			panel1 = panel1a;
		}
		public LiveVideoInput80(PictureBox pictureBox1a, Panel panel1a, int myCamera1)
		{
			pictureBox1 = pictureBox1a;
			panel1 = panel1a;
			myCamera = myCamera1;
			useMyCamera = true;
		}
		public bool attach()
		{
			try 
			{
				// If initialization has not succeeded, capture is null here, so the exception is
				// caught and attach shows a message and returns false.
				capture.FrameEvent2 += new Capture.HeFrame(CaptureDone);
				capture.GrapImg();
				captureStatus = true;
				return true;
			} 
			catch(Exception e)
			{
				MessageBox.Show("Unable to enable/disable preview. Please submit a bug report.\n\n" + e.Message + "\n\n" + e.ToString());
				return false;
			}
		}		
		public bool detach()
		{
			try 
			{
				// Delegates with the same target and method compare equal, so this new instance
				// removes the handler that attach added.
				capture.FrameEvent2 -= new Capture.HeFrame(CaptureDone);
				captureStatus = false;
				return true;
			} 
			catch(Exception e)
			{
				MessageBox.Show("Unable to enable/disable preview. Please submit a bug report.\n\n" + e.Message + "\n\n" + e.ToString());
				return false;
			}
		}		
		//
		public bool getCaptureStatus()
		{
			return captureStatus;			
		}
		//
		public bool getVideoToImagesDirStatus()
		{
			// This sets the flag to true when the folder exists but leaves it unchanged when the
			// folder is missing.
			if (System.IO.Directory.Exists(videoToImagesDir) == true)
			{
				videoToImagesDirStatus = true;
				return true;
			}
			return false;
		}
		public void setVideoToImagesDirStatus(bool b)
		{
			videoToImagesDirStatus = b;
		}
		public string getVideoToImagesDir ()
		{
			return videoToImagesDir;
		}
		public void setVideoToImagesDir (string s)
		{
			if (System.IO.Directory.Exists(s) == true)
			{
				videoToImagesDir = s;
				videoToImagesDirStatus = true;
				return;
			}
			// If creation throws, the method returns and keeps the previous folder and flag. The
			// flag turns false only when creation raised no error but the folder still does not
			// exist.
			try
			{
				System.IO.Directory.CreateDirectory(s);
				if (System.IO.Directory.Exists(s) == true)
				{
					videoToImagesDir = s;
					videoToImagesDirStatus = true;
					return;
				}
			}
			catch
			{
				return;
			}
			videoToImagesDirStatus = false;
		}
		public int getTimeInterval()
		{
			return timeInterval;
		}
		public void setTimeInterval(int x)
		{
			timeInterval = x;
		}
		public int getNumOfFrames()
		{
			return numOfFrames;
		}
		public void setNumOfFrames(int x)
		{
			numOfFrames = x;
		}
		private delegate void setPictureDelegate (Bitmap bTmp);
		internal void setPicture (Bitmap bTmp)
		{
			// Calls from a capture thread re-enter this method through Invoke, so the image is set
			// on the UI thread.
			if (pictureBox1.InvokeRequired)
			{
				setPictureDelegate id = new setPictureDelegate(setPicture);
				pictureBox1.Invoke(id, new object[] {bTmp});
				return;
			}
			lock(pictureBox1)
			{
				pictureBox1.Image = bTmp;
				pictureBox1.Refresh();
			}
		}
		private void CaptureDone(System.Drawing.Bitmap e)
		{
			setPicture(e);
		}		
		public bool initialization()
		{
			// Only the first call runs init. Every later call returns true without retrying,
			// whatever the first result was.
			if (canInit == true)
			{
				canInit = false;
				bool b = init();
				return b;
			}
			else
			{
				return true;
			}
		}
		private bool init()
		{         
			// Check if we got any devices
			try 
			{
			filters = new Filters();
			if (filters.VideoInputDevices.Count == 0)
			{
				MessageBox.Show("Unable to enable to find device", "No Device");
				return false;			
			}
			// Create the capture graph builder
			int numCam = filters.VideoInputDevices.Count;
			Random rnd = new Random();
			// Next's upper bound is exclusive, so with 3 devices numRnd is 0, 1 or 2.
			int numRnd = rnd.Next(0, numCam);
			if (useMyCamera == true)
			{
				// An index past the end falls back to the last device; for example, with 2 devices
				// a myCamera of 5 uses index 1.
				if (myCamera <= numCam -1 )
				{
					capture = new Capture(filters.VideoInputDevices[myCamera], audioDeviceAt(myCamera));
				}
				else
				{
					capture = new Capture(filters.VideoInputDevices[numCam -1], audioDeviceAt(numCam -1));
				}
				
			}
			else
			{
				capture = new Capture(filters.VideoInputDevices[numRnd], audioDeviceAt(numRnd));
			}
			
			bool b = preview();
			return b;
			} 
			catch(Exception e)
			{
				MessageBox.Show("Unable to enable/disable preview. Please submit a bug report.\n\n" + e.Message + "\n\n" + e.ToString(), "No Device");
				return false;
			}
		}
		/// <summary>
		/// Pairs audio with video by position, and returns null when there are fewer audio devices
		/// than the index needs.
		/// </summary>
		private Filter audioDeviceAt(int i)
		{
			if (i >= 0 && i < filters.AudioInputDevices.Count)
			{
				return filters.AudioInputDevices[i];
			}
			return null;
		}
		private bool preview()
		{
			try 
			{
				// The live preview renders into the panel, while single frames from the event go
				// to the picture box.
				capture.PreviewWindow = panel1;
				return true;
			} 
			catch(Exception e) 
			{
				MessageBox.Show("Unable to enable/disable preview. Please submit a bug report.\n\n" + e.Message + "\n\n" + e.ToString());
				return false;
			}
		}		      
		//
		public string getInfomation()
		{
			return "Peldador.TransApplet";
		}
		public string toString()
		{
			return "http://peldador.com";
		}
		public string getMessage()
		{
			return message;
		}
		public void setMessage(string message1)
		{
			message = message1;
		}
	}
}
