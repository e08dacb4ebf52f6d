// Stand-in for Android's views: a VideoView that plays a content URI by resolving it through
// the content provider registered for its authority, takes the video's length from the file's
// MP4 header, advances its position in real time, and reports preparation and completion on
// the thread that gave it the URI.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Android.Content.Context context) { Context = context; }
        public Android.Content.Context Context { get; }
    }
}

namespace Android.Widget
{
    public class VideoView : Android.Views.View
    {
        readonly Stopwatch played = new Stopwatch();
        SynchronizationContext looper;
        Timer completionTimer;
        TimeSpan offset;
        bool completed;

        public VideoView(Android.Content.Context context) : base(context) { }

        public event EventHandler Prepared;

        public Android.Net.Uri VideoUri { get; private set; }

        /// <summary>Milliseconds.</summary>
        public int Duration { get; private set; }

        public int CurrentPosition
        {
            get { lock (played) return (int)Math.Min(Duration, (offset + played.Elapsed).TotalMilliseconds); }
        }

        public bool IsPlaying => played.IsRunning;

        /// <summary>
        /// Android's VideoView prepares its media player asynchronously and reports an unreadable
        /// file through its error listener. This stub instead reads the file on the calling thread,
        /// so Duration is known as soon as this returns. Only a file with an MP4 moov/mvhd header
        /// works here; any other file throws InvalidDataException from this call.
        /// </summary>
        public void SetVideoURI(Android.Net.Uri uri)
        {
            looper = SynchronizationContext.Current ?? new SynchronizationContext();
            VideoUri = uri;
            var descriptor = Context.ContentResolver.OpenAssetFileDescriptor(uri, "r");
            using (Stream stream = descriptor.CreateInputStream())
                Duration = (int)Mp4Duration(stream).TotalMilliseconds;
            lock (played) { offset = TimeSpan.Zero; played.Reset(); completed = false; }
            looper.Post(_ => Prepared?.Invoke(this, EventArgs.Empty), null);
        }

        public void Start()
        {
            lock (played)
            {
                if (VideoUri == null || played.IsRunning) return;
                if (completed) { offset = TimeSpan.Zero; completed = false; }
                played.Start();
                int left = Math.Max(0, Duration - CurrentPosition);
                completionTimer?.Dispose();
                completionTimer = new Timer(_ => Complete(), null, left, Timeout.Infinite);
            }
        }

        public void Pause()
        {
            lock (played)
            {
                if (!played.IsRunning) return;
                completionTimer?.Dispose();
                offset += played.Elapsed;
                played.Reset();
            }
        }

        public void StopPlayback()
        {
            lock (played) { completionTimer?.Dispose(); played.Reset(); offset = TimeSpan.Zero; VideoUri = null; }
        }

        /// <summary>
        /// Reaching the end only parks the position at Duration and stops the clock. Android's
        /// VideoView also raises its Completion event, but this stub has no such event.
        /// </summary>
        void Complete()
        {
            lock (played)
            {
                if (!played.IsRunning) return;
                offset = TimeSpan.FromMilliseconds(Duration);
                played.Reset();
                completed = true;
            }
        }

        /// <summary>Reads the duration from the movie header box (moov/mvhd).</summary>
        static TimeSpan Mp4Duration(Stream stream)
        {
            var reader = new BinaryReader(stream);
            byte[] moov = FindBox(reader, stream.Length, "moov") ?? throw new InvalidDataException("Not an MP4 video: no moov box.");
            var inner = new BinaryReader(new MemoryStream(moov));
            byte[] mvhd = FindBox(inner, moov.Length, "mvhd") ?? throw new InvalidDataException("Not an MP4 video: no mvhd box.");
            var header = new BinaryReader(new MemoryStream(mvhd));
            int version = header.ReadByte();
            header.ReadBytes(3 + (version == 1 ? 16 : 8));
            uint timescale = BigEndian(header.ReadBytes(4));
            ulong duration = version == 1 ? ((ulong)BigEndian(header.ReadBytes(4)) << 32) | BigEndian(header.ReadBytes(4)) : BigEndian(header.ReadBytes(4));
            return TimeSpan.FromSeconds((double)duration / timescale);
        }

        static byte[] FindBox(BinaryReader reader, long length, string type)
        {
            long read = 0;
            while (read + 8 <= length)
            {
                long size = BigEndian(reader.ReadBytes(4));
                string name = Encoding.ASCII.GetString(reader.ReadBytes(4));
                int headerSize = 8;
                if (size == 1) { size = (long)(((ulong)BigEndian(reader.ReadBytes(4)) << 32) | BigEndian(reader.ReadBytes(4))); headerSize = 16; }
                if (size == 0) size = length - read;
                byte[] body = reader.ReadBytes((int)(size - headerSize));
                if (name == type) return body;
                read += size;
            }
            return null;
        }

        static uint BigEndian(byte[] b) => (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
    }
}
