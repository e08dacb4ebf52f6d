/*
 * Tests parts of the app apart from the phone script. Email and circular-range helpers are checked
 * against fixed cases, and session totals are checked after two exercises. Every training video
 * must be served by the content provider. The Java binding must drive a UDP peer that stands in
 * for the machine.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.App;
using BelleRia.Classes;
using Com.Java.Libwifiudpdatagram;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xunit;

namespace BelleRia.Tests
{
    public class UnitTests
    {
        /// <summary>
        /// Surrounding spaces are accepted, while a one-letter ending, a doubled "@" or doubled
        /// dots, a missing ending and an empty string are rejected.
        /// </summary>
        [Theory]
        [InlineData("a.b@mail.com", true)]
        [InlineData(" a@mail.com ", true)]
        [InlineData("a@mail.c", false)]
        [InlineData("a@@mail.com", false)]
        [InlineData("a..b@mail.com", false)]
        [InlineData("a@mail", false)]
        [InlineData("", false)]
        public void EmailFormat(string email, bool valid)
        {
            Assert.Equal(valid, Utils.ValidEmailFormat(email));
        }

        /// <summary>
        /// Values wrap with period max minus min, and max itself wraps. For example, 13 in 0..12
        /// gives 1, -1 gives 11, 12 gives 0, and 5 in 3..6 stays 5.
        /// </summary>
        [Theory]
        [InlineData(13, 0, 12, 1)]
        [InlineData(-1, 0, 12, 11)]
        [InlineData(12, 0, 12, 0)]
        [InlineData(5, 3, 6, 5)]
        public void CircularClamp(int value, int min, int max, int expected)
        {
            Assert.Equal(expected, Utils.ClampToCircularRange(value, min, max));
        }

        [Fact]
        public void SessionTotalsComeFromTheExercisesTrainedAndCustomSettingsLastTheSession()
        {
            // A fresh preferences file holds the weight read for the calorie count.
            Environment.SetEnvironmentVariable("BELLERIA_PREFERENCES", Path.GetTempFileName());
            Preferences.Set("Weight", 90);
            var first = new Exercise { Duration = 300 };
            var second = new Exercise { Duration = 600 };
            first.SetNextExercise(second);
            var session = new SessionManager();

            session.StartNewSession();
            session.StartNewExercise(first);
            session.ApplyCustomSettings(1, 38);
            session.EndCurrentExercise();
            Assert.Same(second, session.CurrentExercise);
            session.StartNewExercise(second);
            Assert.True(session.CustomSettings);
            session.EndCurrentExercise();
            session.EndCurrentSession();

            Assert.False(session.SessionInProgress);
            // 900 s is 300 plus 600, and it is the 0.25 h used for calories.
            Assert.Equal(900, session.TotalTrainingTime);
            Assert.Equal(90, session.TotalCalories); // 4 MET x 90 kg x 0.25 h
            Assert.Equal(new[] { first, second }, session.completedExercises);

            session.StartNewSession();
            Assert.False(session.CustomSettings);
            Assert.Equal(0, session.TotalCalories);
        }

        [Fact]
        public void ExpansionProviderServesEachVideoOfTheTrainingData()
        {
            // Walks up from the test output folder to the repository and reads the training list.
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "BelleRia", "TrainingData", "golf_movement_list.json"));
            var resolver = Application.Context.ContentResolver;
            foreach (Exercise exercise in JsonConvert.DeserializeObject<Exercise[]>(json))
                foreach (string file in new[] { exercise.FileNameMale, exercise.FileNameFemale })
                {
                    var descriptor = resolver.OpenAssetFileDescriptor(Android.Net.Uri.Parse("content://" + BelleRia.Droid.ZipFileContentProvider.ProviderAuthority + "/" + file), "r");
                    using (Stream video = descriptor.CreateInputStream())
                    {
                        // An MP4 file begins with a box whose type, "ftyp", sits in bytes 4 to 7.
                        var header = new byte[8];
                        video.ReadExactly(header);
                        Assert.Equal("ftyp", System.Text.Encoding.ASCII.GetString(header, 4, 4));
                    }
                }
            // A name that is not in the archive throws rather than giving an empty stream.
            Assert.Throws<FileNotFoundException>(() => resolver.OpenAssetFileDescriptor(Android.Net.Uri.Parse("content://" + BelleRia.Droid.ZipFileContentProvider.ProviderAuthority + "/missing.mp4"), "r"));
        }

        [Fact]
        public void BindingDrivesTheMachineThroughTheJavaLibrary()
        {
            using (var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)peer.Client.LocalEndPoint).Port;
                var helper = new WifiDatagramHelper(Application.Context, "127.0.0.1", port);
                Assert.True(BuildConfig.Debug);
                Assert.False(helper.ConnectedToMachine());

                var answering = new Thread(() =>
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request = peer.Receive(ref from);
                    // The peer echoes the helper's request with byte 20 set to 5. That reply makes
                    // ConnectedToMachine return true.
                    request[20] = 5;
                    peer.Send(request, request.Length, from);
                });
                while (peer.Available > 0) { var any = new IPEndPoint(IPAddress.Any, 0); peer.Receive(ref any); }
                answering.Start();
                Assert.True(helper.ConnectedToMachine());
                answering.Join();

                helper.SetTime(300);
                helper.SetFrequency(33);
                helper.SetAmplitude(0);
                helper.SetRunning(true);
                peer.Client.ReceiveTimeout = 3000;
                var sender = new IPEndPoint(IPAddress.Any, 0);
                byte[] start = peer.Receive(ref sender);
                // Bytes 24 and 25 hold 300 as 1×256+44. The frequency 33 is at byte 23.
                Assert.Equal(new byte[] { 1, 0, 0, 1, 33, 1, 44, 1, 5 }, start.Skip(19).Take(9).ToArray());
                // Byte 28 is the XOR of bytes 19 to 27.
                Assert.Equal(start.Skip(19).Take(9).Aggregate((a, b) => (byte)(a ^ b)), start[28]);

                helper.SetPaused(true);
                // Lets any packets already in flight arrive so they can be drained. An empty 1.5 s
                // receive afterwards shows that pausing stops the sending.
                Thread.Sleep(1000);
                while (peer.Available > 0) peer.Receive(ref sender);
                peer.Client.ReceiveTimeout = 1500;
                Assert.Throws<SocketException>(() => peer.Receive(ref sender));

                helper.SetPaused(false);
                peer.Client.ReceiveTimeout = 3000;
                byte[] resumed = peer.Receive(ref sender);
                Assert.Equal(0, resumed[20]);
                // Reads bytes 24 and 25 big-endian, allowing the timer to have counted down by at
                // most 3 s from 300.
                Assert.InRange(resumed[24] << 8 | resumed[25], 297, 300);
                helper.SetRunning(false);
            }
        }
    }
}
