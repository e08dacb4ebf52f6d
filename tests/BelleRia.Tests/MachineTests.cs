/*
 * Exercises the Remote tab and the link to the machine. StartMachine writes the machine's received
 * commands into the given StringBuilder. Without a machine, starting or opening a training shows
 * pairing help instead. The third test runs its own UDP peer on loopback port 25020 in a
 * background thread and records each datagram with its arrival time. It then checks the 29-byte
 * control datagrams for content, checksum, timing and a single sending loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
            {
                phone.StartMachine(machine);
                string output = phone.Run(phone.Owner().Concat(new[] { "wait 1", "tab Remote", "slide freqSlider 36.7", "slide timeSlider 34", "slide timeSlider 1",
                    "tap btn_player_start_normal.png", "tap btn_settings_low_high_low_active_high_deactive.png", "slide freqSlider 40", "wait 1", "tap btn_player_stop_normal.png", "wait 2.5" }).ToArray());
                Assert.Contains("*Remote [icn_tabbar_active_remoteconrtrol.png]", After(output, "tab Remote"));
                // The frequency label drops the fraction, so 36.7 shows as 36 Hz.
                Assert.Contains("label frequencyLabel \"Frequency: 36 Hz\"", After(output, "slide freqSlider 36.7"));
                Assert.Contains("label timeLabel \"Time: 9m0s\"", After(output, "slide timeSlider 34"));
                Assert.Contains("label timeLabel \"Time: 0m45s\"", After(output, "slide timeSlider 1"));
                Assert.Contains("imagebutton [btn_settings_low_high_low_deactive_high_active.png]", After(output, "tap btn_settings_low_high_low_active_high_deactive.png"));
                string log = machine.ToString();
                // The start command carries the low amplitude and the 36 Hz set before it.
                Assert.Contains("machine: start, amplitude low, frequency 36 Hz, timer 44 s", log);
                // The amplitude switch must reach the machine before the later frequency change,
                // in tap order.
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
                // Without a machine, start opens the pairing help as a modal and OK returns to the
                // Remote tab. From Training the help is pushed as a page, and its OK goes on to
                // the video player.
                Assert.Contains("== modal PairingInstructionsPage", After(output, "tap btn_player_start_normal.png"));
                Assert.Contains("== RemoteTabPage", After(output, "tap okButton"));
                Assert.Contains("== modal PairingInstructionsPage", After(output, "tap Pairing help"));
                Assert.Contains("== PairingInstructionsPage", After(output, "row 0"));
                // LastIndexOf picks the final OK, the one on the help page opened from Training.
                Assert.Contains("== VideoPlayerPage \"Modified swing rehearsal\"", output.Substring(output.LastIndexOf("> tap okButton")));
            }
        }

        [Fact]
        public void CommunicatorFindsTheMachineAndSendsCheckedControlDatagrams()
        {
            var datagrams = new List<(DateTime time, byte[] data)>();
            using (var phone = new Phone())
            using (var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 25020)))
            {
                var machine = new Thread(() =>
                {
                    try
                    {
                        // The loop runs until the peer is disposed at the end of the using block.
                        // Receive then throws, and the catches below end the thread.
                        while (true)
                        {
                            var from = new IPEndPoint(IPAddress.Any, 0);
                            byte[] d = peer.Receive(ref from);
                            // The list is shared with the test thread, so every access takes its
                            // lock.
                            lock (datagrams) datagrams.Add((DateTime.UtcNow, d));
                            // A 26-byte datagram with 254 at index 19 is echoed to its sender with
                            // index 20 set to 9, and byte 27 of the control datagrams must later
                            // carry that 9.
                            if (d.Length == 26 && d[19] == 254)
                            {
                                d[20] = 9;
                                peer.Send(d, d.Length, from);
                            }
                        }
                    }
                    catch (ObjectDisposedException) { }
                    catch (SocketException) { }
                }) { IsBackground = true };
                // As a background thread it cannot keep the test process alive while Receive is
                // still blocking.
                machine.Start();

                phone.Run(phone.Owner().Concat(new[] { "tab Remote", "slide timeSlider 6", "tap btn_player_start_normal.png", "wait 1",
                    "tap btn_settings_low_high_low_active_high_deactive.png", "wait 1", "tap btn_player_start_normal.png", "wait 2", "tap btn_player_stop_normal.png", "wait 2.5" }).ToArray());

                List<(DateTime time, byte[] data)> control;
                // Only 29-byte datagrams count as control, and at least one 26-byte datagram must
                // have arrived as well.
                lock (datagrams) control = datagrams.Where(d => d.data.Length == 29).ToList();
                Assert.True(datagrams.Count(d => d.data.Length == 26) >= 1);
                byte[] first = control.First().data;
                Assert.Equal(new byte[] { 0, 0, 1, 30, 0 }, first.Skip(20).Take(5).ToArray());
                Assert.InRange(first[25], 58, 60); // 120 s counted down from 60 on this machine's address
                Assert.Equal(9, first[27]);
                // In every control datagram, byte 28 must equal the XOR of bytes 19 through 27.
                Assert.All(control, d => Assert.Equal(d.data.Skip(19).Take(9).Aggregate((a, b) => (byte)(a ^ b)), d.data[28]));
                Assert.Contains(control, d => d.data[20] == 1 && d.data[22] == 0);
                // Stop followed by 2.5 s of waiting must leave at least 1.5 s without control
                // datagrams.
                Assert.True(DateTime.UtcNow - control.Last().time > TimeSpan.FromSeconds(1.5), "datagrams went on after stop");
                // A second start leaves one sending loop: updates keep their 0.9 s pace.
                Assert.Equal(2, control.Count(d => d.data[20] == 0));
                // Zip pairs each control datagram with the one before it. Consecutive datagrams
                // with 1 at index 20 must stay more than 0.6 s apart, which two loops sending at
                // once would break.
                Assert.All(control.Skip(1).Zip(control, (d, before) => (d, before)).Where(p => p.d.data[20] == 1 && p.before.data[20] == 1),
                    p => Assert.True(p.d.time - p.before.time > TimeSpan.FromSeconds(0.6), "two loops sending"));
            }
        }
    }
}
