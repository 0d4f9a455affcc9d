/*
 * Wraps raw FFmpeg structures in managed classes that keep a native pointer and forward calls to
 * the native library through Module1. A format context creates streams, and each stream hands out
 * a codec context. Codec contexts are opened, then encode frames into caller buffers. Packets
 * carry encoded data to WriteFrame or from ReadFrame. Frames, packets and self-allocated format
 * contexts release native memory on Dispose, while wrappers built from an existing pointer only
 * borrow it. Frame conversion keeps its scaling context in one static field shared across all
 * AvDnFrame instances.
 */
using System;
using System.Runtime.InteropServices;

namespace AvDn
{    
    /*
     * AV represents AVMEDIA_TYPE data defined in the FFMPEG 
     */
    public class Av
    {
        /// <summary>
        /// Media-type and pixel-format codes are kept as plain ints so callers can pass them to
        /// int-typed members such as AvDnCodecContext.PixFmt, AVMediaType and the fmt arguments of
        /// AvDnFrame, some of which cast them back to the native enum types.
        /// </summary>
        public static int AVMEDIA_TYPE_VIDEO = 0;
        public static int AVMEDIA_TYPE_AUDIO = 1;
        public static int AVMEDIA_TYPE_DATA = 2;
        public static int AVMEDIA_TYPE_SUBTITLE = 3;

        public static int PIX_FMT_NONE = -1;
        public static int PIX_FMT_YUV420P = 0;
        public static int PIX_FMT_YUYV422 = 1;
        public static int PIX_FMT_RGB24 = 2;
        public static int PIX_FMT_BGR24 = 3;
        public static int PIX_FMT_YUV422P = 4;
        public static int PIX_FMT_YUV444P = 5;
        public static int PIX_FMT_BGRA = 6;

    }

    public class AvDnOutputFormat : IDisposable
    {
        /// <summary>
        /// Borrowed pointer to a native output format that this class never frees; it stays null
        /// when the parameterless constructor is used.
        /// </summary>
        private unsafe AVOutputFormat* pOutputFmt;
        public unsafe AvDnOutputFormat(AVOutputFormat* ptr)
        {
            pOutputFmt = ptr;
        }
        public unsafe AvDnOutputFormat(System.IntPtr ptr)
        {
            pOutputFmt = (AVOutputFormat*)(void*)ptr;
        }
        public AvDnOutputFormat()
        {
        }

