/*
 * Runs a capture-and-compare loop over a live view: each tick saves the frame currently shown in
 * f.pictureBox1, drops very dark frames, computes a signature, and scores it against a ring of
 * recent signatures. A score is lowered by the motion detector's output before it is compared with
 * the threshold. A frame that matches no stored signature makes a sound, can turn the warning
 * picture box red, and is copied into the alert folder. alarmCount and peaceCount carry the alarm
 * state between ticks. GetSignature and GetMatch build a signature from a file and match it
 * against a given array, without touching the alarm state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using HiKongImageCapture;
using DorriRia;
using HiKongSmallImageCapture;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.Results_1N80;

using CleanUpMotionDetection;
using MotionDetector;

using System.Runtime.InteropServices;

using System.Media;
using Peldador.TransApplet80.IsATypeImage;

namespace MainFullImageMatching
{
	class LiveMonitor_Multipleregion_4in1
	{
		/// <summary>
		/// Static, so every instance shares these capture objects; the get*Image methods lock on
		/// them before changing their play handle.
		/// </summary>
		internal static HiKongImageCapture.HiKongImageCapture hk = new HiKongImageCapture.HiKongImageCapture();
		internal static DorriRia.DorriRia dh = new DorriRia.DorriRia();
		internal static HiKongSmallImageCapture.HiKongSmallImageCapture hks = new HiKongSmallImageCapture.HiKongSmallImageCapture();
		
		internal MainFullImageMatchingLow f;
		
		/// <summary>
		/// Ring of signatures from recent frames; the current frame is compared against these, then
		/// written into slot lastGoodSignatureIndex.
		/// </summary>
		private Peldador.TransApplet80.ImageSignature80.ImageSignature80[] lastGoodSignature;
		
		/// <summary>
		/// Grows by one per unmatched frame and shrinks after runs of matches; from the second
		/// alarm on, the warning box is painted red.
		/// </summary>
		private int alarmCount = 0;
		private int peaceCount = 0;
	
		/// <summary>
		/// Frame counter; its value modulo 20 names the saved frame file, so at most 20 frame files
		/// rotate in the output folder.
		/// </summary>
		internal int iStep = 0;
		/// <summary>
		/// Counts getSignature calls; the first NumberOfSignatures frames only fill the ring and
		/// are never matched.
		/// </summary>
		internal int j = 0;
		internal Bitmap bTemp = null;
		internal Bitmap bTemp1 = null;
		internal Bitmap bTempMotionDetector = null;
		
		private Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 ipp;
		private CleanUpMotionDetection.CleanUpMotionDetection cleanUp;
		private Peldador.TransApplet80.IsATypeImage.IsATypeOfImage isAType;
			
		private ImageSignature80 imageSigature1 = null;
		private ImageSignature80 imageSigature2 = null;
		private ImageSignature80 imageSigature3 = null;
		private ImageSignature80 imageSigature4 = null;
		
		private int lastGoodSignatureIndex = 0;
		private int NumberOfSignatures = 5;
		internal InsidePolygon.InsidePolygon iCrop = new InsidePolygon.InsidePolygon();
		internal ImageCroppingSixPoints.ImageCroppingSixPoints iCrop6P = new ImageCroppingSixPoints.ImageCroppingSixPoints();
		
		
		private Bitmap bTmp = null;
		private delegate void setPictureDelegate(Bitmap bTmp, PictureBox pictureBox1);
		private delegate void setPictureBoxBackgroundDelegate(Color bTmp, PictureBox pictureBox1);
		
		
		private int regionCode = 0;
		
		private MotionDetector.IMotionDetector detector = new MotionDetector.MotionDetector1();
		/// <summary>
		/// Selects which of three temp file names getCurrentString hands out next (0, 1, 2, then
		/// back to 0).
		/// </summary>
		private int iTempImage = 0;
		
		public LiveMonitor_Multipleregion_4in1(MainFullImageMatchingLow f1)
		{
			try
			{
				f = f1;
				
				// Sized 4 * 5 = 20 here, but monitor replaces it with a NumberOfSignatures-slot
				// array before the loop runs.
				lastGoodSignature = new ImageSignature80[4 * NumberOfSignatures];
				
				// A value of 2 gives the play handle to dh only; any other value gives it to hk
				// and hks.
				if (f.dahua2_hikong1 == 2)
					dh.setPlayHandle(f.playHandle);
				else
				{
					hk.setPlayHandle(f.playHandle);
					hks.setPlayHandle(f.playHandle);
				}
				
                ipp = new ImagePreProcessing80(f.richTextBox1);
                ipp.setSkipEmptySpaceType((int)1);

               cleanUp = new CleanUpMotionDetection.CleanUpMotionDetection(f.richTextBox1);
				
                isAType = new IsATypeOfImage(f.richTextBox1);
				
			}
			catch (Exception ee)
			{
				f.h80.appendText(ee.ToString() + "\n");
			}
		}
		
		public bool monitor(int regionCode1)
		{
			regionCode = regionCode1;
			
			// Resets the ring to five empty slots, so each monitoring run starts with no stored
			// signatures.
			lastGoodSignature = new ImageSignature80[NumberOfSignatures];
			
			 f.h80.setText( "Multiple Region ...\n");
			
			// Blocks until f.timer6_Enabled is cleared, so the result reflects how the loop ended.
			bool tmp = startTimer6(f.captureTimeInterval, f.imageOutputFolder);
			if (!tmp)
				return false;
			else
				return true;
		}
		
		private	bool initCheck(int captureTimeInterval, string getVideoToImagesDir)
		{
			if (Directory.Exists(getVideoToImagesDir) == false)
			{
				f.h80.setText("Please Create folder, " + getVideoToImagesDir + "!\n");
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Runs start() in a loop on the calling thread, sleeping f.captureTimeInterval between
		/// ticks, until f.timer6_Enabled becomes false; then it returns true. An exception ends the
		/// loop, disables timer6 and returns false.
		/// </summary>
		internal bool startTimer6(int captureTimeInterval, string getVideoToImagesDir)
		{
			bool status = initCheck(captureTimeInterval, getVideoToImagesDir);
			if (status == false) return false;
			
			try
			{
				f.timer6.Interval = captureTimeInterval;
				lastGoodSignatureIndex = 0;
				
				f.timer6_Enabled = true;
				while ( f.timer6_Enabled )
				{
					start();

					Thread.Sleep(f.captureTimeInterval);
				}
			    return true;
            }
            catch (Exception ee)
			{
				f.h80.setText(ee.ToString() + "\n");
				f.timer6.Enabled = false;
				return false;
			}
		}
		
		
		/// <summary>
		/// Only sets timer6's interval and enables it, returning at once; the frame work then
		/// depends on whatever handles that timer.
		/// </summary>
		internal bool startTimer6_old(int captureTimeInterval, string getVideoToImagesDir)
		{
			bool status = initCheck(captureTimeInterval, getVideoToImagesDir);
			if (status == false) return false;
			
			try
			{
				f.timer6.Interval = captureTimeInterval;
				lastGoodSignatureIndex = 0;
				
				f.timer6.Enabled = true;
				return true;
            }
            catch (Exception ee)
			{
				f.h80.setText(ee.ToString() + "\n");
				f.timer6.Enabled = false;
				return false;
			}
		}

		
		/// <summary>
		/// Asks isAType for the percentage of near-black pixels in bTemp1; 76 percent or more
		/// counts as a dark frame that start skips.
		/// </summary>
		private  bool isBlackImage()
		{
			isAType.setImage(bTemp1);
			int ipercent = 40;
			int isBlack = isAType.isBlack(ipercent);
			f.h80.appendText("Range to 0 = " + ipercent + "  Percent of black = " + isBlack  + "\n");
			return (isBlack >= 76);
		}
		
		/// <summary>
		/// True once the clock reaches the fixed cut-off year; start then stops every tick before
		/// any signature work.
		/// </summary>
		private bool isExpired()
		{
			DateTime dt = DateTime.Now;
			if (dt.Year >= 2014)
				return true;
			
			return false;
		}
		
		public void start()
		{
			start(new Object());
		}
		
		/// <summary>
		/// One tick: save frame, skip dark frames, get a signature, feed the motion detector, then
		/// either fill the ring (warm-up) or match and alarm. Errors are logged and the tick is
		/// dropped.
		/// </summary>
		public void start(Object oNotUsed)
		{
			try
			{
				f.h80.setText("Step :" + iStep + "\n");
				
				bool tmp = true;
				
                tmp = createImageFile(iStep);
				if (tmp ==false)
				{
					f.h80.appendText("Creating Image error!\n");
                    return;					
				}
				
				// Returning here leaves iStep unchanged, so the next frame overwrites the same
				// numbered file.
				tmp = isBlackImage();
				if (tmp == true)
				{
					f.h80.appendText("2.1 Everning Images skipped!\n");
					return;
				}
				tmp = isExpired();
				if (tmp == true)
				{
					f.h80.appendText("2.2 Test version expired!\n");
					return;
				}
				
				bool ret = getSignature();
				iStep++;
				
				// The detector gets its own copy so that ProcessFrame, which takes it by ref,
				// leaves bTemp1 as it was; its motion level is read later by getMotionCorrection.
				bTempMotionDetector = null;
				bTempMotionDetector = (Bitmap)bTemp1.Clone();
                detector.ProcessFrame(ref bTempMotionDetector);
				
				// During warm-up the signature goes straight into the ring with no matching.
				if (ret == true)
				{
					insertLastGoodSignatureIndex();
					updateLastGoodSignatureIndex();
					return;
				}
				
				f.h80.appendText("Matching:\n");

				bool found = true;
				found = videoLiveMatching2(iStep, 0);
				if (found == false)
				{
					// iStep was already incremented, so (iStep - 1) % 20 names the file saved this
					// tick; e.g. step 23 saved 3.jpg, iStep became 24, and (24 - 1) % 20 = 3.
					soundPostProcessing(f.imageOutputFolder + ((iStep - 1) % 20) + ".jpg", j);
						
				}
				
                // The current signature is stored whether it matched or not, so the ring always
                // holds the last five frames.
                insertLastGoodSignatureIndex();
				updateLastGoodSignatureIndex();
				
			}
			catch (Exception ee)
			{
				f.h80.appendText(ee.ToString());
			}
		}
		
		/// <summary>
		/// Builds "Alert_" plus year, month, day, hour, minute, second and millisecond joined by
		/// underscores, then the step; each part reads DateTime.Now separately.
		/// </summary>
		internal string getAlertName(int step)
		{
			String s = System.DateTime.Now.Year + "_" + System.DateTime.Now.Month
               + "_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour
               + "_" + System.DateTime.Now.Minute + "_" + System.DateTime.Now.Second
               + "_" + System.DateTime.Now.Millisecond + "_"
               + step ;

            String imageName = "Alert_" + s + ".jpg";
			return imageName;
		}

		/// <summary>
		/// Plays the exclamation sound twice. The box turns red only if an alarm was already
		/// counted, so one isolated miss stays silent on screen. The frame is then copied into
		/// f.alertDir under a timestamped name, overwriting any file with that name.
		/// </summary>
		internal bool soundPostProcessing(string thefile, int step)
		{
			SystemSounds.Exclamation.Play();
			SystemSounds.Exclamation.Play();
			if (alarmCount > 0)
				setPictureBoxBackground(Color.Red, f.pictureBoxWarningLight);
			alarmCount++;
			lock(this){
			File.Copy(thefile, f.alertDir + getAlertName(step), true);
			}
			f.h80.appendText("Copy\n\t" + thefile + "\nto\n\t" + f.alertDir + getAlertName(step) + "\n");
			return true;
		}
		
		internal bool init(int step)
		{
			// Clears the text on every tenth step (0, 10, 20 ...).
			if ((step % 10) == 0)
			{
				f.h80.setText("");
			}
			
            return true;
		}
		
		/// <summary>
		/// Always stores the signature of bTemp1 in imageSigature1. Returns true while j (checked
		/// before it is incremented) is below NumberOfSignatures; e.g. j = 4 gives true and j
		/// becomes 5, and from then on it returns false. The true branch also resets the light and
		/// both counters.
		/// </summary>
		internal bool getSignature()
		{
			setPicture(bTemp1, f.pictureBoxTest);
			imageSigature1 = f.script.signatureFilter.getSignature(bTemp1);
			
			 bool sigCount = false;

			if ((j++) >= NumberOfSignatures) sigCount = false; else sigCount = true;
			
			if (sigCount == true)
			{
				setPictureBoxBackground(Color.Transparent, f.pictureBoxWarningLight);
				alarmCount = 0;
				peaceCount = 0;
				return true;
			}
			
			return sigCount;
			
		}
		
		/// <summary>
		/// The capture writes a picture to path s while both this and hks are locked; after a short
		/// wait the file is loaded if it exists. Returns null when the capture or the file check
		/// fails.
		/// </summary>
		public Bitmap getHikongSmallImage(int PlayHandle, string s)
		{
    		Thread.Sleep(10); 
            lock (this)
			{
			lock (hks)
			{
				hks.setPlayHandle(PlayHandle);

				bool bHKCap = hks.CaptureSmallPicture(f.YingLiuUserID, f.YingLiuChannelNumber,
					s);
	
				if (!bHKCap)
				{
					f.h80.appendLine("Hikong Small Image handle = " + 
						f.YingLiuUserID + "  " +
						 f.YingLiuChannelNumber + "  " + 
						s);
		
					return null;
				}
			}
			}
			
			Thread.Sleep(25); 
			if (File.Exists(s))
                return (Bitmap) Bitmap.FromFile(s);
			else
			{
				 f.h80.appendLine("Create Image fails!");
                return null;
			}
		}
		
		public Bitmap getHikongImage(int PlayHandle, string s)
		{
    		Thread.Sleep(10); 
            lock (this)
			{
			lock (hk)
			{
				hk.setPlayHandle(PlayHandle);

				bool bHKCap = hk.CapturePicture(s);
	
				if (!bHKCap)
				{
					f.h80.appendLine("Hikong Large Image handle = " + PlayHandle);
		
					return null;
				}
			}
			}
			
			Thread.Sleep(25); 
			if (File.Exists(s))
                return (Bitmap) Bitmap.FromFile(s);
			else
			{
				 f.h80.appendLine("Create Image fails!");
                return null;
			}
		}
			
		public Bitmap getDahuaImage(int PlayHandle, string s)
		{
    		Thread.Sleep(10); 
            lock (this)
			{
			lock (dh)
			{
				dh.setPlayHandle(PlayHandle);

				bool bCap = dh.DHCapturePicture(s);
	
				if (!bCap)
				{
					f.h80.appendLine("Dahua Large Image handle = " + PlayHandle);
		
					return null;
				}
			}
			}
			
			Thread.Sleep(25); 
			if (File.Exists(s))
                return (Bitmap) Bitmap.FromFile(s);
			else
			{
				 f.h80.appendLine("Create Image fails!");
                return null;
			}
		}
		
		/// <summary>
		/// Keeps only digits and dots, e.g. "Room 12.5A" becomes "12.5"; used as the temp subfolder
		/// name.
		/// </summary>
		public string getNewRoomNumber(string s)
		{
			StringBuilder sb = new StringBuilder();
			char[] ch = s.ToCharArray();
			
			for (int i = 0; i < ch.Length; i++)
			{
				if (Char.IsDigit(ch[i])) sb.Append(ch[i]);
				else 
				if (ch[i] == '.') sb.Append(ch[i]);
			}
			
			return sb.ToString();
		}
		
		/// <summary>
		/// Hands out a.jpg, b.jpg and c.jpg in turn under ./temp/&lt;filtered room number&gt;/,
		/// creating the folder when needed and deleting the chosen file first.
		/// </summary>
		private string getCurrentString()
		{
			string outputDir = Path.Combine(".", "temp", getNewRoomNumber(f.roomNumber)) + Path.DirectorySeparatorChar;
			
			string tempName;
			string temp1;
			string temp2;
			string temp3;
			
		     if (Directory.Exists(outputDir) == false)
			 {
				 Directory.CreateDirectory(outputDir);
			 }
			
			temp1 = outputDir + "a.jpg";
			temp2 = outputDir + "b.jpg";
			temp3 = outputDir + "c.jpg";
			
			if (iTempImage == 0)
			{
				iTempImage = 1;
				tempName = temp1;
			}
			else
				if (iTempImage == 1)
				{
					iTempImage = 2;
					tempName = temp2;
				}
				else
					if (iTempImage == 2)
					{
						iTempImage = 0;
						tempName = temp3;
					}
					else
					{
						iTempImage = 0;
						tempName = temp1;
					}
			
			if (File.Exists(tempName))
				File.Delete(tempName);
			
			Thread.Sleep(10);
			
			return tempName;
				
		}
		
		/// <summary>
		/// Takes the image shown in f.pictureBox1 by reference as bTemp1 and saves it as JPEG to
		/// imageOutputFolder + (step % 20) + ".jpg". A failed save is only logged and the method
		/// still returns true; other errors disable timer6 and return false.
		/// </summary>
		internal bool createImageFile(int step)
		{
			try
			{
				bTemp1=null;
				
				 string tempName = getCurrentString();
			    
				 bTemp1 = (Bitmap) f.pictureBox1.Image;
				 if (bTemp1 == null)
				 {
					 f.h80.appendLine(" Null Image!");
					 return false;
				 }
				
		
               bool sav = true;
		       string outputBestImageDir = f.imageOutputFolder;
               string file = "" + step%20;
               string filename = outputBestImageDir + file + ".jpg";
               
			   f.h80.appendText(step + ". Save to : " + filename + "\n");

                try 
				{
					lock(this){
						bTemp1.Save(filename, System.Drawing.Imaging.ImageFormat.Jpeg);
					}
                } 
				catch (Exception ee) 
				{
                    f.h80.appendText(ee.ToString() + "\n");
                } 
				
				
				// Force garbage collection.
                GC.Collect();
				return sav;
			}
			catch (Exception ee)
			{
				f.h80.appendText(ee.ToString());
				f.timer6.Enabled = false;
				return false;
			}
		}
		
		/// <summary>
		/// Scores of 92 and up pass unchanged; lower scores lose a growing share of the motion
		/// level. E.g. score 90 with motion 20 gives 90 - 20/5 = 86. The result is clamped at 0.
		/// </summary>
		int getMotionCorrection_1(int inputScore)
		{
			int iOutput = 0;
			
			if (inputScore >= 92) iOutput = inputScore;
			else
			if (inputScore >= 91) iOutput = inputScore - (detector.MotionLevelInThousands) / 10;
			else				
			if (inputScore >= 90) iOutput = inputScore - (detector.MotionLevelInThousands) / 5;
			else
			if (inputScore >= 89) iOutput = inputScore - (detector.MotionLevelInThousands) / 4;
			else
			if (inputScore >= 88) iOutput = inputScore - (detector.MotionLevelInThousands) / 3;
			else
			 iOutput = inputScore - (detector.MotionLevelInThousands) / 2;
			
			if (iOutput < 0) iOutput = 0;
			
			return iOutput;
		}
		
		/// <summary>
		/// Scores under 92 lose one tenth of the motion level; e.g. 85 with motion 30 gives 82.
		/// </summary>
		int getMotionCorrection_1a(int inputScore)
		{
			int iOutput = 0;
			
			if (inputScore >= 92) iOutput = inputScore;
			else
			 iOutput = inputScore - (detector.MotionLevelInThousands) / 10;
			
			if (iOutput < 0) iOutput = 0;
			
			return iOutput;
		}
		
		/// <summary>
		/// Leaves the score unchanged when it is 92 or more, or when the motion level is above 50.
		/// Otherwise it subtracts motion divided by 10 to 14 as the score falls, e.g. 89 with
		/// motion 36 gives 89 - 3 = 86.
		/// </summary>
		int getMotionCorrection_2(int inputScore)
		{
			if (inputScore >= 92) return inputScore;
			if (detector.MotionLevelInThousands > 50) return inputScore;
			
			int iOutput = 0;
			int iDevide = 0;
			
			if (inputScore >= 91) iDevide = (detector.MotionLevelInThousands) / 10;
			else
			if (inputScore >= 90) iDevide = (detector.MotionLevelInThousands) / 11;
			else				
			if (inputScore >= 89) iDevide = (detector.MotionLevelInThousands) / 12;
			else
			if (inputScore >= 88) iDevide = (detector.MotionLevelInThousands) / 13;
			else
			 iDevide = (detector.MotionLevelInThousands) / 14;

			iOutput = inputScore - iDevide;
			   
			if (iOutput < 0) iOutput = 0;
			
			return iOutput;
		}
		
		/// <summary>
		/// Subtracts two small penalties from scores under 92. iInput is 1 for motion levels 5 to
		/// 50, else 0. iInput1 grades the white-pixel count of the cleaned-up red mask from 1 to 6,
		/// and becomes 0 over 1000. It is cut to 0 by a spread of 40 percent or more in X or Y, and
		/// lowered by 1 for each spread of 30 to 39 percent. E.g. motion 10, 100 pixels, X 35
		/// percent, Y 20 percent gives 90 - 1 - 2 = 87.
		/// </summary>
		int getMotionCorrection_3(int inputScore)
		{
			if (inputScore >= 92) return inputScore;
			
			
			int iOutput = 0;
			
			int iInput = 0;
			int iInput1 = 0;
		
			
			if (detector.MotionLevelInThousands > 50) iInput = 0;
			else
			if (detector.MotionLevelInThousands > 4) iInput = 1;
			else
			 iInput=0;
			 
		
			
			
			// The detector's current red image is handed to cleanUp before start(), so the pixel
			// count and percentages below come from this frame's mask.
			cleanUp.red = null;
   			cleanUp.red = detector.getRedImage();
			cleanUp.start();
			
			if (cleanUp.red != null)
			{
				int num_cleaned_pixels = cleanUp.CalculateWhitePixels( cleanUp.red);
				
				if (num_cleaned_pixels <= 40)
					iInput1 = 1;
				else
				if (num_cleaned_pixels <= 80)
					iInput1 = 2;
				else
				if (num_cleaned_pixels <= 160)
					iInput1 = 3;
				else
				if (num_cleaned_pixels <= 320)
					iInput1 = 4;
				else
				if (num_cleaned_pixels <= 640)
					iInput1 = 5;

				else
				if (num_cleaned_pixels <= 1000)
					iInput1 = 6;
				
				else
					iInput1 = 0;	
			}
			
		    if (cleanUp.getXPercent() >= 40)
			{
				iInput1 = 0;
			}
			else
			{
			 if (cleanUp.getXPercent() >= 30)
				iInput1 = iInput1-1;
			}
		
		    if (cleanUp.getYPercent() >= 40)
			{
				iInput1 = 0;
			}
			else
			{
			 if (cleanUp.getYPercent() >= 30)
				iInput1 = iInput1-1;
			}
			 
		    if (iInput1 < 0) iInput1 = 0;
			 
			
		    iOutput = inputScore - iInput - iInput1;
			
			if (iOutput < 0) iOutput = 0;
			
			return iOutput;
		}
		
	
		
		/// <summary>
		/// The single place that picks the correction applied in videoLiveMatching2.
		/// </summary>
		int getMotionCorrection(int inputScore)
		{
			return getMotionCorrection_3(inputScore);	
		}
		
        /// <summary>
        /// Compares the signature picked by start (imageSigature1 when start is 0) against each
        /// ring slot from index start on. It returns true at the first score above the threshold
        /// after motion correction, and false if none passes or matching throws. A match adds to
        /// peaceCount, and every sixth match lowers alarmCount by one.
        /// </summary>
        internal bool videoLiveMatching2(int step, int start)
        {
		    for (int j = start; j < lastGoodSignature.Length; j++)
			{
             	 bool ret = false;
				 
				 if (start == 0) f.script.imageSignature = imageSigature1; else
					 if (start == 1) f.script.imageSignature = imageSigature2; else
						 if (start == 2) f.script.imageSignature = imageSigature3; else
							 if (start == 3) f.script.imageSignature = imageSigature4;
							 
			     try
					{
						f.h80.appendText(j + ". ");
			     
						if (lastGoodSignature[j] == null) ret = false;
					        	else 
						     	f.script.results_1N = null;
					    f.script.results_1N = f.script.neuralFilter.findMatch11(f.script.imageSignature, lastGoodSignature[j]);
			
			     
					    if (f.script.results_1N == null) 
					    {
					    	ret = false;
					    }
					    else
					    {
					        if (f.script.results_1N.getNumberOfMatches() > 0)
						    {
								int iScore1 = int.Parse(f.script.results_1N.getScore(0));
								
								f.h80.appendText("Original score = " + iScore1 + "\n");
								
								if (detector.HasMotionLevel)
									iScore1 = getMotionCorrection(iScore1);
								
								f.h80.appendText("New score, Threshold  = " + iScore1 + " " + f.script.neuralFilter.getThreshold() + "\n");
								if (iScore1 > f.script.neuralFilter.getThreshold())
							    {
									f.h80.appendText(iScore1 + "\n");
							    	f.h80.appendText(f.getResulet() + "\n"); 

							    	peaceCount++;
							    		// The light is cleared only while at most one alarm is
							    		// pending, so a red light stays until matches bring
							    		// alarmCount down.
							    		if  (alarmCount <= 1)
									     setPictureBoxBackground(Color.Transparent, f.pictureBoxWarningLight);
						
											if (peaceCount > 5)
											{
												if (alarmCount > 0)
													alarmCount--;
												peaceCount = 0;
											}
											
							    	return true;
							    }
							    else
							    f.h80.appendText("No Match!\n");
							}
							else
							f.h80.appendText("No Match!\n");
					    }
				    
			    
					}
					catch (Exception ee)
					{
				   		f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + ee.ToString() + "\n");
						return false;
					}
             }
			
        	return false;
        }

		/// <summary>
		/// Same loop as videoLiveMatching2, but it compares the raw score with
		/// tranAppletPara.neuralFilter_CutOff, with no motion correction and no peaceCount changes.
		/// </summary>
		internal bool videoLiveMatching2_bk(int step, int start)
        {
		    for (int j = start; j < lastGoodSignature.Length; j++)
			{
             	 bool ret = false;
				 
				 if (start == 0) f.script.imageSignature = imageSigature1; else
					 if (start == 1) f.script.imageSignature = imageSigature2; else
						 if (start == 2) f.script.imageSignature = imageSigature3; else
							 if (start == 3) f.script.imageSignature = imageSigature4;
							 
			     try
					{
						f.h80.appendText(j + ". ");
			     
						if (lastGoodSignature[j] == null) ret = false;
					        	else 
						     	f.script.results_1N = null;
					    f.script.results_1N = f.script.neuralFilter.findMatch11(f.script.imageSignature, lastGoodSignature[j]);
			
			     
					    if (f.script.results_1N == null) 
					    {
					    	ret = false;
					    }
					    else
					    {
					        if (f.script.results_1N.getNumberOfMatches() > 0)
						    {
								if (int.Parse(f.script.results_1N.getScore(0)) > f.script.tranAppletPara.neuralFilter_CutOff)
							    {
									f.h80.appendText(f.script.results_1N.getScore(0) + "\n");
							    	f.h80.appendText(f.getResulet() + "\n"); 

							    	
							    	if (alarmCount <= 1)
									     setPictureBoxBackground(Color.Transparent, f.pictureBoxWarningLight);
						
							    	return true;
							    }
							    else
							    f.h80.appendText("No Match!\n");
							}
							else
							f.h80.appendText("No Match!\n");
					    }
				    
			    
					}
					catch (Exception ee)
					{
				   		f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + ee.ToString() + "\n");
						return false;
					}
             }
			
        	return false;
        }
		/// <summary>
		/// Advances the ring slot, wrapping after NumberOfSignatures: 0, 1, 2, 3, 4, 0 ...
		/// </summary>
		private void updateLastGoodSignatureIndex()
		{
			lastGoodSignatureIndex = (lastGoodSignatureIndex+1)%NumberOfSignatures;
		}
		
		private void insertLastGoodSignatureIndex()
		{
			f.h80.appendText("Insert " + lastGoodSignatureIndex + "\n");
			lastGoodSignature[lastGoodSignatureIndex] = imageSigature1;
		}
		
		/// <summary>
		/// Invoke runs the call on the box's UI thread and waits for it, so the capture loop can
		/// update the display from another thread.
		/// </summary>
		public void setPicture(Bitmap bTmp, PictureBox pictureBox1)
        {
            if (pictureBox1.InvokeRequired)
            {
                setPictureDelegate d = new setPictureDelegate(setPicture);
                pictureBox1.Invoke(d, new object[] { bTmp, pictureBox1 });
				
            }      
            else
            {
                pictureBox1.Image = bTmp;
                pictureBox1.Refresh();
            }
        }
		
		public void setPictureBoxBackground(Color bTmp, PictureBox pictureBox1)
        {
            if (pictureBox1.InvokeRequired)
            {
                setPictureBoxBackgroundDelegate d = new setPictureBoxBackgroundDelegate(setPictureBoxBackground);
                pictureBox1.Invoke(d, new object[] { bTmp, pictureBox1 });
				
            }      
            else
            {
                pictureBox1.BackColor = (Color)bTmp;
                pictureBox1.Refresh();
            }
        }
	}
	
	class GetSignature
	{
		
		MainFullImageMatchingLow f;
	
		public GetSignature(MainFullImageMatchingLow f1)
		{
			f = f1;
		}
		
		 /// <summary>
		 /// Returns false when the key file is missing. Otherwise it builds a signature from the
		 /// file, passing "1of1N" and four zero coordinates, stores it in f.script.imageSignature
		 /// and reports whether it is non-null.
		 /// </summary>
		 public bool signature_Key_Signature(string key)
	    {
    		if (System.IO.File.Exists(key) == false)
	        {
		        f.h80.appendText("Please enter a valid Key!\n");
		        return false;
		    }

		    int x1p = 0;
		    int y1p = 0;
		    int x2p = 0;
	    	int y2p = 0;

            f.script.imageSignature = f.script.signatureFilter.getSignature(key, "1of1N", x1p, y1p, x2p, y2p);
	        
	        if (f.script.imageSignature != null)
	        {

			    return true;  
	        }
	        else
                return false;  
		}
	}
	
	class GetMatch
	{
		MainFullImageMatchingLow f;
		public GetMatch(MainFullImageMatchingLow f1)
		{
			f=f1;
		}
        /// <summary>
        /// Matches f.script.imageSignature against each entry of the given array and returns true
        /// at the first score above neuralFilter_CutOff. It returns false when none passes or when
        /// matching throws, and it leaves alarm state and the UI alone.
        /// </summary>
        internal bool videoLiveMatching2_matching(int step, 
		               Peldador.TransApplet80.ImageSignature80.ImageSignature80[] lastGoodSignature)
        {
		    for (int j = 0; j < lastGoodSignature.Length; j++)
			{
             	 bool ret = false;
			     try
					{
						f.h80.appendText(j + ". ");
			     
						if (lastGoodSignature[j] == null) ret = false;
					        	else 
						     	f.script.results_1N = null;
					    f.script.results_1N = f.script.neuralFilter.findMatch11(f.script.imageSignature, lastGoodSignature[j]);
			
			     
					    if (f.script.results_1N == null) 
					    {
					    	ret = false;
					    }
					    else
					    {
					        if (f.script.results_1N.getNumberOfMatches() > 0)
						    {
								if (int.Parse(f.script.results_1N.getScore(0)) > f.script.tranAppletPara.neuralFilter_CutOff)
							    {
							    	return true;
							    }
							    else
							    f.h80.appendText("No Match!\n");
							}
							else
							f.h80.appendText("No Match!\n");
					    }
				    
			    
					}
					catch (Exception ee)
					{
				   		f.h80.appendText("NeuralFilter 1:N Matching fails:\n" + ee.ToString() + "\n");
						return false;
					}
             }
			
        	return false;
        }

	}
}
