// Stand-in for the native FFmpeg (2008 libavformat/libavcodec/libswscale behind a C++/CLI wrapper)
// that 002 AvDn calls: its structs and enums, with only the fields 002 and Module1 touch. They live in
// unmanaged memory (Module1 allocates them) because 002 reaches them through raw pointers.
// AVFrame begins like AVPicture (002 casts one to the other); data[] is pointer-sized on a 64-bit process.

public enum AVMediaType
{
    AVMEDIA_TYPE_UNKNOWN = -1, AVMEDIA_TYPE_VIDEO, AVMEDIA_TYPE_AUDIO, AVMEDIA_TYPE_DATA, AVMEDIA_TYPE_SUBTITLE,
    AVMEDIA_TYPE_ATTACHMENT
}

namespace AvDn
{
    public enum PixelFormat { PIX_FMT_NONE = -1, PIX_FMT_YUV420P = 0, PIX_FMT_RGB24 = 2 }

    public enum CodecID { CODEC_ID_NONE = 0, CODEC_ID_RAWVIDEO = 14 }

    public struct ByteIOContext { }

    public struct AVCodec { public CodecID id; }

    public struct SwsFilter { }

    public struct AVFormatParameters { }

    public struct SwsContext { public int srcW, srcH, dstW, dstH; public PixelFormat srcFormat, dstFormat; }

    public struct AVRational { public int num, den; }

    public struct AVFrac { public long val; }

    public struct AVOutputFormat { public int video_codec; }

    public unsafe struct AVPicture
    {
        public fixed long data[4];
        public fixed int linesize[4];
    }

    public unsafe struct AVFrame
    {
        public void* data0, data1, data2, data3;
        public fixed int linesize[4];
    }

    public unsafe struct AVPacket
    {
        public byte* data;
        public int size;
        public int stream_index;
    }

    public unsafe struct AVCodecContext
    {
        public int bit_rate, width, height;
        public AVRational time_base;
        public int gop_size, pix_fmt, mb_decision, codec_id, sample_rate, channels;
        public AVMediaType codec_type;
        public int frame_number, frame_size;
        public byte* priv_data; // the decoder's picture, which decoded frames point into
    }

    public unsafe struct AVStream
    {
        public int index;
        public void* codec;
        public AVFrac pts;
        public AVRational time_base;
    }

    public unsafe struct AVFormatContext
    {
        public AVOutputFormat* oformat;
        public ByteIOContext pb;
        public int nb_streams;
        public AVStream** streams;
        public long duration; // in AV_TIME_BASE units (microseconds)
    }
}
