/*
 * Reads frames from a video file through the AvDn wrapper and hands them out as 24-bit bitmaps.
 * The public FlvInputB80 forwards its calls to a FlvInputB_layer, which gets its open state and
 * setup from FlvInputB_LayerData through the empty FlvInputB_LayerLow. Construction checks that
 * the file exists, opens the first video stream and its decoder, and then either counts all video
 * packets by reading the whole file or skips that count. Callers step through the video with
 * advance and currentItem, which both take packets from the shared format context and add to the
 * running frame number, and test endOfList to stop. free closes the decoder and disposes the
 * context.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using AvDn;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using System.IO;
using System.Runtime.InteropServices;

using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.FlvInputB80
{
    /// <summary>
    /// Each constructor stores the path and text box and builds h80 before creating the layer,
    /// because the layer's constructor reads sVideoFile and reports errors through appendText while
    /// it opens the file.
    /// </summary>
    public class FlvInputB80 : I_VideoInput80
    {
        internal RichTextBox richTextBox1;
        internal string sVideoFile;
        internal FlvInputB_layer myLayer;
        private Helper80.Helper80 h80;

        public FlvInputB80(string videoFile,RichTextBox richTextBox1a)
        {
            this.richTextBox1 = richTextBox1a;
            this.sVideoFile = videoFile;
            h80 = new Helper80.Helper80(this.richTextBox1);
            myLayer = new FlvInputB_layer(this);
        }

        /// <summary>
        /// Without a caller's text box, a new RichTextBox is created that this class adds to no
        /// form, so diagnostics go to a control that is not displayed here.
        /// </summary>
        public FlvInputB80(string videoFile)
        {
            this.richTextBox1 = new RichTextBox();
            this.sVideoFile = videoFile;
            h80 = new Helper80.Helper80(this.richTextBox1);
            myLayer = new FlvInputB_layer(this);
        }

        /// <summary>
        /// Whatever isGUI holds, this overload picks the layer constructor that skips the
        /// packet-counting scan. Opening is quicker, but the stored frame count becomes 0 and
        /// endOfList then depends only on the eof flag.
        /// </summary>
        public FlvInputB80(string videoFile,RichTextBox richTextBox1a, bool isGUI)
        {
            this.richTextBox1 = richTextBox1a;
            this.sVideoFile = videoFile;
            h80 = new Helper80.Helper80(this.richTextBox1);
            myLayer = new FlvInputB_layer(this,isGUI);
        }

        public string getVideoFile()
        {
            return myLayer.getVideoFile();
        }

        public bool getStatus()
        {
            return myLayer.getStatus();
        }

        public bool setVideoToImagesDir(string s)
        {
            return myLayer.setVideoToImagesDir(s);
        }

        public string getVideoToImagesDir()
        {
            return myLayer.getVideoToImagesDir();
        }

        public bool getVideoToImagesDirStatus()
        {
            return myLayer.getVideoToImagesDirStatus();
        }

        /// <summary>
        /// Divides the video packet count by the fixed rate of 25, so 250 counted packets give 10.0
        /// seconds; -1 signals that opening or counting failed.
        /// </summary>
        public float getNumberOfSeconds()
        {
            if (!getStatus())
            {
                return -1.0f;
            }
            return ((float)myLayer.getN2()) / ((float)myLayer.STREAM_FRAME_RATE);
        }

        /// <summary>
        /// Returns the count cached at construction; after the isGUI constructor that cache is 0,
        /// so getN2 returns 0 without scanning.
        /// </summary>
        public int getNumberOfFrames()
        {
            if (!getStatus())
            {
                return -1;
            }
            return myLayer.getN2();
        }

        /// <summary>
        /// Values under 25 ms are raised to 25 and reported as false.
        /// </summary>
        public bool setTimeInterval_millisecond(int iSecond)
        {
            return myLayer.setTimeInterval_millisecond(iSecond);
        }

        public int getTimeInterval_millisecond()
        {
            return myLayer.getTimeInterval_millisecond();
        }

        /// <summary>
        /// Reopens the file and decoder and zeroes the frame counter. This is needed to read frames
        /// from the start again once the counting scan or a pass through the video has consumed the
        /// packets.
        /// </summary>
        public bool reset()
        {
            return myLayer.reset();
        }

        public bool advance()
        {
            return myLayer.advance();
        }

        public bool endOfList()
        {
            return myLayer.endOfList();
        }

        public System.Drawing.Bitmap currentItem()
        {
            return myLayer.currentItem();
        }

        /// <summary>
        /// This is the number of video packets read since the last initVideo, not an index taken
        /// from timestamps.
        /// </summary>
        public int currentFrameNumber()
        {
            return myLayer.iVideoStreamFrameID;
        }

        /// <summary>
        /// Passes the format context's Duration through unchanged; -1 means the input failed to
        /// open.
        /// </summary>
        public long getDuration()
        {
            if (!getStatus())
            {
                return -1;
            }
            return myLayer.formatCtx.Duration;
        }

        /// <summary>
        /// Closes the decoder, disposes the format context and detaches the text box from this
        /// object.
        /// </summary>
        public void free()
        {
            myLayer.free();
        }

        internal void appendText(string s)
        {
            h80.appendText(s);
        }
    }

    /// <summary>
    /// Holds the decoding state that the layer classes share: the format and codec contexts, the
    /// decode and RGB frames, the native RGB buffer, the current packet and the position counters.
    /// Its constructors run the open sequence and record success in status.
    /// </summary>
    class FlvInputB_LayerData
    {
        internal FlvInputB80 a;
        /// <summary>
        /// When true, advance writes per-packet and codec details to the text box; it starts false.
        /// </summary>
        internal bool canPrint;

        internal bool status;
        /// <summary>
        /// Records whether the output image directory existed after the last setVideoToImagesDir
        /// call.
        /// </summary>
        internal bool dirStatus;

        internal AvDnFormatContext formatCtx;
        internal int iVideoStreamFrameID = 0;
        /// <summary>
        /// Index of the first stream whose codec type is video, set by initVideo, which holds -1
        /// while searching.
        /// </summary>
        internal int videoStream;
        internal AvDnCodecContext codecCtx;
        internal AvDnFrame frame;
        internal AvDnFrame frameRGB;
        internal int numBytes;
        /// <summary>
        /// Unmanaged memory of numBytes that backs frameRGB's pixels; it is replaced each time
        /// getN2 or getN2_noScan runs its allocation.
        /// </summary>
        internal IntPtr buffer;
        /// <summary>
        /// Written by DecodeVideo as an out value.
        /// </summary>
        internal int frameFinished;
        internal int width;
        internal int height;
        internal int pixFmt;
        internal int iOldFrame = 0;
        /// <summary>
        /// Set by currentItem when no further video packet can be read; cleared again by initVideo.
        /// </summary>
        internal bool eof = false;
        internal AvDnPacket packet;

        internal string sVideoName = "";
        internal string sVideoToImagesDir = "";

        internal int TimeInterval_millisecond = 1000;
        /// <summary>
        /// Fixed rate used for the duration and for turning the interval into frames; it is not
        /// read from the file.
        /// </summary>
        internal int STREAM_FRAME_RATE = 25;
        internal int getAdvanceInNumberOfFrame()
        {
            // 1000 ms × 25 / 1000 gives 25 frames, while 100 ms gives 2 by integer division and is
            // raised to the minimum of 5.
            int n = TimeInterval_millisecond * this.STREAM_FRAME_RATE / 1000;
            if (n < 5)
            {
                n = 5;
            }
            return n;
        }

        /// <summary>
        /// -1 means not yet counted; getN2 caches its result here, so later calls return at once.
        /// </summary>
        internal int NumberOfFrames = -1;
        /// <summary>
        /// Set false by the isGUI constructor, which makes endOfList ignore NumberOfFrames.
        /// </summary>
        internal bool frameCountScanned = true;

        internal FlvInputB_LayerData(FlvInputB80 a1)
        {

            this.a = a1;
            status = this.setVideoFile(a.sVideoFile);
            if (!status)
            {
                return;
            }

            status = this.initVideo();
            if (!status)
            {
                return;
            }

            // Full scan: reads every packet to count the video ones, which leaves the format
            // context at end of file until reset reopens it.
            this.getN2();
            // A negative count means the scan failed, so the input is marked unusable.
            if (this.NumberOfFrames < 0)
            {
                this.status = false;
            }
            this.iOldFrame = 0;
            this.eof = false;
            this.iVideoStreamFrameID = 0;
        }

        internal FlvInputB_LayerData(FlvInputB80 a1,bool isGUI)
        {

            this.a = a1;
            status = this.setVideoFile(a.sVideoFile);
            if (!status)
            {
                return;
            }

            status = this.initVideo();
            if (!status)
            {
                return;
            }

            // The count is skipped, but getN2_noScan still allocates frame, frameRGB and the RGB
            // buffer that decoding and conversion need.
            this.frameCountScanned = false;
            this.getN2_noScan();
        }

        //slow
        internal int getN2()
        {
            // Besides counting, this allocates the decode frame, the RGB frame and its native
            // buffer for the decoder's width and height, so it has to run before any decode or
            // conversion.
            try
            {
                int iFrameStreams, iVideoStream;

                // The count is kept, so the scan runs at most once per object and reset does not
                // recount.
                if (this.NumberOfFrames >= 0)
                {
                    return this.NumberOfFrames;
                }

                frame = null;
                frame = new AvDnFrame();

                frameRGB = null;
                frameRGB = new AvDnFrame();
                width = codecCtx.Width;
                height = codecCtx.Height;
                pixFmt = codecCtx.PixFmt;

                numBytes = AvDnUtils.PictureGetSize(Av.PIX_FMT_RGB24, width, height);

                // The old buffer is freed before a new one is allocated; on first use buffer is
                // IntPtr.Zero, for which FreeHGlobal does nothing.
                Marshal.FreeHGlobal(buffer);
                buffer = Marshal.AllocHGlobal(numBytes);
                if (buffer == IntPtr.Zero)
                {
                    return -1;
                }
                // Points frameRGB's picture planes into the buffer so that Convert writes its RGB
                // pixels there.
                frameRGB.FillPicStruct(buffer, Av.PIX_FMT_RGB24,
                                       width, height);

                if (packet != null)
                {
                    packet.Free();
                }

                packet = null;
                packet = new AvDnPacket();
                iFrameStreams = 0;
                // Counts only packets of the chosen video stream without decoding them, so the
                // result is a packet count, not a count of verified frames.
                while (formatCtx.ReadFrame(packet) >= 0)
                {
                    iVideoStream = packet.StreamIndex;
                    if (iVideoStream == videoStream)
                    {
                        iFrameStreams++;
                    }

                    // Each packet is disposed and replaced so the next ReadFrame fills a fresh
                    // packet.
                    packet.Dispose();
                    packet = null;
                    packet = new AvDnPacket();
                    System.GC.Collect();
                }

                this.NumberOfFrames = iFrameStreams;
                return iFrameStreams;
            }
            catch (System.AccessViolationException exc)
            {
                // Access violations from native code go to the text box and other exceptions to a
                // message box; both make the count -1.
                a.appendText(exc.Message);
                return -1;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Makes the same allocations as getN2, but the loop is bounded by lim, which is 0. No
        /// packet is read, NumberOfFrames becomes 0 and the stream position stays at the start.
        /// </summary>
        internal int getN2_noScan()
        {
            try
            {
                int iFrameStreams, iVideoStream;

                // Tests > 0 rather than >= 0, so a stored count of 0 does not return early and the
                // allocation runs again.
                if (this.NumberOfFrames > 0)
                {
                    return this.NumberOfFrames;
                }

                frame = null;
                frame = new AvDnFrame();

                frameRGB = null;
                frameRGB = new AvDnFrame();
                width = codecCtx.Width;
                height = codecCtx.Height;
                pixFmt = codecCtx.PixFmt;

                numBytes = AvDnUtils.PictureGetSize(Av.PIX_FMT_RGB24, width, height);

                Marshal.FreeHGlobal(buffer);
                buffer = Marshal.AllocHGlobal(numBytes);
                if (buffer == IntPtr.Zero)
                {
                    return -1;
                }
                frameRGB.FillPicStruct(buffer, Av.PIX_FMT_RGB24,
                                       width, height);

                if (packet != null)
                {
                    packet.Free();
                }

                packet = null;
                packet = new AvDnPacket();
                iFrameStreams = 0;

                int lim = 0;
                while (iFrameStreams < lim && formatCtx.ReadFrame(packet) >= 0)
                {
                    iVideoStream = packet.StreamIndex;
                    if (iVideoStream == videoStream)
                    {
                        iFrameStreams++;
                    }

                    packet.Dispose();
                    packet = null;
                    packet = new AvDnPacket();
                    System.GC.Collect();
                }

                this.NumberOfFrames = iFrameStreams;
                return iFrameStreams;
            }
            catch (System.AccessViolationException exc)
            {
                a.appendText(exc.Message);
                return -1;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Opens a new format context on sVideoName, picks the first video stream and opens its
        /// decoder. It also zeroes the counters and clears eof, which is how reset rewinds.
        /// </summary>
        public bool initVideo()
        {
            try
            {
                iOldFrame = 0;
                eof = false;
                iVideoStreamFrameID = 0;

                AvDnUtils.RegisterAll();

                formatCtx = null;
                formatCtx = new AvDnFormatContext(this.sVideoName);

                // Each failure shows a message box and returns false; the caller stores the result
                // in status.
                if (formatCtx.FindStreamInfo() < 0)
                {
                    MessageBox.Show("Couldn't find stream info");
                    return false;
                }

                videoStream = -1;

                int iNBStreams = formatCtx.NbStreams;
                int iLoop1;

                for (iLoop1 = 0; iLoop1 < iNBStreams; iLoop1++)
                {
                    // The loop stops at the first video stream, so any later video streams are not
                    // used.
                    int typ = formatCtx.GetCodecTypeForStream(iLoop1);

                    if (typ == Av.AVMEDIA_TYPE_VIDEO)
                    {
                        videoStream = iLoop1;
                        break;
                    }
                }

                if (videoStream == -1)
                {
                    MessageBox.Show("couldn't find video stream");
                    return false;
                }

                codecCtx = null;
                codecCtx = formatCtx.GetCodecContextForStream(videoStream);

                if (codecCtx.OpenDecoder() < 0)
                {
                    MessageBox.Show("couldn't open decoder");
                    return false;
                }
                System.GC.Collect();
            }
            catch (System.AccessViolationException exc)
            {
                a.appendText(exc.Message);
                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// The path is stored even when the file is missing; getVideoFile then returns null because
        /// status is false.
        /// </summary>
        internal bool setVideoFile(string s)
        {
            sVideoName = s;
            if (System.IO.File.Exists(s))
            {
                status = true;
            }
            else
            {
                status = false;
                return false;
            }
            return status;
        }

        internal string getVideoFile()
        {
            if (getStatus())
            {
                return sVideoName;
            }
            else
            {
                return null;
            }
        }

        internal bool getStatus()
        {
            return status;
        }

        /// <summary>
        /// Creates the directory if it is absent and reports whether it exists afterwards;
        /// exceptions from CreateDirectory reach the caller.
        /// </summary>
        public bool setVideoToImagesDir(string s)
        {
            sVideoToImagesDir = s;

            if (!Directory.Exists(sVideoToImagesDir))
            {
                Directory.CreateDirectory(sVideoToImagesDir);
            }

            if (Directory.Exists(sVideoToImagesDir))
            {
                this.dirStatus = true;
            }
            else
            {
                this.dirStatus = false;
            }

            return this.dirStatus;
        }

        public string getVideoToImagesDir()
        {
            if (getVideoToImagesDirStatus())
            {
                return sVideoToImagesDir;
            }
            else
            {
                return null;
            }
        }

        public bool getVideoToImagesDirStatus()
        {
            return this.dirStatus;
        }

        public void setVideoToImagesDirStatus(bool b)
        {
            this.dirStatus = b;
        }

    }

    /// <summary>
    /// Adds nothing; it only passes both constructor forms through to FlvInputB_LayerData.
    /// </summary>
    class FlvInputB_LayerLow : FlvInputB_LayerData
    {
        internal FlvInputB_LayerLow(FlvInputB80 a1)
            : base(a1)
        {

        }
        internal FlvInputB_LayerLow(FlvInputB80 a1, bool isGUI)
            : base(a1,isGUI)
        {

        }
    }

    /// <summary>
    /// Adds frame reading and bitmap conversion to the shared state; b holds the most recently
    /// built bitmap.
    /// </summary>
    class FlvInputB_layer : FlvInputB_LayerLow
    {
        private System.Drawing.Bitmap b;
        private IntPtr bufferPtr;

        internal FlvInputB_layer(FlvInputB80 a1)
            : base(a1)
        {
        
        }

        internal FlvInputB_layer(FlvInputB80 a1, bool isGUI)
            : base(a1,isGUI)
        {

        }

        /// <summary>
        /// Setting 10 stores 25 and returns false, while 40 stores 40 and returns true.
        /// </summary>
        internal bool setTimeInterval_millisecond(int iSecond)
        {
            this.TimeInterval_millisecond = iSecond;
            if (this.TimeInterval_millisecond < 25)
            {
                this.TimeInterval_millisecond = 25;
                return false;
            }
            return true;
        }

        internal int getTimeInterval_millisecond()
        {
            return this.TimeInterval_millisecond;
        }

        internal bool reset()
        {
            try
            {
                // Repeats the constructor's open steps without recounting; frame, frameRGB and the
                // buffer from construction are reused.
                this.status = this.setVideoFile(a.sVideoFile);
                if (!this.status)
                {
                    return false;
                }

                this.status = this.initVideo();

                return status;
            }
            catch (Exception exc)
            {
                this.a.appendText(exc.ToString());
                return false;
            }

        }

        /// <summary>
        /// Reads packets until 24 video packets have been decoded into frame or ReadFrame fails,
        /// and adds the number read to the counter. It returns true even when end of file stops the
        /// loop early, and eof is not set here.
        /// </summary>
        internal bool advance()
        {
            try
            {
                if (packet != null)
                {
                    packet.Free();
                }

                packet = null;
                packet = new AvDnPacket();

                int iFrameStreams, j, k;

                iFrameStreams = 0;
                // The step is a fixed 24 video packets, independent of TimeInterval_millisecond.
                int lim = 24;

                while (iFrameStreams < lim && (j = formatCtx.ReadFrame(packet)) >= 0)
                {
                    k = packet.StreamIndex;

                    if (this.canPrint)
                    {
                        a.appendText("  ==================================\n" + 
                                     " formatCtx.ReadFrame(packet) = " + j +'\n' + 
                                     "packet.StreamIndex = " + packet.StreamIndex + "\n" +
                                     " videoStream = " + videoStream + "\n"
                            );
                    }

                    if (k == videoStream)
                    {
                        codecCtx.DecodeVideo(frame, packet, out frameFinished);
                        iFrameStreams++;
                        if (this.canPrint)
                        {
                            a.appendText(
                                "codecCtx.FrameNumber = " + codecCtx.FrameNumber + "\n" +
                                " codecCtx.FrameSize = " + codecCtx.FrameSize + "\n" +
                                " codecCtx.SampleRate = " + codecCtx.SampleRate +  "\n" +
                                " codecCtx.TimebaseDen = " + codecCtx.TimebaseDen + "\n" +
                                " codecCtx.TimebaseNum = " + codecCtx.TimebaseNum + "\n"
                                );
                        }
                    }
                    packet.Dispose();
                    packet = null;
                    packet = new AvDnPacket();
                    System.GC.Collect();
                }
                this.iVideoStreamFrameID += iFrameStreams;
                return true;
            }
            catch (System.AccessViolationException exc)
            {
                a.appendText(exc.Message);
                return false;
            }
            catch (Exception exc)
            {
                a.appendText(exc.ToString());
                return false;
            }
        }

        /// <summary>
        /// With a counted total of 250, this turns true once the counter reaches 249. After the
        /// isGUI constructor, only eof, which currentItem sets, ends the list.
        /// </summary>
        internal bool endOfList()
        {
            return ((frameCountScanned && iVideoStreamFrameID >= NumberOfFrames - 1) || eof == true);
        }

        /// <summary>
        /// Copies packed RGB24 rows from frame's first data plane into a new 24bpp bitmap. Source
        /// rows are read as exactly width×3 bytes, while destination rows advance by bd.Stride,
        /// which GDI+ pads to a multiple of 4; width 10 gives 30 source bytes per row and a 32-byte
        /// stride.
        /// </summary>
        public unsafe System.Drawing.Bitmap getFrame(AvDnFrame frame, int width, int height, int idx)
        {
            
            int x, y, newBound;
            byte* srcData;
            byte* dest;

            try
            {
                newBound = width * 3;
                srcData = (byte*)frame.GetData0();
                b = null;
                b = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                BitmapData bd = b.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                for (y = 0; y < height; ++y)
                {
                    dest = (byte*)bd.Scan0 + y * bd.Stride;
                    // Bytes are written in reverse order because Format24bppRgb stores each pixel
                    // as blue, green, red in memory, while RGB24 holds red, green, blue.
                    for (x = 0; x < newBound; x += 3)
                    {
                        *(dest++) = *(srcData + y * newBound + x + 2);
                        *(dest++) = *(srcData + y * newBound + x + 1);
                        *(dest++) = *(srcData + y * newBound + x);
                    }
                }

                b.UnlockBits(bd);
                    
                // Also replaces the shared packet with a new empty one.
                if (packet != null)
                {
                    packet.Dispose();
                    packet = null;
                    System.GC.Collect();
                }
                packet = new AvDnPacket();

                return b;
            }
            catch (System.AccessViolationException exc)
            {
                a.appendText(exc.Message);
            }
            catch (Exception exc)
            {
                a.appendText(exc.Message);
            }
            return null;
        }
        
        /// <summary>
        /// Converts the last decoded frame from the decoder's pixel format into frameRGB's buffer,
        /// then copies that buffer into a bitmap.
        /// </summary>
        private System.Drawing.Bitmap getCurrentImage()
        {
            try
            {
                frameRGB.Convert(Av.PIX_FMT_RGB24, frame, pixFmt, width, height);

                return getFrame(frameRGB, width, height, iVideoStreamFrameID);

            }
            catch (System.AccessViolationException exc)
            {
                a.appendText(exc.ToString());
                return null;
            }
            catch (Exception exc)
            {
                a.appendText(exc.ToString());
                return null;
            }
        
        }
        /// <summary>
        /// Reads packets until one video packet has been decoded, moving the counter forward by
        /// one, then converts frame to a bitmap. If ReadFrame fails before any video packet, eof is
        /// set but a bitmap is still built from whatever frame last held.
        /// </summary>
        internal System.Drawing.Bitmap currentItem()
        {
            try
            {
                if (packet != null)
                {
                    packet.Free();
                }

                packet = null;
                packet = new AvDnPacket();

                int iFrameStreams, k;

                iFrameStreams = 0;
                int lim = 1;

                while (iFrameStreams < lim && formatCtx.ReadFrame(packet) >= 0)
                {
                    k = packet.StreamIndex;
                    if (k == videoStream)
                    {
                        codecCtx.DecodeVideo(frame, packet, out frameFinished);
                        iFrameStreams++;
                    }
                    packet.Dispose();
                    packet = null;
                    packet = new AvDnPacket();
                    System.GC.Collect();
                }
                this.iVideoStreamFrameID += iFrameStreams;

                if (iFrameStreams == 0)
                {
                    eof = true;
                }

                return getCurrentImage();
            }
            catch (System.AccessViolationException exc)
            {
                a.appendText(exc.Message);
                return null;
            }
            catch (Exception exc)
            {
                a.appendText(exc.ToString());
                return null;
            }
        }

        /// <summary>
        /// Closes the decoder, disposes the format context, sets buffer and bufferPtr to
        /// IntPtr.Zero and drops the frame and bitmap references; the owner's text box reference is
        /// set to null too.
        /// </summary>
        internal void free()
        {
            try
            {
                if (packet != null)
                {
                    packet.Free();
                }
                packet = null;

                this.buffer = System.IntPtr.Zero;
                this.bufferPtr = IntPtr.Zero;

                this.b = null;

                if (frameRGB != null)
                {
                    frameRGB = null;
                }

                if (frame != null)
                {
                    frame = null;
                }

                if (codecCtx != null)
                {
                    codecCtx.Close();
                    codecCtx = null;
                }

                if (formatCtx != null)
                {
                    formatCtx.Dispose();
                }
                a.richTextBox1 = null;
                GC.Collect();
                return;
            }
            catch (System.AccessViolationException exc)
            {
                a.appendText(exc.Message);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

    }

}
