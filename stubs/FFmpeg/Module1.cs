// Stand-in for the native FFmpeg functions (2008 libavformat/libavcodec/libswscale behind a C++/CLI
// wrapper) that 002 AvDn calls as Module1.*. The read path hands the work to Debian's programs:
// ffprobe gives the stream table, the picture size and the duration; ffmpeg decodes the first video
// stream to RGB24 at 25 frames a second (013 and 033 count time at 25 fps) through a pipe, one packet a
// frame, which the rawvideo "decoder" copies into the picture the frame points to. 002's write path stays
// what 002 makes it (UrlFOpen opens nothing), so its calls here return -1 or null.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

namespace AvDn
{
    public partial class AvDnPacket
    {
        // a packet from av_read_frame points into its input's buffer, valid until the next read
        private unsafe void av_free_packet(AVPacket* p)
        {
            if (p == null) return;
            p->data = null;
            p->size = 0;
        }
    }

    internal static unsafe class Module1
    {
        private class Input
        {
            internal string file;
            internal int videoStream = -1;
            internal Process ffmpeg;
            internal byte[] bytes;
            internal byte* packetData;
        }

        private static readonly Dictionary<IntPtr, Input> inputs = new Dictionary<IntPtr, Input>();
        private static readonly HashSet<IntPtr> blocks = new HashSet<IntPtr>();
        private static AVCodec* rawvideo;

        // inputs left open (a reopened file leaves its reader behind) end with the program
        static Module1()
        {
            AppDomain.CurrentDomain.ProcessExit += delegate
            {
                foreach (Input input in inputs.Values) stop(input);
            };
        }

        // ---- memory: zeroed blocks; freeing a block twice or one not allocated here does nothing
        public static void* dx(uint bytes)
        {
            IntPtr p = Marshal.AllocHGlobal((int)Math.Max(bytes, 1));
            for (uint i = 0; i < bytes; i++) ((byte*)p)[i] = 0;
            lock (blocks) blocks.Add(p);
            return (void*)p;
        }

        public static void* @new(uint bytes)
        {
            return dx(bytes);
        }

        public static void delete(void* p)
        {
            av_free(p);
        }

        public static void av_free(void* p)
        {
            IntPtr ip = (IntPtr)p;
            // Freeing a context that av_open_input_file returned closes the input and frees its
            // streams, unlike FFmpeg's av_free, which only releases memory.
            if (inputs.ContainsKey(ip))
            {
                av_close_input_file((AVFormatContext*)p);
                return;
            }
            lock (blocks)
                if (!blocks.Remove(ip)) return;
            Marshal.FreeHGlobal(ip);
        }

        // decoding is done by Debian's programs; there is nothing to register
        public static void av_register_all()
        {
        }

        // ---- input files
        public static int av_open_input_file(AVFormatContext** ctx, string file)
        {
            *ctx = null;
            Dictionary<string, string> info = new Dictionary<string, string>();
            try
            {
                Process p = start("ffprobe", "-v error -show_entries stream=codec_type,width,height:format=duration -of flat " + quote(file));
                foreach (string line in p.StandardOutput.ReadToEnd().Split('\n'))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) info[line.Substring(0, eq)] = line.Substring(eq + 1).Trim('"');
                }
                p.WaitForExit();
                if (p.ExitCode != 0) return -1;
            }
            catch (Exception)
            {
                return -1;
            }
            int n = 0;
            while (info.ContainsKey("streams.stream." + n + ".codec_type")) n++;
            if (n == 0) return -1;

