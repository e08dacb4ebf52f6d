/*
 * Finds a device on the Wi-Fi network over UDP and then streams settings to it; the class is
 * registered as the Xamarin.Forms dependency for IWifiCommunicator. The constructor starts a
 * background loop that broadcasts a request every half second until a reply arrives. Byte 20 of
 * that reply becomes pppNum, and the sender's address sets isPPP. SetValues stores amplitude,
 * frequency and time, then starts or stops a send loop on a worker task. The loop sends one
 * initial datagram and then one every 900 ms until the time runs out, a stop is requested, or a
 * newer start replaces it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BelleRia.Classes;
using Android.Content;
using Android.Net.Wifi;
using Android.App;

[assembly: Xamarin.Forms.Dependency(typeof(BelleRia.Droid.AndroidWifiCommunicator))]
namespace BelleRia.Droid
{

public class AndroidWifiCommunicator : IWifiCommunicator 
{
    /// <summary>
    /// The address comes from the BELLERIA_MACHINE_ADDRESS environment variable when it is set,
    /// otherwise the fixed broadcast address; IPAddress.Parse in the constructor throws on a
    /// malformed value.
    /// </summary>
    private static readonly string IP = Environment.GetEnvironmentVariable("BELLERIA_MACHINE_ADDRESS") ?? "192.168.4.255";
    private const int PORT = 25020;

    /// <summary>
    /// One socket, bound to local port 25021, serves both the discovery exchange and the send loop.
    /// </summary>
    private UdpClient udpClient = new UdpClient(25021);
    private WifiManager wifiManager;
    private WifiManager.MulticastLock mLock;

    private IPAddress remoteIP;
    private int remotePort;
    /// <summary>
    /// StopCommunicationThread raises this flag, and a starting loop raises it briefly; the send
    /// loop checks it after each sleep.
    /// </summary>
    private bool sessionCancelled;
    /// <summary>
    /// Each started loop increments this atomically and keeps its own copy; a loop whose copy no
    /// longer matches stops, so only the latest loop keeps sending.
    /// </summary>
    private int sessionNumber;

    private String pppNum;
    private int frequency;
    private int amplitude;
    private int time;

    /// <summary>
    /// Set from the reply address; when true the remaining time wraps into 1..60 and is sent in one
    /// timer byte.
    /// </summary>
    private bool isPPP;

    private Task communicationThread;
    private Socket socket;
    
    public AndroidWifiCommunicator() 
    {        
        remoteIP = IPAddress.Parse(IP);
        remotePort = PORT;

        pppNum = null;
        sessionCancelled = false;
        // Discovery runs without blocking the constructor; IsConnected returns false until a reply
        // has been parsed.
        this.AwaitValidConnection();
    }

    public bool IsConnected() 
    {
        return pppNum != null;
    }

    private void AwaitValidConnection()
    {
        try
        {
            // Each attempt can wait up to 1 s for a reply and is followed by a 500 ms pause, so
            // one round takes up to about 1.5 s.
            Task.Run(()=>
            {
                do{
                    this.RequestPppNumber();
                    System.Threading.Thread.Sleep(500);
                }while(pppNum == null);

            });
        } catch (Exception e) {
                Console.WriteLine(e.ToString());
        }
    }

    private void RequestPppNumber () 
    {
        try
        {
            IPEndPoint ep = new IPEndPoint(remoteIP, remotePort);
            IPEndPoint ip_rep = new IPEndPoint(IPAddress.Any, 0);

            // With no reply, Receive throws after 1 s; the catch logs it and pppNum stays null, so
            // the outer loop tries again.
            udpClient.Client.ReceiveTimeout = 1000;
            udpClient.Client.SendTimeout = 1000;
            udpClient.EnableBroadcast = true;

            wifiManager = (WifiManager) Android.App.Application.Context.GetSystemService(Context.WifiService);
            if (wifiManager != null && mLock == null)
            {
                // Without a multicast lock some Android devices drop incoming broadcast replies; the
                // lock is created and acquired on the first try and kept for the retries.
                mLock = wifiManager.CreateMulticastLock("Log_Tag");
                mLock.Acquire();
            }
            byte[] sendBytes = this.GetPppNumRequestDatagram();

            udpClient.Send(sendBytes, sendBytes.Length, ep);

            byte[] dgram = udpClient.Receive(ref ip_rep);

            // The byte is stored as decimal text, e.g. 7 becomes "7"; a reply shorter than 21
            // bytes throws here and is logged, leaving pppNum null.
            pppNum = dgram[20].ToString();
            int last_dot_pos = ip_rep.ToString().LastIndexOf('.');
            char before_last_value_in_ip = ip_rep.ToString().ToCharArray()[last_dot_pos-1];
            this.isPPP = before_last_value_in_ip != '4';
            
        }
        catch(Exception e)
        {
                 Console.WriteLine(e.ToString());
        }
    }

    private void StartCommunicationThread() 
    {
        // Until discovery has filled pppNum, a start request is dropped rather than queued.
        if (pppNum == null) {
            return;
        }

        try 
        {
            communicationThread = Task.Run(() =>
            {
                // A loop still running from an earlier start sees a newer session number and exits
                // after its current sleep; the flag is raised during the first send, then cleared.
                int session = System.Threading.Interlocked.Increment(ref sessionNumber);
                sessionCancelled = true;
                IPEndPoint ep = new IPEndPoint(remoteIP, remotePort);
                IPEndPoint ip_rep = new IPEndPoint(IPAddress.Any, 0);

                udpClient.EnableBroadcast = true;

                // The deadline is fixed once from time, so SetTime only affects the next start;
                // amplitude and frequency are read on every send, so changes reach a loop that is
                // already running.
                double endTime = Utils.CurrentTimeInSeconds() + time;
                double remainingTime = endTime - Utils.CurrentTimeInSeconds();
			    int remainingTimeAsInt = GetSecondsStartingAtSixty((int) remainingTime);
                // The initial datagram carries 0 in its flag byte, and the loop's datagrams carry
                // 1.
                byte[] sendBytes= GetProtocolDatagram(true, amplitude, frequency, remainingTimeAsInt, pppNum);
                udpClient.Send(sendBytes, sendBytes.Length, ep);
                System.Threading.Thread.Sleep(10);

                sessionCancelled = false;
                do 
                {
                    remainingTime = endTime - Utils.CurrentTimeInSeconds();
                    remainingTimeAsInt = GetSecondsStartingAtSixty((int) remainingTime);
                    sendBytes= GetProtocolDatagram(false, amplitude, frequency, remainingTimeAsInt, pppNum);
                    udpClient.Send(sendBytes, sendBytes.Length, ep);
                    // A stop takes effect only after the current sleep, so sending can continue
                    // for up to about 0.9 s after it.
                    System.Threading.Thread.Sleep(900);
                } while (!sessionCancelled && session == sessionNumber && Utils.CurrentTimeInSeconds() < endTime);

                // Only the newest loop clears the reference, so an older loop that ends late
                // leaves a newer one's reference in place.
                if (session == sessionNumber)
                    communicationThread = null;

            });
        } catch (Exception e) {
            Console.WriteLine(e.ToString());
        }
    }

    public void StopCommunicationThread () 
    {
        sessionCancelled = true;
    }

    /// <summary>
    /// Non-positive times become 0. In isPPP mode the value wraps into 1..60, so 125 gives 5 and
    /// 120 gives 60; otherwise it passes through unchanged.
    /// </summary>
    private int GetSecondsStartingAtSixty(int _time)
    {
        if (_time <= 0)
        {
            return 0;
        }

        if (isPPP) 
        {
            int rem = _time % 60;
            if (rem == 0) { 
                rem = 60;
            }
            return rem;
        }

        return _time;
    }

    public void SetRunning(bool _running) 
    {
      // The start or stop runs on a worker task, so the caller returns at once.
      Task.Run(()=>
         {
            if (_running) 
            {
                this.StartCommunicationThread();
            }
            else 
            {
                this.StopCommunicationThread();
            }
         });               
    }

    public void SetAmplitude(int _amplitude) 
    {   
        // The stored value is 1 minus the argument, so 0 stores 1 and 1 stores 0; the byte
        // conversion at send time throws for results outside 0..255.
        amplitude = 1 - _amplitude;
    }

    public void SetFrequency(int _frequency) 
    {
        frequency = _frequency;
    }

    public void SetTime(int _time) 
    {
        time = _time;
    }

    /// <summary>
    /// All three values are stored before running is applied, so a start picks them up.
    /// </summary>
    public void SetValues (bool _running, int _amplitude, int _frequency, int _time) 
    {
        this.SetAmplitude(_amplitude);
        this.SetFrequency(_frequency);
        this.SetTime(_time);
        this.SetRunning(_running);
    }

       
    private void DebugPrintDatagram(byte[] _datagram, String _format = "binary") 
    {
        for (int i = 0; i < _datagram.Length; i++) 
        {
            if (_format == "integers") 
            {
            }
            else if (_format == "binary") 
            {
              string barr = Convert.ToString(_datagram[i], 2).PadLeft(8, '0');
            }
        }
    }

    /// <summary>
    /// The 10-byte payload is built only to compute the checksum, the XOR of payload bytes 1..9.
    /// The datagram is 29 bytes: an 18-byte prefix, the same payload values at offsets 18..27, and
    /// the checksum at 28. The two fixed 1s cancel out, so flag 1, amplitude 1, frequency 3, timer
    /// 0/60 and pppNum 7 give 1^1^3^0^60^7 = 56.
    /// </summary>
    private byte[] GetProtocolDatagram (bool _initialDatagram, int _amplitude, int _frequency, int _time, String _pppNum) 
    {
        byte transmissionTimerUpperBits, transmissionTimerLowerBits;

        if (isPPP) 
        {
            transmissionTimerUpperBits = 0;
            // Convert.ToByte requires the time to fit in 0..255; GetSecondsStartingAtSixty keeps
            // it at 60 or below.
            transmissionTimerLowerBits = Convert.ToByte(_time);
        }
        else 
        {
            // The time is split high byte first: 300 seconds gives upper 1 and lower 44.
            transmissionTimerUpperBits = (byte) ((_time >> 8) & 0xFF);
            transmissionTimerLowerBits = (byte) (_time & 0xFF);
        }

        byte[] protocolPayload = new byte [] {0xAA, 1, 0x00, 0x00, 0, 0, 0, 0, 1, 0x00};
        protocolPayload[2] = Convert.ToByte(_initialDatagram ? 0 : 1);
        protocolPayload[4] = Convert.ToByte(_amplitude);
        protocolPayload[5] = Convert.ToByte(_frequency);
        protocolPayload[6] = transmissionTimerUpperBits;
        protocolPayload[7] = transmissionTimerLowerBits;
        // pppNum is parsed from its decimal text back into the byte received during discovery.
        protocolPayload[9] = Convert.ToByte(_pppNum);

        byte checksum = protocolPayload[1];

        for (int i = 2; i < protocolPayload.Length; i++) {
            checksum ^= protocolPayload[i];
        }

        byte[] datagram = new byte [] {35, 115, 121, 110, 99, 42, 99, 104, 105, 110, 35, 44, 66, 48, 48, 49, 44, 11,  0xAA, 1, 0x00, 0x00, 0, 0, 0, 0, 1, 0x00, 0x00};

        datagram[20] = Convert.ToByte(_initialDatagram ? 0 : 1);
        datagram[22] = Convert.ToByte(_amplitude);
        datagram[23] = Convert.ToByte(_frequency);
        datagram[24] = transmissionTimerUpperBits;
        datagram[25] = transmissionTimerLowerBits;
        datagram[27] = Convert.ToByte(_pppNum);
        datagram[28] = checksum;

        return datagram;
    }


    private byte[] GetPppNumRequestDatagram () 
    {
        // Bytes 0..16 match the protocol datagram prefix and byte 17 differs; a fixed tail
        // follows.
        return new byte [] {35, 115, 121, 110, 99, 42, 99, 104, 105, 110, 35, 44, 66, 48, 48, 49, 44, 7 , 0xAA, 254, 0x00, 0x00 , 0 , 0 , 254, 35};
    }

}

}
