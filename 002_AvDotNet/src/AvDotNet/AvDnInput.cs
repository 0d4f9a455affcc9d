/*
 * Thin managed wrappers over native libav structures. The format context opens a file and gives,
 * per stream index, the codec type and a codec context, plus the container's duration. The codec
 * context decodes one packet into a frame and reports its frame counters and time base. A caller
 * opens a file, picks a stream by index, then feeds its packets through DecodeVideo.
 */
namespace AvDn
{
    // The members 013 (FlvInputB80) and 033 (FlvInputA80) call that AvDotnetFile.cs lacks.
    public partial class AvDnFormatContext
    {
        // opens an input file; a file that cannot be opened leaves no streams (FindStreamInfo < 0)
        public unsafe AvDnFormatContext(string fileName)
        {
            AVFormatContext* p;
            Module1.av_open_input_file(&p, fileName);
            pFormatCtx = p;
            // Records that this object opened the native context itself.
            need_to_free = true;
        }

        public unsafe int GetCodecTypeForStream(int i)
        {
            // i is used as an index into the streams array with no bounds check.
            return (int)((AVCodecContext*)pFormatCtx->streams[i]->codec)->codec_type;
        }

        public unsafe AvDnCodecContext GetCodecContextForStream(int i)
        {
            return new AvDnCodecContext((AVCodecContext*)pFormatCtx->streams[i]->codec);
        }

        public unsafe long Duration
        {
            get
            {
                // libav keeps this in AV_TIME_BASE units (microseconds).
                return pFormatCtx->duration;
            }
        }
    }

    public partial class AvDnCodecContext
    {
        public unsafe int DecodeVideo(AvDnFrame frame, AvDnPacket packet, out int frameFinished)
        {
            int got;
            // A packet can be consumed without completing a picture, so callers must check
            // frameFinished, not ret, before using the frame.
            int ret = Module1.avcodec_decode_video(pCodecCtx, frame.GetNativePtr(), &got, packet.GetData(), packet.Size);
            frameFinished = got;
            return ret;
        }

        public unsafe int FrameNumber
        {
            get
            {
                return pCodecCtx->frame_number;
            }
        }

        public unsafe int FrameSize
        {
            get
            {
                return pCodecCtx->frame_size;
            }
        }

        /// <summary>
        /// Read with TimebaseDen as num/den seconds per tick, e.g. 1/25 for a 25 fps stream.
        /// </summary>
        public unsafe int TimebaseNum
        {
            get
            {
                return pCodecCtx->time_base.num;
            }
        }

        public unsafe int TimebaseDen
        {
            get
            {
                return pCodecCtx->time_base.den;
            }
        }
    }

    public partial class AvDnFrame
    {
        public void Convert(int dst_fmt, AvDnFrame src, int src_fmt, int w, int h)
        {
            Convert(null, dst_fmt, src, src_fmt, w, h);
        }
    }
}
