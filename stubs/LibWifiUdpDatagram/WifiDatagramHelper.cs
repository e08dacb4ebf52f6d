// Stand-in for the Java library com.java.libwifiudpdatagram (its Java code is not here),
// written from the binding's calls and registered with the JNI stand-in by its Java names.
// It drives the training machine at the given address and port with the same datagrams as the
// app's communicator: a discovery request answered with the PPP number at byte 20, then
// control datagrams (start or continue, amplitude, frequency, timer, PPP number, checksum)
// about every 0.9 s while running.
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Java.Interop;

namespace Com.Java.Libwifiudpdatagram.Replacement
{
    [JavaClass("com/java/libwifiudpdatagram/BuildConfig")]
    public sealed class BuildConfig
    {
        [JavaMember("DEBUG.Z")]
        public static bool DEBUG => true;

        [JavaMember("()V")]
        public BuildConfig() { }
    }

    [JavaClass("com/java/libwifiudpdatagram/WifiDatagramHelper")]
    public class WifiDatagramHelper
    {
        static readonly byte[] Prefix = { 35, 115, 121, 110, 99, 42, 99, 104, 105, 110, 35, 44, 66, 48, 48, 49, 44 };
        static readonly TimeSpan Interval = TimeSpan.FromMilliseconds(900);

        readonly object sync = new object();
        readonly UdpClient udp = new UdpClient(0);
        readonly IPEndPoint machine;
        readonly Stopwatch ran = new Stopwatch();
        int amplitude, frequency, time;
        byte? ppp;
        bool running, paused;
        Timer sender;

        [JavaMember("(Landroid/content/Context;Ljava/lang/String;I)V")]
        public WifiDatagramHelper(Android.Content.Context context, string ip, int port)
        {
            machine = new IPEndPoint(IPAddress.Parse(ip), port);
            udp.Client.ReceiveTimeout = 1000;
        }

        /// <summary>Asks the machine for its PPP number; true only when it answers.</summary>
        [JavaMember("connectedToMachine.()Z")]
        public bool connectedToMachine()
        {
            lock (sync)
            {
                byte[] request = Datagram(7, 254, 0, 0, 0, 0, 254, 35);
                try
                {
                    udp.Send(request, request.Length, machine);
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] reply = udp.Receive(ref from);
                    if (reply.Length > 20)
                        ppp = reply[20];
                    return reply.Length > 20;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }

        [JavaMember("setAmplitude.(I)V")]
        public void setAmplitude(int amp) { lock (sync) amplitude = amp; }

        [JavaMember("setFrequency.(I)V")]
        public void setFrequency(int freq) { lock (sync) frequency = freq; }

        [JavaMember("setTime.(I)V")]
        public void setTime(int time) { lock (sync) { this.time = time; ran.Reset(); } }

        /// <summary>Starts the machine from the time set, or stops it.</summary>
        [JavaMember("setRunning.(Z)V")]
        public void setRunning(bool on)
        {
            lock (sync)
            {
                running = on;
                paused = false;
                ran.Reset();
                if (on) Start(); else StopSending();
            }
        }

        /// <summary>Stops the machine and keeps the time left; unpausing resumes from there.</summary>
        [JavaMember("setPaused.(Z)V")]
        public void setPaused(bool _paused)
        {
            lock (sync)
            {
                if (!running || paused == _paused) return;
                paused = _paused;
                if (paused) { ran.Stop(); StopSending(); }
                else Start();
            }
        }

        void Start()
        {
            if (ppp == null && !connectedToMachine()) return;
            ran.Start();
            Send(true);
            sender?.Dispose();
            sender = new Timer(_ => { lock (sync) if (running && !paused) Send(false); }, null, Interval, Interval);
        }

        void StopSending()
        {
            sender?.Dispose();
            sender = null;
        }

        void Send(bool first)
        {
            int left = Math.Max(0, time - (int)ran.Elapsed.TotalSeconds);
            byte[] datagram = Datagram(11, 1, (byte)(first ? 0 : 1), 0, (byte)(1 - amplitude), (byte)frequency, (byte)(left >> 8), (byte)left, 1, ppp.Value);
            udp.Send(datagram, datagram.Length, machine);
            if (left == 0)
            {
                running = false;
                StopSending();
            }
        }

        /// <summary>The prefix, the payload length, 0xAA, the payload, and for control datagrams the XOR checksum of the payload.</summary>
        static byte[] Datagram(byte length, params byte[] payload)
        {
            bool control = payload[0] == 1;
            var d = new byte[Prefix.Length + 2 + payload.Length + (control ? 1 : 0)];
            Prefix.CopyTo(d, 0);
            d[Prefix.Length] = length;
            d[Prefix.Length + 1] = 0xAA;
            payload.CopyTo(d, Prefix.Length + 2);
            if (control)
            {
                byte checksum = 0;
                foreach (byte b in payload) checksum ^= b;
                d[d.Length - 1] = checksum;
            }
            return d;
        }
    }
}
