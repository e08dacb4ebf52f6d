// Stand-in for the Wi-Fi training machine: a UDP program on 127.0.0.1 (port: the setting
// BELLERIA_MACHINE_PORT, default 25020; PPP number: BELLERIA_MACHINE_PPP, default 7).
// It answers the discovery request with its PPP number at byte 20, and decodes every control
// datagram: start (byte 20 = 0) or continue (1), amplitude at 22 (1 minus the app's value),
// frequency at 23, timer at 24 and 25 (high byte first), PPP number at 27, checksum at 28 (the
// XOR of bytes 19 to 27). Datagrams with a bad checksum or another PPP number are ignored. It
// runs while datagrams keep coming and its timer is left, and prints what it does.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class Program
{
    static readonly byte[] Prefix = Encoding.ASCII.GetBytes("#sync*chin#,B001,");
    const byte Start = 0xAA, Discovery = 254, Control = 1;
    static readonly TimeSpan Silence = TimeSpan.FromSeconds(2);

    static readonly object sync = new object();
    static bool running;
    static int amplitude = -1, frequency = -1, timer;
    static DateTime lastDatagram;

    static void Main(string[] args)
    {
        int port = int.Parse(Environment.GetEnvironmentVariable("BELLERIA_MACHINE_PORT") ?? "25020");
        byte ppp = byte.Parse(Environment.GetEnvironmentVariable("BELLERIA_MACHINE_PPP") ?? "7");
        var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        Log("machine: PPP number " + ppp + ", listening on 127.0.0.1:" + port);
        new Thread(WatchSilence) { IsBackground = true }.Start();

        while (true)
        {
            var sender = new IPEndPoint(IPAddress.Any, 0);
            byte[] d;
            try { d = udp.Receive(ref sender); }
            catch (SocketException) { continue; }
            if (d.Length < 20 || !d.Take(Prefix.Length).SequenceEqual(Prefix) || d[18] != Start)
            {
                Log("machine: ignored a datagram that is not for this machine");
                continue;
            }
            if (d[19] == Discovery && d.Length == 26)
            {
                byte[] reply = (byte[])d.Clone();
                reply[20] = ppp;
                udp.Send(reply, reply.Length, sender);
                Log("machine: discovered by " + sender);
            }
            else if (d[19] == Control && d.Length == 29)
            {
                byte checksum = 0;
                for (int i = 19; i <= 27; i++) checksum ^= d[i];
                if (checksum != d[28]) { Log("machine: ignored a datagram with a bad checksum"); continue; }
                if (d[27] != ppp) { Log("machine: ignored a datagram for PPP number " + d[27]); continue; }
                Apply(d[20] == 0, 1 - d[22], d[23], d[24] << 8 | d[25]);
            }
            else
                Log("machine: ignored an unknown command " + d[19]);
        }
    }

    static void Apply(bool first, int newAmplitude, int newFrequency, int newTimer)
    {
        lock (sync)
        {
            lastDatagram = DateTime.UtcNow;
            if (first || !running)
            {
                running = true;
                amplitude = newAmplitude;
                frequency = newFrequency;
                Log("machine: start, amplitude " + Amplitude(amplitude) + ", frequency " + frequency + " Hz, timer " + newTimer + " s");
            }
            else
            {
                if (newAmplitude != amplitude) Log("machine: amplitude " + Amplitude(amplitude = newAmplitude));
                if (newFrequency != frequency) Log("machine: frequency " + (frequency = newFrequency) + " Hz");
            }
            timer = newTimer;
            if (timer <= 0) Stop("timer is up");
        }
    }

    static string Amplitude(int value) => value == 1 ? "high" : value == 0 ? "low" : "invalid (" + value + ")";

    static void WatchSilence()
    {
        while (true)
        {
            Thread.Sleep(200);
            lock (sync)
                if (running && DateTime.UtcNow - lastDatagram > Silence)
                    Stop("no more datagrams");
        }
    }

    static void Stop(string why)
    {
        running = false;
        Log("machine: stop (" + why + ")");
    }

    static void Log(string line)
    {
        Console.WriteLine(line);
        Console.Out.Flush();
    }
}