            Input input = new Input { file = file };
            AVFormatContext* c = (AVFormatContext*)dx((uint)sizeof(AVFormatContext));
            c->nb_streams = n;
            c->streams = (AVStream**)dx((uint)(n * sizeof(AVStream*)));
            for (int i = 0; i < n; i++)
            {
                string key = "streams.stream." + i + ".";
                AVStream* s = (AVStream*)dx((uint)sizeof(AVStream));
                AVCodecContext* cc = (AVCodecContext*)dx((uint)sizeof(AVCodecContext));
                s->index = i;
                s->codec = cc;
                // Every stream gets the time base 1/25 here, whatever the file holds; FFmpeg takes
                // it from the container.
                s->time_base.num = cc->time_base.num = 1;
                s->time_base.den = cc->time_base.den = 25;
                cc->codec_type = (AVMediaType)Array.IndexOf(new[] { "video", "audio", "data", "subtitle", "attachment" }, info[key + "codec_type"]);
                if (cc->codec_type == AVMediaType.AVMEDIA_TYPE_VIDEO)
                {
                    int.TryParse(info[key + "width"], out cc->width);
                    int.TryParse(info[key + "height"], out cc->height);
                    // Video streams are reported as rawvideo RGB24, the form av_read_frame
                    // delivers, not as the file's own codec and pixel format as in FFmpeg.
                    cc->pix_fmt = (int)PixelFormat.PIX_FMT_RGB24;
                    cc->codec_id = (int)CodecID.CODEC_ID_RAWVIDEO;
                    if (input.videoStream < 0) input.videoStream = i;
                }
                c->streams[i] = s;
            }
            string duration;
            double d;
            if (info.TryGetValue("format.duration", out duration)
                && double.TryParse(duration, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                c->duration = (long)(d * 1000000);
            }
            inputs[(IntPtr)c] = input;
            *ctx = c;
            return 0;
        }

        public static int av_find_stream_info(AVFormatContext* c)
        {
            // Only checks that streams exist; FFmpeg's version reads packets to fill in codec
            // parameters.
            return c != null && c->nb_streams > 0 ? 0 : -1;
        }

        // the next frame of the first video stream as one packet of width*height*3 bytes; -1 at the end
        public static int av_read_frame(AVFormatContext* c, AVPacket* pkt)
        {
            Input input;
            if (!inputs.TryGetValue((IntPtr)c, out input) || input.videoStream < 0) return -1;
            AVCodecContext* v = (AVCodecContext*)c->streams[input.videoStream]->codec;
            int n = v->width * v->height * 3;
            if (n <= 0) return -1;
            if (input.ffmpeg == null)
            {
                input.bytes = new byte[n];
                input.packetData = (byte*)dx((uint)n);
                input.ffmpeg = start("ffmpeg", "-v error -nostdin -noautorotate -i " + quote(input.file)
                    + " -map 0:v:0 -r 25 -f rawvideo -pix_fmt rgb24 -");
            }
            int got = 0, r;
            while (got < n && (r = input.ffmpeg.StandardOutput.BaseStream.Read(input.bytes, got, n - got)) > 0) got += r;
            if (got < n) return -1;
            Marshal.Copy(input.bytes, 0, (IntPtr)input.packetData, n);
            pkt->data = input.packetData;
            pkt->size = n;
            pkt->stream_index = input.videoStream;
            return 0;
        }

        public static void av_close_input_file(AVFormatContext* c)
        {
            Input input;
            if (!inputs.TryGetValue((IntPtr)c, out input)) return;
            inputs.Remove((IntPtr)c);
            stop(input);
            av_free(input.packetData);
            for (int i = 0; i < c->nb_streams; i++)
            {
                AVCodecContext* cc = (AVCodecContext*)c->streams[i]->codec;
                av_free(cc->priv_data);
                av_free(cc);
                av_free(c->streams[i]);
            }
            av_free(c->streams);
            av_free(c);
        }

        // ---- codecs: the only decoder is rawvideo RGB24, which is what av_read_frame hands out
        public static AVCodec* avcodec_find_decoder(CodecID id)
        {
            if (id != CodecID.CODEC_ID_RAWVIDEO) return null;
            if (rawvideo == null)
            {
                rawvideo = (AVCodec*)dx((uint)sizeof(AVCodec));
                rawvideo->id = id;
            }
            return rawvideo;
        }

        public static int avcodec_open(AVCodecContext* c, AVCodec* codec)
        {
            return codec == null ? -1 : 0;
        }

        public static int avcodec_decode_video(AVCodecContext* c, AVFrame* f, int* gotPicture, byte* buf, int size)
        {
            *gotPicture = 0;
            int n = c->width * c->height * 3;
            // Only a packet of exactly width*height*3 bytes decodes; FFmpeg's decoders take
            // compressed packets of any size.
            if (buf == null || n <= 0 || size != n) return -1;
            if (c->priv_data == null) c->priv_data = (byte*)dx((uint)n);
            Buffer.MemoryCopy(buf, c->priv_data, n, n);
            f->data0 = c->priv_data;
            f->linesize[0] = c->width * 3;
            c->frame_number++;
            *gotPicture = 1;
            return size;
        }

