/*
 * Opens a video file through the AvDn wrapper, picks its first video stream and opens that
 * stream's decoder, then returns decoded pictures as 24-bit Bitmaps by frame index or by time in
 * seconds. It can also save a range of seconds as numbered JPEG files in an output folder.
 * setVideoFile runs initVideo, which fills formatCtx, videoStream and codecCtx; every frame
 * request depends on these. getImageSecond converts a time to a frame index at a fixed 25 fps.
 * getImageFrame reopens the file when asked for a frame at or before the last one, and getImage
 * reads forward with advance until it reaches the target. Reads, counts and decodes share eof,
 * iVideoStreamFrameID, iOldFrame, packet, frame, frameRGB and buffer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using AvDn;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace Peldador.TransApplet80.FlvInputA80
{
    class abmVideoInputLayer 
    {
        /// <summary>
        /// True only when the file named by setVideoFile exists and initVideo succeeded.
        /// getVideoFile and getNumberOfSeconds check it.
        /// </summary>
        private bool status;
        /// <summary>
        /// Whether the output directory existed after the last attempt to create it.
        /// getVideoToImagesDir returns null while it is false.
        /// </summary>
        private bool dirStatus;
        /// <summary>
        /// First second exported by videoToImages. setSeconds_Start clamps it to zero or more.
        /// </summary>
        private float iSeconds_Start;
        
        private AvDnFormatContext formatCtx;
        /// <summary>
        /// Number of video-stream packets decoded since the file was last opened. advance and
        /// reRet0 increment it, and reSet zeroes it. getImage reads forward until it passes the
        /// requested index.
        /// </summary>
        private int iVideoStreamFrameID;
        /// <summary>
        /// Index of the first video stream, or -1 when the file has none.
        /// </summary>
        private int videoStream ;
        private AvDnCodecContext codecCtx;
        /// <summary>
        /// Decoded picture in the codec's own pixel format. DecodeVideo writes into it.
        /// </summary>
        private AvDnFrame frame;
        /// <summary>
        /// RGB24 picture whose planes point into buffer. Convert writes the RGB copy of frame here.
        /// </summary>
        private AvDnFrame frameRGB ;

        /// <summary>
        /// Byte size of one RGB24 picture at the codec's size.
        /// </summary>
        private int numBytes;
        /// <summary>
        /// Unmanaged memory behind frameRGB. It is freed and allocated again on each frame request,
        /// and freed in close.
        /// </summary>
        private IntPtr buffer;
        /// <summary>
        /// Receives the completion flag from DecodeVideo.
        /// </summary>
        private int frameFinished;
        private int width;
        private int height;
        private int pixFmt;
        /// <summary>
        /// Frame index that getImage last returned. A request at or before it makes getImageFrame
        /// reopen the file, because packets are read only forwards.
        /// </summary>
        private int iOldFrame;
        /// <summary>
        /// Set when ReadFrame reports no more packets. While it is set, advance does nothing and
        /// getImage returns null.
        /// </summary>
        private bool eof;
        /// <summary>
        /// Cached frame count, where zero means not yet counted. advance stores the count when it
        /// reaches the end of the file, and reRet0 zeroes it when no video packet is found.
        /// </summary>
        private int NumberOfFrames;
        /// <summary>
        /// Makes getNumberOfFrames count with getN1 instead of getN.
        /// </summary>
        private bool useNew=true;

        private long numberOfFrame;
        /// <summary>
        /// Rotating suffix for getTempName, always in the range 0 to 9.
        /// </summary>
        private int iTemp=0;

        Bitmap img;
        Bitmap bmp;
        Bitmap img1;
        
        private IntPtr frameBuffer;
        /// <summary>
        /// Packet most recently read. It is disposed and replaced before each read.
        /// </summary>
        AvDnPacket packet;
        
        private string sVideoName="";
        private string sVideoToImagesDir="";
        /// <summary>
        /// Last second exported by videoToImages, 100 by default. The video's length caps it
        /// further.
        /// </summary>
        private float iSeconds_End=100;
        /// <summary>
        /// Seconds between exported images, one by default.
        /// </summary>
        private float iSeconds_Step=1;
        /// <summary>
        /// Fixed rate used for every conversion between seconds and frames, whatever the file's
        /// real rate. For example, 4 s gives frame 100, and 250 frames give 10 s.
        /// </summary>
        private int STREAM_FRAME_RATE=25;
        int Width=320;
        int Height=240;
        int bmpinfoheaderSize=40;
        /// <summary>
        /// With the defaults above, this equals Width × Height × 3 plus bmpinfoheaderSize: 320 ×
        /// 240 × 3 = 230400, plus 40 gives 230440.
        /// </summary>
        int bufferSize=230440;
        private Bitmap bTest;
        /// <summary>
        /// Unmanaged pixel memory that getFrame1 and SaveFrame wrap in a Bitmap.
        /// </summary>
        IntPtr bufferPtr;
        private Bitmap b;

        /// <summary>
        /// Last diagnostic text passed to setStatus.
        /// </summary>
        private string theStatus="";
        /// <summary>
        /// Uses a folder named "flvtmp" under the application's startup path for exported images.
        /// </summary>
        public abmVideoInputLayer()
        {  
            createOutputfolder();
        }
        /// <summary>
        /// The path gets a trailing separator so that videoToImages can append file names by plain
        /// concatenation. Existence is checked again after creation to set dirStatus. If an
        /// exception occurs, a message box is shown and dirStatus keeps its previous value.
        /// </summary>
        private void createOutputfolder() 
        {
            try
            {
                sVideoToImagesDir = Path.Combine(System.Windows.Forms.Application.StartupPath, "flvtmp") + Path.DirectorySeparatorChar;
                if (!Directory.Exists(sVideoToImagesDir))
                {
                    Directory.CreateDirectory(sVideoToImagesDir);
                }
                if (Directory.Exists(sVideoToImagesDir))
                {
                    dirStatus = true;
                }
                else
                {
                    dirStatus = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Takes the folder name from the caller, resolved against the startup path. A rooted
        /// tmpFolder replaces the startup path, because that is how Path.Combine behaves.
        /// </summary>
        public abmVideoInputLayer(string tmpFolder)
        {
            createOutputfolder(tmpFolder);
        }
        private void createOutputfolder(string tmpFolder)
        {
            try
            {
                sVideoToImagesDir = Path.Combine(System.Windows.Forms.Application.StartupPath, tmpFolder) + Path.DirectorySeparatorChar;
                if (!Directory.Exists(sVideoToImagesDir))
                {
                    Directory.CreateDirectory(sVideoToImagesDir);
                }
                if (Directory.Exists(sVideoToImagesDir))
                {
                    dirStatus = true;
                }
                else
                {
                    dirStatus = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// The name is stored even when the file is missing, but status then stays false. Otherwise
        /// status becomes the result of initVideo.
        /// </summary>
        public bool setVideoFile(String s)
        {
            sVideoName=s;
            if (File.Exists(s))
            {
                status=true;
            }
            else 
            {
                status = false;
                return false;
            }
            status = initVideo();
            return status;
        }
        /// <summary>
        /// Resets the read counters and the cached frame count, then closes any previously opened
        /// codec and input before opening sVideoName. This way the count and the read position are
        /// rebuilt for the new file. Each failure shows a message box and returns false.
        /// </summary>
        public bool initVideo()
        {
            try
            {                
                iOldFrame = 0;
                eof           = false;
                iVideoStreamFrameID=0;                
                NumberOfFrames = 0;
                close();
                AvDnUtils.RegisterAll();
                // Open video file
                formatCtx = new AvDnFormatContext(sVideoName);
                
                // Retrieve stream information
                if (formatCtx.FindStreamInfo() < 0)
                {
                    MessageBox.Show("Couldn't find stream info");
                    return false; // Couldn't find stream information
                }
                // Find the first video stream
                videoStream = -1;
                // Takes the first stream whose codec type is video and ignores any later video
                // streams.
                for (int i = 0, nb = formatCtx.NbStreams; i < nb; ++i)
                {
                    int codecType = formatCtx.GetCodecTypeForStream(i);
                    if ( codecType == Av.AVMEDIA_TYPE_VIDEO)
                    {
                        videoStream = i;
                        break;
                    }
                }
                if (videoStream == -1)
                {
                    MessageBox.Show("couldn't find video stream");                    
                    return false;
                }
                
                // The decoder must be opened here before advance or reRet0 can call DecodeVideo on
                // packets from this stream.
                codecCtx = formatCtx.GetCodecContextForStream(videoStream);
                // Open codec
                if (codecCtx.OpenDecoder() < 0)
                {
                    MessageBox.Show("couldn't open decoder");
                    return false;
                }                  
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns null unless status is true.
        /// </summary>
        public String getVideoFile()
        {
            if (getVideoFileStatus())
            {
                return sVideoName;
            }
            return null;
        }
        public bool getVideoFileStatus()
        {
            return status;
        }
        public void setVideoFileStatus(bool b)
        {
            status = b;
        }
        /// <summary>
        /// Unlike the constructors, this uses the path exactly as given, with no trailing separator
        /// added and no exception handling. videoToImages appends file names directly, so the path
        /// needs its own final separator.
        /// </summary>
        public bool setVideoToImagesDir(String s)
        {
            sVideoToImagesDir = s;
            if (!Directory.Exists(sVideoToImagesDir))
            {
                Directory.CreateDirectory(sVideoToImagesDir);
            }
            if (Directory.Exists(sVideoToImagesDir))
            {
                dirStatus = true;
            }
            else
            {
                dirStatus = false;
            }
            return dirStatus;
        }
        public String getVideoToImagesDir()
        {
            if (getVideoToImagesDirStatus())
            {
                return sVideoToImagesDir;
            }
            return null;
        }
        public bool getVideoToImagesDirStatus()
        {
            return dirStatus;
        }
        public void setVideoToImagesDirStatus(bool b)
        {
            dirStatus = b;
        }
        //-----------------------------------
        //
        // setSeconds_Start
        //
        //----------------------------------- 
        internal float getSeconds_Start()
        {
            return iSeconds_Start;
        }
        /// <summary>
        /// Negative values become zero.
        /// </summary>
        internal void setSeconds_Start(float i)
        {
            if (i < 0)
            {
                iSeconds_Start = 0;
            }
            else
            {
                iSeconds_Start = i;
            }
        }
        //-----------------------------------
        //
        // setSeconds_End
        //
        //----------------------------------- 
        internal float getSeconds_End() 
        {
            return iSeconds_End;
        }
        /// <summary>
        /// Negative values become zero.
        /// </summary>
        internal void setSeconds_End(float i) 
        {
            if (i < 0)
            {
                iSeconds_End = 0;
            }
            else 
            {
                iSeconds_End = i;
            }
        }
        //-----------------------------------
        //
        // setSeconds_Step(float i)
        //
        //----------------------------------- 
        internal float getSeconds_Step()
        {
            return iSeconds_Step;
        }
        /// <summary>
        /// Values below 0.033 s, roughly one frame at 30 fps, are raised to it. At the fixed 25
        /// fps, steps this short can repeat a frame: 0 and 0.033 s both truncate to frame 0, and
        /// 0.066 s gives frame 1.
        /// </summary>
        internal void setSeconds_Step(float i)
        {
            if (i < 0.033f)
            {
                iSeconds_Step = 0.033f;
            }
            else
            {
                iSeconds_Step = i;
            }
        }

        /// <summary>
        /// Returns temp0 up to temp9, then wraps back to temp0.
        /// </summary>
        private string getTempName() 
        {
            int i = iTemp;
            iTemp = (iTemp + 1) % 10;
            return "temp" + i;
        }
        //--------------------------------
        //
        // getBitMap
        // not used. It was used to extract one image from video for each call
        //
        //--------------------------------
        internal Bitmap getBitmap_notUsed(float i)
        {
            if (!getVideoFileStatus())
            {
                return null;
            }
          
            string str1 = 
                "ffmepg -i " + getVideoFile() + 
                " -ss " + i + 
                " vframe " + 1 +
                " -f image2 " + getFileName(i);
            try
            {
                Process.Start(str1);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return null;
            }
                     
            // Every path through this method returns null. Any image it produces is only written
            // to disk by the started process.
            return null;
            
        } 
        //--------------------------------
        //
        // copyBitMap
        //
        //--------------------------------
        private  void copyBitMap(Bitmap b1) 
        {
            // Copies b1 pixel by pixel into a new img1 of the same size, replacing the previous
            // img1.
            img1 = null;
            GC.Collect();
            img1=new Bitmap(b1.Width,b1.Height);
            for (int i = 0; i < img1.Width;i++)
            {
                for (int j = 0; j < img1.Height; j++)
                {
                    img1.SetPixel(i, j, b1.GetPixel(i, j));
                }
            }
        
        }
        /// <summary>
        /// Builds an output name from the video's base name followed by the value times 100,
        /// zero-padded. videoToImages passes its image counter, so image 1 becomes
        /// "clip.0000100.jpg" for a video named clip.flv.
        /// </summary>
        private string getFileName(float i)  
        {
            string sTemp = getVideoFile();
            int iTemp = sTemp.LastIndexOf(Path.DirectorySeparatorChar);
            int jTemp = sTemp.LastIndexOf(".");

            // The length runs from just after the last separator up to and including the last dot.
            // For "C:\v\clip.flv" the separator is at 4 and the dot at 9, which gives "clip.".
            String s1 = sTemp.Substring(iTemp + 1, jTemp - iTemp);

            // Scales by 100 and truncates. The chain below pads the value to seven digits, for
            // example 1000 becomes "0001000". Values of 1000000 or more are written without
            // padding.
            int kTemp = (int)(i * 100);
            string s2 = "";
            if (kTemp <= 9)
            {
                s2 = "000000"+kTemp+".jpg";
            }
            else if (kTemp <= 99)
            {
                s2 = "00000" + kTemp + ".jpg";
            }
            else if (kTemp <= 999)
            {
                s2 = "0000" + kTemp + ".jpg";
            }
            else if (kTemp <= 9999)
            {
                s2 = "000" + kTemp + ".jpg";
            }
            else if (kTemp <= 99999)
            {
                s2 = "00" + kTemp + ".jpg";
            }
            else if (kTemp <= 999999)
            {
                s2 = "0" + kTemp + ".jpg";
            }
            else 
            {
                s2 = "" + kTemp + ".jpg";
            }
            return s1 + s2;
        
        }
       
       
        
        //--------------------------------
        //
        // videoToImages
        //
        //--------------------------------
        internal bool videoToImages()
        {
            // Exports one JPEG per step from iSeconds_Start up to the smaller of the video length
            // and iSeconds_End. j numbers the files in order, independent of the time. For
            // example, start 0, step 1 and a 250-frame video (10 s) give times 0 to 9 and ten
            // files ending in 0000100.jpg through 0001000.jpg.
            try
            {
                int j = 0;
                string sTemp;
                Image img;

                // getNumberOfSeconds counts the frames with a full read pass the first time it is
                // called, then reopens the file.
                float t=Math.Min(getNumberOfSeconds(),iSeconds_End) ;
                for (float i = iSeconds_Start; i < t; i += iSeconds_Step)
            
                {
                    j++;
                    sTemp = getFileName(j);

                    // Past the end of the file this is null, so Save throws. The catch then shows
                    // the error and returns false.
                    img = getImageSecond(i);
                    img.Save(sVideoToImagesDir + sTemp, System.Drawing.Imaging.ImageFormat.Jpeg);

                    img.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same export as the overload above, but also previews progress in a PictureBox.
        /// </summary>
        internal bool videoToImages(PictureBox p)
        {
            try
            {
                int j = 0;
                string sTemp;
                Image img;
                float t = Math.Min(getNumberOfSeconds(), iSeconds_End);
                for (float i = iSeconds_Start; i < t; i += iSeconds_Step)
                {
                    j++;
                    sTemp = getFileName(j);

                    img = getImageSecond(i);
                    // Previews only when the loop time is exactly a multiple of ten seconds, for
                    // example 0, 10 and 20 with a one-second step from 0. The copy lets the
                    // PictureBox keep its own Bitmap after img is disposed, and Refresh repaints
                    // at once instead of waiting for the message loop.
                    if (i % 10 == 0)
                    {
                        p.Image = new Bitmap(img);
                        p.Refresh();
                    }
                    img.Save(sVideoToImagesDir + sTemp, System.Drawing.Imaging.ImageFormat.Jpeg);

                    img.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            return true;
        }
        public int getStreamFrameRate()
        {
            return STREAM_FRAME_RATE;
        }
        
        // use advance
        internal void getN() 
        {
            // Counts frames by decoding every packet. It allocates fresh frames and an RGB buffer,
            // calls advance until eof, and relies on advance storing the count at the end. reSet
            // then reopens the file so the next read starts at the first frame. Unlike getN1,
            // exceptions are not caught here.
            frame = null;
            frameRGB = null;
            frame    = new AvDnFrame();
            frameRGB = new AvDnFrame();
            
            
            
            width    = codecCtx.Width;
            height   = codecCtx.Height;
            pixFmt   = codecCtx.PixFmt;
            
            

            // Three bytes per pixel, for example 320 × 240 gives 230400 bytes.
            numBytes = AvDnUtils.PictureGetSize(Av.PIX_FMT_RGB24, width, height);
            // The previous buffer is released before a new one is taken. Freeing IntPtr.Zero, as
            // after close, does nothing.
            Marshal.FreeHGlobal(buffer);
            buffer = Marshal.AllocHGlobal(numBytes);
            
           
            // Points frameRGB's picture planes into buffer, so that Convert fills buffer.
            frameRGB.FillPicStruct(buffer ,  Av.PIX_FMT_RGB24, width, height); 
            setStatus("getN = " + this.iOldFrame);
            while (!eof)
            {
                advance();
            }
            
            reSet();
        }
        /// <summary>
        /// Counts video packets without decoding them. It reads every packet, counts those whose
        /// stream index matches videoStream, and disposes each one. It stores and returns the
        /// count, or -1 on an exception. Afterwards the read position stays at the end of the file
        /// until the input is opened again.
        /// </summary>
        internal int getN2()
        {
            try
            {
                frame = new AvDnFrame();
                frameRGB = new AvDnFrame();



                width = codecCtx.Width;
                height = codecCtx.Height;
                pixFmt = codecCtx.PixFmt;



                numBytes = AvDnUtils.PictureGetSize(Av.PIX_FMT_RGB24, width, height);
                Marshal.FreeHGlobal(buffer);
                buffer = Marshal.AllocHGlobal(numBytes);


                frameRGB.FillPicStruct(buffer, Av.PIX_FMT_RGB24, width, height);
                setStatus("getN = " + this.iOldFrame);
                if (packet != null)
                {
                    packet.Free();
                }
                packet = null;

                packet = new AvDnPacket();
                var n = 0;
                // ReadFrame returns a negative value when no packet can be read, which ends the
                // count.
                while (formatCtx.ReadFrame(packet) >= 0)
                {
                    int st = packet.StreamIndex;
                 
                    if (st == videoStream)
                    {
                        n++;
                    }
                    packet.Dispose();
                    packet = null;

                    packet = new AvDnPacket();
                    GC.Collect();
                    
                }
                NumberOfFrames = n;
                return n;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }
        // use advance
        internal int getN1() 
        {
            // Same counting pass as getN, but exceptions show a message and return -1. Otherwise
            // it returns the count that advance stored at the end of the file.
            try
            {
                frame    = null;
                frameRGB = null;
                frame    = new AvDnFrame();
                frameRGB = new AvDnFrame();
                
                
                
                width    = codecCtx.Width;
                height   = codecCtx.Height;
                pixFmt   = codecCtx.PixFmt;
                
                

                numBytes = AvDnUtils.PictureGetSize(Av.PIX_FMT_RGB24, width, height);
                Marshal.FreeHGlobal(buffer);
                buffer = Marshal.AllocHGlobal(numBytes);
                
               
                frameRGB.FillPicStruct(buffer ,  Av.PIX_FMT_RGB24, width, height); 
                setStatus("getN = " + this.iOldFrame);
                while (!eof)
                {
                    advance();
                }
                reSet();

                return NumberOfFrames;              
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }
        /// <summary>
        /// Counts lazily and caches the result. Because zero means uncounted, a file with no video
        /// packets is counted again on every call.
        /// </summary>
        public long getNumberOfFrames() 
        {
            if (NumberOfFrames == 0)
            {
                if (useNew)
                {
                    getN1();                    
                }
                else
                {
                    getN();
                }
            }
            return NumberOfFrames;
        }
        /// <summary>
        /// Returns zero when no valid file is set. Otherwise it divides by the fixed rate, for
        /// example 250 frames give 10.0 seconds.
        /// </summary>
        internal float getNumberOfSeconds()
        {
            if (!getVideoFileStatus())
            {
                return 0;
            }
            if (NumberOfFrames == 0)
            {
                getN();
            }
             
            return (float)NumberOfFrames / STREAM_FRAME_RATE;                     
        }
        
        /// <summary>
        /// Opens sVideoName again and zeroes the counters so that reading restarts at the first
        /// packet. reRet0 then decodes the first video packet. The codec context from initVideo is
        /// reused with the new format context.
        /// </summary>
        private bool reSet() 
        {
            try 
            {
                iOldFrame                = 0;
                iVideoStreamFrameID=0;
                formatCtx = null;
                formatCtx = new AvDnFormatContext(sVideoName);
                eof           = false;
                
                reRet0();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads packets until the first one from the video stream, decodes it into frame and sets
        /// the counter to 1. If the file runs out first, eof is set and the cached count is zeroed.
        /// </summary>
        private bool reRet0() 
        {
            try 
            {
                if (eof)
                {
                    return false;
                }
                if (packet != null)
                {
                    packet.Dispose();
                }
                packet = null;

                packet       = new AvDnPacket();
                bool b=true;
                while (b && formatCtx.ReadFrame(packet) >= 0)
                {                    
                    eof       =false;  
                    if (packet.StreamIndex == videoStream)
                    {
                        // Exactly one video packet is decoded here, because b turns false and ends
                        // the loop.
                        codecCtx.DecodeVideo(frame, packet, out frameFinished);
                        b = false;
                        iVideoStreamFrameID++;                       
                    }                    
                }
                if (b)
                {                                        
                    eof        =true;                    
                    NumberOfFrames = 0;   
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads one packet per call. Only video packets are decoded and counted, so a call that
        /// consumes an audio or other packet leaves the counter unchanged. At the end of the file,
        /// the counter becomes the cached frame count.
        /// </summary>
        private bool advance( )
        {           
            try
            {
                if (eof)
                {
                    return false;
                }
                
                if (packet != null)
                {
                    packet.Dispose();
                }
                packet = null;
                packet = new AvDnPacket();
                if (formatCtx.ReadFrame(packet) >= 0)
                {
                    eof = false;
                    if (packet.StreamIndex == videoStream)
                    {
                        codecCtx.DecodeVideo(frame, packet, out frameFinished);
                        iVideoStreamFrameID++;
                    }
                }
                else
                {
                    eof = true;
                    NumberOfFrames = iVideoStreamFrameID;
                }
                
               
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Like advance, but video packets are counted and released without being decoded, so frame
        /// is left unchanged.
        /// </summary>
        private bool advance_emptyPacket()
        {
            try
            {
                if (eof)
                {
                    return false;
                }

                packet = null;
                packet = new AvDnPacket();
                if (formatCtx.ReadFrame(packet) >= 0)
                {
                    eof = false;
                    if (packet.StreamIndex == videoStream)
                    {
                        iVideoStreamFrameID++;

                        packet.Free();

                        packet.Dispose();
                        packet = null;

                        packet = new AvDnPacket();
                        GC.Collect();
         
                    }
                }
                else
                {
                    eof = true;
                    NumberOfFrames = iVideoStreamFrameID;
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            return true;

        }
        private Bitmap getCurrentImage1() 
        {
            // Returns a blank Bitmap at the frame size that holds no decoded pixels.
            this.bTest = null;

            GC.Collect();
            this.bTest = new Bitmap(width, height);            
            return bTest;
        }
        private Bitmap getCurrentImage()
        {
            try
            {
                // Converts the decoded frame from its own pixel format into RGB24 in buffer, then
                // copies that into a new Bitmap. Any exception gives null.
                frameRGB.Convert(Av.PIX_FMT_RGB24, frame, pixFmt, width, height);

                return getFrame(frameRGB, width, height, iVideoStreamFrameID);
            }
            catch
            {
                return null;
            }
        }
        public bool isEOF()
        {
            return eof;
        }
        
        
        /// <summary>
        /// Same opening sequence as initVideo, but it neither closes the previous contexts nor
        /// clears the cached frame count.
        /// </summary>
        public bool init()
        {
            try
            {
                iOldFrame = 0;
                eof           = false;
                iVideoStreamFrameID=0;                
                AvDnUtils.RegisterAll();
                // Open video file
                formatCtx = new AvDnFormatContext(sVideoName);
                
                // Retrieve stream information
                if (formatCtx.FindStreamInfo() < 0)
                {
                    MessageBox.Show("Couldn't find stream info");
                    return false; // Couldn't find stream information
                }
                videoStream = -1;
                // Find the first video stream
                for (int i = 0, nb = formatCtx.NbStreams; i < nb; ++i)
                {
                    int codecType = formatCtx.GetCodecTypeForStream(i);
                    if ( codecType == Av.AVMEDIA_TYPE_VIDEO)
                    {
                        videoStream = i;
                        break;
                    }
                }
                if (videoStream == -1)
                {
                    MessageBox.Show("couldn't find video stream");                    
                    return false;
                }
                
               
                codecCtx = formatCtx.GetCodecContextForStream(videoStream);
                
                // Open codec
                if (codecCtx.OpenDecoder() < 0)
                {
                    MessageBox.Show("couldn't open decoder");
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
            return true;
        }
        public Bitmap getImageSecond(double dSecond) 
        {
            // Truncates toward zero, for example 2.5 s × 25 = 62.5, which gives frame 62.
            int iFrame = (int)(dSecond*STREAM_FRAME_RATE);
            
            return getImageFrame(iFrame);          
            
        }
        public Bitmap getImageFrame(int iFrame) 
        {
            // New frames and a new RGB buffer are created for every request, at the codec's
            // current size.
            frame = null;
            frameRGB = null;
            frame = new AvDnFrame();
            frameRGB = new AvDnFrame();

            width = codecCtx.Width;
            height = codecCtx.Height;
            pixFmt = codecCtx.PixFmt;



            numBytes = AvDnUtils.PictureGetSize(Av.PIX_FMT_RGB24, width, height);
            Marshal.FreeHGlobal(buffer);
            buffer = Marshal.AllocHGlobal(numBytes);

            frameRGB.FillPicStruct(buffer, Av.PIX_FMT_RGB24, width, height);

            setStatus("iFrame = " + iFrame + "  iOldFrame = " + this.iOldFrame);
            // Packets are read only forwards. After frame 50 was returned, a request for 40 (or 50
            // again) reopens the file and reads from the start, while a request for 60 continues
            // from where reading stopped.
            if (iFrame <= this.iOldFrame)
            {
                reSet();
            }
            return getImage(iFrame);
        }
       
       
       
        
       
        private Bitmap getImage(int iFrame)
        {
            try
            {
                // Index n is returned once the counter passes n, that is, after the (n+1)-th video
                // packet has been decoded. After reSet the counter is 1, so frame 0 needs no
                // further reads, and frame 5 stops when the counter reaches 6.
                setStatus("iFrame = " + iFrame + "  iOldFrame = " + this.iOldFrame + " eof = " + eof + " NumberOfFrames = " + NumberOfFrames);
                if (eof)
                {
                    setStatus("eof");
                    return null;
                }

                while (iVideoStreamFrameID <= iFrame && !eof)
                {
                    if (iVideoStreamFrameID < iFrame - 1)
                    {
                        advance();
                    }
                    else
                    {
                        advance();
                    }
                }
                // When the end of the file comes before the target, null is returned and iOldFrame
                // keeps its previous value.
                if (!eof)
                {
                    iOldFrame = iFrame;
                    return getCurrentImage();
                }
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }
       
        /// <summary>
        /// Does nothing and returns false until both contexts exist, for example before the first
        /// initVideo. Otherwise it frees the RGB buffer, zeroes the pointer so a later free is
        /// harmless, and closes the decoder before the input file.
        /// </summary>
        public bool close()
        {
            if (codecCtx == null)
            {
                return false;
            }
            if (formatCtx == null)
            {
                return false;
            }
            try
            {
                
                Marshal.FreeHGlobal(buffer);
                buffer = IntPtr.Zero;
                codecCtx.Close();
                formatCtx.CloseInputFile();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            return true;
        }
        
        
        
        
        public Bitmap getFrame1(AvDnFrame frame, int width, int height, int idx)
        {
            try
            {

                // Packed RGB rows of three bytes per pixel, for example 320 → 960 bytes. GDI+
                // requires a stride given to this Bitmap constructor to be a multiple of four,
                // which holds only when the width is a multiple of four.
                int Stride = width * 3;

                 bufferPtr = IntPtr.Zero;

                GC.Collect();
                bufferPtr = Marshal.AllocHGlobal(Stride * height);
                this.b = null;

               
                // The Bitmap uses bufferPtr directly without owning it, so that memory must
                // outlive the Bitmap.
                b = new Bitmap(width, height, Stride, PixelFormat.Format24bppRgb, bufferPtr);
               

                return b;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }

        }
        // main function
        public unsafe Bitmap getFrame(AvDnFrame frame, int width, int height, int idx)
        {
            try
            {

                // Source rows are read as packed width × 3 bytes, while destination rows advance
                // by bd.Stride, which GDI+ pads to a multiple of four. For example, a width of 318
                // gives 954 source bytes and 956 destination bytes per row.
                int Stride = width * 3;
                
                byte* ptr = (byte*)frame.GetData0();
                this.b = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                BitmapData bd = b.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);

                for (int i=0; i<height; i++)
                {
                    byte* pBuf = (byte*)bd.Scan0 + i * bd.Stride;
                    // RGB24 stores each pixel as R, G, B, while Format24bppRgb holds B, G, R in
                    // memory, so bytes j+2, j+1 and j are written in that order.
                    for (int j=0; j<Stride; j+=3)
                    {
                        *pBuf++=*(ptr+i*Stride+j+2);
                        *pBuf++=*(ptr+i*Stride+j+1);
                        *pBuf++=*(ptr+i*Stride+j);
                    }
                }
               
                b.UnlockBits(bd);
                // Once the pixels are copied, the packet that produced them is released and
                // replaced with an empty one for the next read.
                packet.Dispose();
                packet = null;

                packet = new AvDnPacket();
                GC.Collect();
                return b;		
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }

        }
       





       
        public unsafe bool SaveFrame(AvDnFrame frame, int width, int height, int idx)
        {
            try
            {

                // Uses the same byte swap as getFrame, but writes into one packed unmanaged
                // buffer, so the rows have no padding.
                int Stride = width * 3;
                
                byte* ptr = (byte*)frame.GetData0();
                bufferPtr =  Marshal.AllocHGlobal (Stride * height) ;
                byte* pBuf = (byte*)bufferPtr;

                for (int i=0; i<height; i++)
                {
                    for (int j=0; j<Stride; j+=3)
                    {
                        *pBuf++=*(ptr+i*Stride+j+2);
                        *pBuf++=*(ptr+i*Stride+j+1);
                        *pBuf++=*(ptr+i*Stride+j);
                    }
                }
               
               this.b = null;
               
               
                b=new Bitmap(width,height,Stride,PixelFormat.Format24bppRgb,bufferPtr);
                
                
                // Writes tmp_<idx>.jpg relative to the current working directory, not to the
                // output folder. The unmanaged buffer is freed only after the save has read it.
                b.Save("tmp_" + idx.ToString() + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
               Marshal.FreeHGlobal(bufferPtr);
               
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }

            return true;
        }

        ~abmVideoInputLayer()
        {
            // The RGB buffer, decoder and input file are released only by close(), which initVideo
            // also calls, so callers close an instance when they are finished with it.
            frame = null;
            frameRGB = null;
            
             packet =null;
             formatCtx = null;
             codecCtx = null;
            
             Marshal.FreeHGlobal(frameBuffer);
             GC.Collect();
        }
        /// <summary>
        /// Only the latest message is kept. getImageFrame and getImage write progress text here,
        /// and getStatus reads it.
        /// </summary>
        public void setStatus(string s) 
        {
            theStatus=s;
        }
        public string getStatus() 
        {
            return theStatus;
        }
    }
}
