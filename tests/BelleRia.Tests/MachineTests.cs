using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BelleRia.Classes;
using Xunit;
using static BelleRia.Tests.Phone;

namespace BelleRia.Tests
{
    public class MachineTests
    {
        [Fact]
        public void RemoteTabDrivesTheMachine()
        {
            var machine = new StringBuilder();
            using (var phone = new Phone())
            using (Process process = StartMachine(machine))
            {
                string output = phone.Run(phone.Owner().Concat(new[] { "wait 1", "tab Remote", "slide freqSlider 36.7", "slide timeSlider 34", "slide timeSlider 1",
                    "tap btn_player_start_normal.png", "tap btn_settings_low_high_low_active_high_deactive.png", "slide freqSlider 40", "wait 1", "tap btn_player_stop_normal.png", "wait 2.5" }).ToArray());
                process.Kill();
                Assert.Contains("*Remote [icn_tabbar_active_remoteconrtrol.png]", After(output, "tab Remote"));
                Assert.Contains("label frequencyLabel \"Frequency: 36 Hz\"", After(output, "slide freqSlider 36.7"));
                Assert.Contains("label timeLabel \"Time: 9m0s\"", After(output, "slide timeSlider 34"));
                Assert.Contains("label timeLabel \"Time: 0m45s\"", After(output, "slide timeSlider 1"));
                Assert.Contains("imagebutton [btn_settings_low_high_low_deactive_high_active.png]", After(output, "tap btn_settings_low_high_low_active_high_deactive.png"));
                string log = machine.ToString();
                Assert.Contains("machine: start, amplitude low, frequency 36 Hz, timer 44 s", log);
                Assert.True(log.IndexOf("machine: amplitude high") < log.IndexOf("machine: frequency 40 Hz"), log);
                Assert.Contains("machine: stop (no more datagrams)", log);
            }
        }

        [Fact]
        public void WithoutAMachineStartAndTrainingOpenThePairingHelp()
        {
            using (var phone = new Phone())
            {
                string output = phone.Run(phone.Owner().Concat(new[] { "tab Remote", "tap btn_player_start_normal.png", "tap okButton", "tap Pairing help", "tap okButton",
                    "tab Training", "row 0", "tap okButton" }).ToArray());
                Assert.Contains("== modal PairingInstructionsPage", After(output, "tap btn_player_start_normal.png"));
                Assert.Contains("== RemoteTabPage", After(output, "tap okButton"));
                Assert.Contains("== modal PairingInstructionsPage", After(output, "tap Pairing help"));
                Assert.Contains("== PairingInstructionsPage", After(output, "row 0"));
                Assert.Contains("== VideoPlayerPage \"Modified swing rehearsal\"", output.Substring(output.LastIndexOf("> tap okButton")));
            }
        }

        [Fact]
        public void CommunicatorFindsTheMachineAndSendsCheckedControlDatagrams()
        {
            Environment.SetEnvironmentVariable("BELLERIA_MACHINE_ADDRESS", "127.0.0.1");
            using (var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 25020)))
            {
                peer.Client.ReceiveTimeout = 5000;
                IWifiCommunicator communicator = new BelleRia.Droid.AndroidWifiCommunicator();
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] request = peer.Receive(ref from);
                Assert.Equal(26, request.Length);
                Assert.False(communicator.IsConnected());

                byte[] reply = (byte[])request.Clone();
                reply[20] = 9;
                peer.Send(reply, reply.Length, from);
                var clock = Stopwatch.StartNew();
                while (!communicator.IsConnected() && clock.Elapsed < TimeSpan.FromSeconds(5))
                    Thread.Sleep(20);
                Assert.True(communicator.IsConnected());

                communicator.SetValues(true, 1, 35, 125);
                byte[] first = ReceiveControl(peer);
                Assert.Equal(new byte[] { 0, 0, 0, 35, 0 }, first.Skip(20).Take(5).ToArray());
                Assert.InRange(first[25], 4, 5); // 125 s left, counted down from 60 on this machine's address
                Assert.Equal(9, first[27]);
                byte checksum = 0;
                for (int i = 19; i <= 27; i++) checksum ^= first[i];
                Assert.Equal(checksum, first[28]);

                communicator.SetAmplitude(0);
                Assert.Equal(1, ReceiveControl(peer)[22]);
                byte[] next = ReceiveControl(peer);
                Assert.Equal(1, next[20]);

                communicator.StopCommunicationThread();
                Thread.Sleep(1000);
                peer.Client.ReceiveTimeout = 1500;
                while (peer.Available > 0) peer.Receive(ref from);
                Assert.Throws<SocketException>(() => peer.Receive(ref from));
            }
        }

        static byte[] ReceiveControl(UdpClient peer)
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            byte[] datagram;
            do datagram = peer.Receive(ref from); while (datagram.Length != 29);
            return datagram;
        }
    }
}