        private void Destroy()
        {
        }
        /// <summary>
        /// Returns the output format's default video codec id as an int, which callers can store
        /// into AvDnCodecContext.CodecId before calling OpenEncoder.
        /// </summary>
        public unsafe int GetVideoCodec()
        {
            return pOutputFmt -> video_codec;
        }
        public unsafe AVOutputFormat* GetNativePtr()
        {
            return pOutputFmt;
        }

        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }

        }


        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
    public class AvDnUtils
    {
        /// <summary>
        /// Registers the built-in FFmpeg muxers, demuxers and codecs; with this library generation
        /// it has to run before format or codec lookups such as OpenEncoder can find anything.
        /// </summary>
        public static void RegisterAll()
        {
            Module1.av_register_all();
        }
        public static int PictureGetSize(int fmt, int w, int h)
        {
            unsafe
            {
                int ret = 0;
                return ret;
            }
        }

        public static int UrlFOpen(AvDnByteIOContext bioc, string filename, int flag)
        {
            unsafe
            {
                int ret = 0;
                return ret;
            }
        }
        public static void UrlFClose(AvDnByteIOContext bioc)
        {
            unsafe
            {
                // In the usual write sequence this comes last, after WriteTrailer has flushed the
                // output.
                Module1.url_fclose(bioc.GetNativePtr());
            }
        }

        public static void AvFree(System.IntPtr ptr)
        {
            unsafe
            {
                // The IntPtr is reinterpreted as a raw pointer, so it must point at memory that
                // came from the FFmpeg allocator.
                Module1.av_free((void*)ptr);
            }
        }
    }

    public class AvDnByteIOContext
    {
        /// <summary>
        /// Borrowed pointer; when built from AvDnFormatContext.GetPb it holds the address of the
        /// context's pb field rather than an I/O context itself.
        /// </summary>
        private unsafe ByteIOContext* pByteIOCtx;
        public unsafe AvDnByteIOContext(System.IntPtr ptr)
        {
            pByteIOCtx = (ByteIOContext*)(void*)ptr;
        }

        public unsafe ByteIOContext* GetNativePtr()
        {
            return pByteIOCtx;
        }
        public unsafe System.IntPtr GetPtr()
        {
            System.IntPtr ptr = new System.IntPtr(pByteIOCtx);
            return ptr;
        }

    }
    public class AvDnCodec
    {
        private unsafe AVCodec* pCodec;

        public unsafe AvDnCodec(System.IntPtr ptr)
        {
            pCodec = (AVCodec*)(void*)ptr;
        }
        public unsafe AVCodec* GetNativePtr()
        {
            return pCodec;
        }

    }

    public partial class AvDnFrame : IDisposable
    {
        /// <summary>
        /// Native frame owned by this wrapper and freed in Destroy; buffer1 holds the pixel storage
        /// attached by FillPicStruct.
        /// </summary>
        private unsafe AVFrame* pFrame;
        public unsafe byte* buffer1;

        public unsafe AvDnFrame()
        {
            // The frame starts with no plane pointers; FillPicStruct or a decoder must supply them
            // before the frame is read or converted into.
            pFrame = Module1.avcodec_alloc_frame();
        }

        private void Destroy()
        {
            unsafe
            {
                // If allocation returned null there is nothing to free.
                if (pFrame != null)
                {
                    Module1.av_free((void*)pFrame);
                }
            }
        }

        public unsafe AVFrame* GetNativePtr()
        {
            return pFrame;
        }
        public unsafe System.IntPtr GetPtr()
        {
            System.IntPtr ptr = new System.IntPtr(pFrame);
            return ptr;
        }
        /// <summary>
        /// Line sizes are bytes per row of each plane and can exceed the visible width because of
        /// padding. For planar YUV420P, plane 0 is full-width luma and planes 1 and 2 are
        /// half-width chroma, while packed formats such as RGB24 use only plane 0.
        /// </summary>
        public unsafe int GetLinesize0()
        {
            return pFrame->linesize[0];
        }
        public unsafe int GetLinesize1()
        {
            return pFrame->linesize[1];
        }
        public unsafe int GetLinesize2()
        {
            return pFrame->linesize[2];
        }
        public unsafe int GetLinesize3()
        {
            return pFrame->linesize[3];
        }
        /// <summary>
        /// Plane pointers data0 to data3 line up with linesize[0] to [3], so row y of plane 0
        /// starts at GetData0() plus y times GetLinesize0().
        /// </summary>
        public unsafe void* GetData0()
        {
            return pFrame->data0;
        }

        public unsafe void* GetData1()
        {
            return pFrame->data1;
        }

        public unsafe void* GetData2()
        {
            return pFrame->data2;
        }

        public unsafe void* GetData3()
        {
            return pFrame->data3;
        }

        /// <summary>
        /// Computes the byte size of a whole picture and stores the pointer Module1.dx returns for
        /// that size in buffer1. avpicture_fill then points the frame's planes and line sizes into
        /// it. For YUV420P at 320x240 that is 76800 luma bytes plus two 19200-byte chroma planes,
        /// 115200 in all.
        /// </summary>
        public unsafe void FillPicStruct(System.IntPtr ptr, int fmt, int w, int h)
        {
            int numBytes = Module1.avpicture_get_size((PixelFormat)fmt, w, h);
            buffer1 = null;
            buffer1 = (byte*)Module1.dx((uint) numBytes);
            Module1.avpicture_fill((AVPicture*)pFrame, buffer1,
                (PixelFormat)fmt, w, h);
        }


        /// <summary>
        /// This frame receives the result, so its planes must already be set up in dst_fmt at the
        /// same w and h, for example by FillPicStruct. Source and destination share one size, so
        /// only the pixel format changes, such as decoded YUV420P to RGB24.
        /// </summary>
        public unsafe void Convert(AvDnCodecContext codecCtx, int dst_fmt,
            AvDnFrame src, int src_fmt, int w, int h)
        {
            AVFrame* pSrc = src.GetNativePtr();
            img_convert((AVPicture*)pFrame, (PixelFormat)dst_fmt,
                (AVPicture*)pSrc, (PixelFormat)src_fmt, w, h);
        }

        public unsafe int img_convert(AVPicture *desPicture, PixelFormat dstfmt,
            AVPicture *source_Picture, PixelFormat sourcefmt, int width, int height) 
        {
            // sws_getCachedContext returns the passed context unchanged when its sizes and formats
            // match, and otherwise frees it and creates a new one.
            sws_context = Module1.sws_getCachedContext(sws_context, width, height,
                                    sourcefmt, width, height, dstfmt,
                                    0, null, null, null); // get a cached rescaling context

            // Converts rows 0 through height of the source as a single slice; the return value is
            // the height of the output written.
            int ret = Module1.sws_scale(sws_context, (byte**)source_Picture->data, 
                (int*)(source_Picture -> linesize),
                0, height, (byte**)desPicture->data, (int*)(desPicture->linesize));
            // The context is freed and the static field reset to null after every call, so each
            // conversion builds a fresh context.
            Module1.sws_freeContext(sws_context);
            sws_context = null;
            return ret; 
        }

        /// <summary>
        /// Because it is static, this field is shared by every AvDnFrame; it holds a context only
        /// while img_convert runs.
        /// </summary>
        public unsafe static SwsContext* sws_context = null;  
        public unsafe void error(sbyte* s)
        {
        }

        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
        }

        public void Dispose()
        {

            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
    public partial class AvDnPacket : IDisposable
    {
        /// <summary>
        /// Packet struct created in the constructor and released in Destroy together with its
        /// payload.
        /// </summary>
        private unsafe AVPacket* pPacket;

        public unsafe AvDnPacket()
        {
           // The struct memory comes from Module1.@new, so Destroy releases it with the matching
           // Module1.delete rather than av_free.
           AVPacket* newPkt = (AVPacket*) Module1.@new(64);
            pPacket = newPkt;
            // Sets the packet's optional fields to defaults; data and size are left for ReadFrame,
            // SetData or Size to fill.
            Module1.av_init_packet(pPacket);
        }
        private void Destroy()
        {
            unsafe
            {
                // The payload is freed before the struct holding its pointer; the reverse order
                // would read the packet after its memory is gone.
                av_free_packet(pPacket);

                Module1.delete((void*)pPacket);
            }
        }
        public unsafe AVPacket* GetNativePtr()
        {
            return pPacket;
        }
        public unsafe int StreamIndex
        {
            get
            {
                return pPacket->stream_index;
            }
            set
            {
                pPacket->stream_index = value;
            }
        }
        public unsafe byte* GetData()
        {
            return pPacket->data;
        }
        /// <summary>
        /// Points the packet at caller memory without copying, so that memory has to stay alive
        /// until WriteFrame has consumed it.
        /// </summary>
        public unsafe void SetData(System.IntPtr d)
        {
            pPacket->data = (byte*)(void*)d;
        }

        public unsafe int Size
        {
            get
            {
                return pPacket->size;
            }
            set
            {
                pPacket->size = value;
            }
        }
        /// <summary>
        /// Releases only the payload, so the same wrapper can go back into ReadFrame; in a read
        /// loop this follows each processed packet.
        /// </summary>
        public unsafe void Free()
        {
            av_free_packet(pPacket);
        }

        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }

        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
    public partial class AvDnCodecContext
    {
        /// <summary>
        /// Borrowed codec context, typically the one inside a stream from
        /// AvDnStream.GetCodecContext. This class has no Dispose; Close releases only the codec
        /// opened on it.
        /// </summary>
        private unsafe AVCodecContext* pCodecCtx;
        public unsafe AvDnCodecContext(AVCodecContext* p)
        {
            pCodecCtx = p;
        }

        public unsafe System.IntPtr GetPtr()
        {
            System.IntPtr ptr = new System.IntPtr(pCodecCtx);
            return ptr;
        }
        public unsafe int BitRate
        {
            set
            {
                pCodecCtx->bit_rate = value;
            }
        }
        public unsafe int Width
        {
            get
            {
                return pCodecCtx->width;
            }
            set
            {
                pCodecCtx->width = value;
            }
        }
        public unsafe int Height
        {
            get
            {
                return pCodecCtx->height;
            }
            set
            {
                pCodecCtx->height = value;
            }
        }
        /// <summary>
        /// The time base is seconds per tick, num/den; SetTimeBase(1, 25) for 25 fps video makes
        /// each frame one tick of 1/25 second.
        /// </summary>
        public unsafe void SetTimeBase(int n, int d)
        {
            pCodecCtx->time_base.num = n;
            pCodecCtx->time_base.den = d;
        }

        /// <summary>
        /// Size of a group of pictures; 12 means a keyframe at least every 12 frames.
        /// </summary>
        public unsafe int GopSize
        {
            get
            {
                return pCodecCtx->gop_size;
            }
            set
            {
                pCodecCtx->gop_size = value;
            }
        }
        public unsafe int PixFmt
        {
            get
            {
                return pCodecCtx->pix_fmt;
            }
            set
            {
                pCodecCtx->pix_fmt = value;
            }
        }
        public unsafe int MbDecision
        {
            get
            {
                return pCodecCtx->mb_decision;
            }
            set
            {
                pCodecCtx->mb_decision = value;
            }
        }

        public unsafe int CodecId
        {
            get
            {
                return pCodecCtx->codec_id;
            }
            set
            {
                pCodecCtx->codec_id = value;
            }
        }

        public unsafe int SampleRate
        {
            get
            {
                return pCodecCtx->sample_rate;
            }
            set
            {
                pCodecCtx->sample_rate = value;
            }
        }
        public unsafe int Channels
        {
            get
            {
                return pCodecCtx->channels;
            }
            set
            {
                pCodecCtx->channels = value;
            }
        }

        public unsafe int AVMediaType
        {
            set
            {
                pCodecCtx->codec_type = (global::AVMediaType) value;
            }
        }

        /// <summary>
        /// The encoder is found by the CodecId already stored, so CodecId, and for video Width,
        /// Height, PixFmt and the time base, must be set first. avcodec_open returns a negative
        /// value on failure.
        /// </summary>
        public unsafe int OpenEncoder()
        {
            AVCodec* codec = Module1.avcodec_find_encoder((CodecID)pCodecCtx->codec_id);
            return Module1.avcodec_open(pCodecCtx, codec);

        }
        /// <summary>
        /// The decoder is chosen from codec_id as filled in by FindStreamInfo, so that call has to
        /// come first for input streams.
        /// </summary>
        public unsafe int OpenDecoder()
        {
            AVCodec* codec = Module1.avcodec_find_decoder((CodecID)pCodecCtx->codec_id);
            return Module1.avcodec_open(pCodecCtx, codec);

        }
        /// <summary>
        /// Encodes into a caller buffer of size bytes and returns the number of bytes written, 0
        /// when the encoder held the frame back, or a negative error. Those bytes reach the file
        /// through a packet's SetData and Size followed by WriteFrame.
        /// </summary>
        public unsafe int EncodeVideo(System.IntPtr buf_ptr, int size, AvDnFrame f)
        {
            AVFrame* frame = f.GetNativePtr();
            return Module1.avcodec_encode_video(pCodecCtx,
                (byte*)(void*)buf_ptr, size, frame);
        }

        /// <summary>
        /// samples is read as 16-bit audio; the return value is the number of encoded bytes written
        /// into the buffer.
        /// </summary>
        public unsafe int EncodeAudio(System.IntPtr buf_ptr, int size, System.IntPtr samples)
        {
            return Module1.avcodec_encode_audio(pCodecCtx, (byte*)(void*)buf_ptr, size,
                (short*)(void*)samples);
        }

        public int DecodeAudio(System.IntPtr out_ptr, System.IntPtr in_ptr, int in_size)
        {
            return 0;
        }

        /// <summary>
        /// Releases the codec state opened by OpenEncoder or OpenDecoder, while the context memory
        /// stays with its stream.
        /// </summary>
        public unsafe void Close()
        {
            Module1.avcodec_close(pCodecCtx);
        }
    }

    public class AvDnStream
    {
        public unsafe AVStream* pStream;
        public unsafe AvDnStream(AVStream* p)
        {
            pStream = p;
        }
        public unsafe AvDnStream(System.IntPtr ptr)
        {
            pStream = (AVStream*)(void*) ptr;
        }
        public unsafe AVStream* GetNativePtr()
        {
            return pStream;
        }

        public unsafe AvDnCodecContext GetCodecContext()
        {
            // Each call creates a new wrapper around the same native codec context, so settings
            // made through one are seen through all.
            return new AvDnCodecContext((AVCodecContext*) (void*) pStream -> codec);

        }

        public unsafe int Index
        {
            get
            {
                return pStream->index;
            }
        }

        /// <summary>
        /// The stream's running presentation timestamp in time_base units, used by the muxer when
        /// timing output frames.
        /// </summary>
        public unsafe long PtsVal
        {
            get
            {
                return pStream->pts.val;
            }
            set
            {
                pStream->pts.val = value;
            }
        }

        /// <summary>
        /// Setters narrow the long to int because the native fields are int; values outside the int
        /// range lose their upper bits.
        /// </summary>
        public unsafe long TimeBaseNum
        {
            get
            {
                return pStream->time_base.num;
            }
            set
            {
                pStream->time_base.num = (int)value;
            }
        }

        public unsafe long TimeBaseDen
        {
            get
            {
                return pStream->time_base.den;
            }
            set
            {
                pStream->time_base.den = (int)value;
            }
        }
    }
    
    public partial class AvDnFormatContext : IDisposable
    {
        private unsafe AVFormatContext* pFormatCtx;
        /// <summary>
        /// True only when this wrapper allocated the context itself; contexts passed in by pointer
        /// are borrowed and not freed in Destroy.
        /// </summary>
        private bool need_to_free;
        public unsafe AvDnFormatContext(System.IntPtr ptr)
        {
            pFormatCtx = (AVFormatContext*)(void*) ptr;
            need_to_free = false;
        }

        public unsafe AvDnFormatContext()
        {
                pFormatCtx = Module1.av_alloc_format_context();
                need_to_free = true;
        }
        public unsafe System.IntPtr GetPtr()
        {
            System.IntPtr ptr = new System.IntPtr(pFormatCtx);
            return ptr;
        }
        private void Destroy()
        {
            unsafe
            {
                 if(need_to_free)
                 {
                     Module1.av_free((void*) pFormatCtx);
                 }
            }
        }

        /// <summary>
        /// Set this before SetParameters and WriteHeader, since the chosen muxer decides how the
        /// header, frames and trailer are written.
        /// </summary>
        public unsafe void SetOutputFormat(AvDnOutputFormat fmt)
        {
            AVOutputFormat* p = fmt.GetNativePtr();
            pFormatCtx->oformat = p;
        }
         
        public unsafe int SetParameters(System.IntPtr ptr)
        {
            AVFormatParameters *frmPtr;
            frmPtr = (AVFormatParameters*) (void*) ptr;

            return Module1.av_set_parameters(pFormatCtx, frmPtr);
        }

        /// <summary>
        /// Wraps the address of the pb field, not its current value, so the wrapper points at the
        /// slot that opening the output file fills in. It is passed to UrlFOpen before WriteHeader.
        /// </summary>
        public unsafe AvDnByteIOContext GetPb()
        {
            System.IntPtr p = new System.IntPtr(&(pFormatCtx->pb));
            return new AvDnByteIOContext(p);
        }
        /// <summary>
        /// Writing the header needs every stream created and its codec opened; WriteTrailer comes
        /// after the last WriteFrame.
        /// </summary>
        public unsafe void WriteHeader()
        {
             Module1.av_write_header(pFormatCtx);
        }
        public unsafe void WriteTrailer()
        {
            Module1.av_write_trailer(pFormatCtx);
        }
        /// <summary>
        /// strNb becomes the new stream's id; the format context owns the stream and the returned
        /// wrapper only borrows it.
        /// </summary>
        public unsafe AvDnStream CreateNewStream(int strNb)
        {
            AVStream* pStream = Module1.av_new_stream(pFormatCtx, strNb);
            return new AvDnStream(pStream);
        }
        /// <summary>
        /// Fills p with the next packet from any stream, and StreamIndex says which one. 0 means
        /// success; a negative value means end of file or error.
        /// </summary>
        public unsafe int ReadFrame(AvDnPacket p)
        {
            return Module1.av_read_frame(pFormatCtx, p.GetNativePtr());
        }

        public unsafe int WriteFrame(AvDnPacket p)
        {
            return Module1.av_write_frame(pFormatCtx, p.GetNativePtr());
        }
        public unsafe int NbStreams
        {
            get
            {
                return pFormatCtx->nb_streams;
            }

        }

        /// <summary>
        /// Intended for contexts opened for reading; it closes the input and releases the context
        /// through the library.
        /// </summary>
        public unsafe void CloseInputFile()
        {
            Module1.av_close_input_file(pFormatCtx);
        }

        /// <summary>
        /// Reads ahead into the input to fill in each stream's codec parameters, and must precede
        /// OpenDecoder. A negative return means no stream information was found.
        /// </summary>
        public unsafe int FindStreamInfo()
        {
            return Module1.av_find_stream_info(pFormatCtx);
        }

        protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    bool disposing)
        {            
            if (disposing)
            {
                Destroy();
            }
        }

        public void Dispose()
        {

            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