        public static void avcodec_close(AVCodecContext* c)
        {
            av_free(c->priv_data);
            c->priv_data = null;
        }

        // ---- frames and pictures (RGB24 only)
        public static AVFrame* avcodec_alloc_frame()
        {
            return (AVFrame*)dx((uint)sizeof(AVFrame));
        }

        public static int avpicture_get_size(PixelFormat fmt, int w, int h)
        {
            // Other pixel formats give -1 here, while FFmpeg computes a size for every format it
            // knows.
            return fmt == PixelFormat.PIX_FMT_RGB24 ? w * h * 3 : -1;
        }

        public static int avpicture_fill(AVPicture* p, byte* buf, PixelFormat fmt, int w, int h)
        {
            if (fmt != PixelFormat.PIX_FMT_RGB24) return -1;
            p->data[0] = (long)buf;
            p->linesize[0] = w * 3;
            return w * h * 3;
        }

        // ---- scaling: same size, RGB24 to RGB24, row by row honouring both line sizes
        public static SwsContext* sws_getCachedContext(SwsContext* c, int srcW, int srcH, PixelFormat srcFormat,
            int dstW, int dstH, PixelFormat dstFormat, int flags, SwsFilter* srcFilter, SwsFilter* dstFilter, double* param)
        {
            // Returns null for any change of size or format, which libswscale would carry out.
            if (srcFormat != PixelFormat.PIX_FMT_RGB24 || dstFormat != PixelFormat.PIX_FMT_RGB24 || srcW != dstW || srcH != dstH)
            {
                sws_freeContext(c);
                return null;
            }
            if (c == null) c = (SwsContext*)dx((uint)sizeof(SwsContext));
            c->srcW = c->dstW = srcW;
            c->srcH = c->dstH = srcH;
            c->srcFormat = srcFormat;
            c->dstFormat = dstFormat;
            return c;
        }

        public static int sws_scale(SwsContext* c, byte** src, int* srcStride, int y, int h, byte** dst, int* dstStride)
        {
            if (c == null || src[0] == null || dst[0] == null) return -1;
            int row = c->srcW * 3;
            for (int i = y; i < y + h; i++)
                Buffer.MemoryCopy(src[0] + i * srcStride[0], dst[0] + i * dstStride[0], row, row);
            return h;
        }

        public static void sws_freeContext(SwsContext* c)
        {
            av_free(c);
        }

        public static void av_init_packet(AVPacket* p)
        {
            // Only stream_index is reset; FFmpeg's version also resets timestamps and flags, which
            // this stub's AVPacket does not have.
            p->stream_index = 0;
        }

        // ---- 002's write path, which 002 leaves unusable (UrlFOpen opens no file)
        public static AVFormatContext* av_alloc_format_context()
        {
            return (AVFormatContext*)dx((uint)sizeof(AVFormatContext));
        }

        public static void url_fclose(ByteIOContext* b)
        {
        }

        public static AVCodec* avcodec_find_encoder(CodecID id)
        {
            // Always null, unlike FFmpeg, which returns any registered encoder.
            return null;
        }

        public static int avcodec_encode_video(AVCodecContext* c, byte* buf, int size, AVFrame* f)
        {
            return -1;
        }

        public static int avcodec_encode_audio(AVCodecContext* c, byte* buf, int size, short* samples)
        {
            return -1;
        }

        public static int av_set_parameters(AVFormatContext* c, AVFormatParameters* p)
        {
            return -1;
        }

        public static int av_write_header(AVFormatContext* c)
        {
            return -1;
        }

        public static int av_write_trailer(AVFormatContext* c)
        {
            return -1;
        }

        public static AVStream* av_new_stream(AVFormatContext* c, int id)
        {
            return null;
        }

        public static int av_write_frame(AVFormatContext* c, AVPacket* pkt)
        {
            return -1;
        }

        private static void stop(Input input)
        {
            try
            {
                if (input.ffmpeg != null && !input.ffmpeg.HasExited) input.ffmpeg.Kill();
            }
            catch (Exception)
            {
            }
        }

        private static Process start(string program, string arguments)
        {
            ProcessStartInfo si = new ProcessStartInfo(program, arguments);
            si.UseShellExecute = false;
            si.RedirectStandardOutput = true;
            return Process.Start(si);
        }

        private static string quote(string file)
        {
            return "\"file:" + file.Replace("\"", "\\\"") + "\"";
        }
    }
}
