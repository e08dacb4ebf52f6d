using System.Linq;
using System.Text;
using Xunit;
using static BelleRia.Tests.Phone;

namespace BelleRia.Tests
{
    public class TrainingTests
    {
        /// <summary>
        /// The machine has to be listening before Run starts, because the phone talks to it during
        /// that same run. Owner also seeds the backend records that the login needs.
        /// </summary>
        static string Train(Phone phone, StringBuilder machine, params string[] commands)
        {
            phone.StartMachine(machine);
            return phone.Run(phone.Owner().Concat(commands).ToArray());
        }

        [Fact]
        public void TrainingTabPagesProtocolsAndTheSessionButtonsStopOrContinue()
        {
            var machine = new StringBuilder();
            using (var phone = new Phone())
            {
                // After matches a command exactly, up to its line end, so "back" finds only the
                // bare back command and never "tap backButton".
                string output = Train(phone, machine, "tap backButton", "tap forwardButton", "tap forwardButton", "tap forwardButton", "tap backButton",
                    "row 1", "back", "tap continueBtn", "back", "tap stopBtn", "tap finishButton");
                // After returns the first run of a command together with the command that follows
                // it. This window therefore spans the first back tap and the first forward tap.
                Assert.Contains("image headerImage [Prepare.png]", After(output, "tap backButton"));
                Assert.Contains("image headerImage [Golf_Swing_1.png]", After(output, "tap forwardButton"));
                // The first forward window also holds the second forward tap. That is where the
                // protocol page with the squat rows appears.
                Assert.Contains("row 1: image [v_21_Squat_Matrix_Two_Follow_Through_Male.png] label \"Squat matrix two, follow-through\" label \"45s\"", After(output, "tap forwardButton"));
                // Substring from the last run of the command to the end of the output, since After
                // would return the first run.
                Assert.Contains("image headerImage [Recover.png]", output.Substring(output.LastIndexOf("> tap forwardButton")));
                Assert.Contains("image headerImage [Golf_Swing_1.png]", output.Substring(output.LastIndexOf("> tap backButton")));
                Assert.Contains("== VideoPlayerPage \"Squat matrix two, follow-through\"", After(output, "row 1"));
                // Coming back from the video shows the session's stop button. Continue then
                // returns to the same video, and stop opens the results modal.
                Assert.Contains("button stopBtn \"Stop training\"", After(output, "back"));
                Assert.Contains("== VideoPlayerPage \"Squat matrix two, follow-through\"", After(output, "tap continueBtn"));
                Assert.Contains("== modal ResultsPage", After(output, "tap stopBtn"));
                Assert.DoesNotContain("button stopBtn", After(output, "tap finishButton"));
                // The whole machine log is searched, since row 1 is the only exercise started in
                // this run.
                Assert.Contains("machine: start, amplitude high, frequency 38 Hz, timer 44 s", machine.ToString());
            }
        }

        [Fact]
        public void VideoRunsTheMachineStopsItOnPauseAndGoesOnToTheBreak()
        {
            var machine = new StringBuilder();
            using (var phone = new Phone())
            {
                // Playing row 0 sends a start to the machine, pause sends a stop, and play sends a
                // start again. The final wait outlasts the video, so the page moves on to the
                // break.
                string output = Train(phone, machine, "row 0", "pause", "wait 2.5", "play", "wait 6");
                Assert.Contains("orientation: FullSensor", After(output, "row 0"));
                Assert.Contains("video videoPlayer content://belleRia.droid.zipfilecontentprovider/v_3_Modified_Swing_Rehearsal_Male.mp4 playing", After(output, "row 0"));
                Assert.Contains("toolbar \"Settings\"", After(output, "row 0"));
                string log = machine.ToString();
                // Each IndexOf starts from the previous match, so the three log lines must come in
                // this order: start, stop, start.
                int start = log.IndexOf("machine: start, amplitude low, frequency 30 Hz, timer 29 s");
                int stop = log.IndexOf("machine: stop", start);
                Assert.True(start >= 0 && stop > start && log.IndexOf("machine: start", stop) > stop, log);
                // The break page names the next movement in the list.
                Assert.Contains("== VideoAutoplayPage", After(output, "wait 6"));
                Assert.Contains("label movement \"3D hip mobility, right\"", After(output, "wait 6"));
            }
        }

        [Fact]
        public void RemoteSettingsChangeTheMachineLiveSaveForTheSessionAndReset()
        {
            var machine = new StringBuilder();
            using (var phone = new Phone())
            {
                // The settings are changed and saved on the first video. After the forward tap,
                // the settings page is opened again and reset.
                string output = Train(phone, machine, "row 0", "toolbar Settings", "tap ampButton", "slide freqSlider 33", "tap btn_save_normal.png",
                    "wait 4", "tap btn_training_player_forward_normal.png", "toolbar Settings", "tap btn_reset2_normal.png", "wait 1");
                Assert.Contains("== VideoRemotePage", After(output, "toolbar Settings"));
                Assert.Contains("== VideoPlayerPage", After(output, "tap btn_save_normal.png"));
                string log = machine.ToString();
                // The amplitude and frequency changes reach the machine live, amplitude first,
                // before any new start.
                int live = log.IndexOf("machine: amplitude high");
                Assert.True(live > 0 && log.IndexOf("machine: frequency 33 Hz") > live, log);
                // A start logged after the live change still carries high amplitude and 33 Hz, so
                // the saved settings last into the next exercise.
                Assert.Contains("machine: start, amplitude high, frequency 33 Hz", log.Substring(live));
                // Reset puts back low amplitude, and 35 Hz on the exercise the forward tap
                // reached.
                int reset = log.LastIndexOf("machine: amplitude low");
                Assert.True(reset > live && log.IndexOf("machine: frequency 35 Hz", live) > 0, log);
            }
        }

        [Fact]
        public void BreakCountsDownAndGoesBackSkipsOrStops()
        {
            var machine = new StringBuilder();
            using (var phone = new Phone())
            {
                // The first wait reaches the break and back returns to the video. Then two waits
                // go through the video and the break to the next exercise, and the stop tap ends
                // the session from there.
                string output = Train(phone, machine, "row 0", "wait 6", "tap btn_training_player_back_normal.png", "wait 6", "wait 11",
                    "wait 5.5", "tap btn_training_player_stop_normal.png");
                // This window spans the first "wait 6" and the back tap, so the countdown label
                // shows on the break page.
                Assert.Contains("label timer \"", After(output, "wait 6"));
                Assert.Contains("== VideoPlayerPage \"Modified swing rehearsal\"", After(output, "tap btn_training_player_back_normal.png"));
                // Going back keeps the full-sensor orientation of the video page.
                Assert.DoesNotContain("orientation: Portrait", After(output, "tap btn_training_player_back_normal.png"));
                // The "wait 11" window also covers the following "wait 5.5".
                Assert.Contains("== VideoPlayerPage \"3D hip mobility, right\"", After(output, "wait 11"));
                Assert.Contains("== TrainingPage", After(output, "tap btn_training_player_stop_normal.png"));
            }
        }

        [Fact]
        public void LastExerciseEndsTheSessionWithItsResults()
        {
            var machine = new StringBuilder();
            using (var phone = new Phone())
            {
                // Row 2 is the last exercise, so when its video ends the results open instead of a
                // break.
                string output = Train(phone, machine, "row 2", "wait 7", "tap finishButton");
                string results = After(output, "wait 7");
                Assert.Contains("== modal ResultsPage", results);
                // Calories and training time share one label; the two checks match its start and
                // its end.
                Assert.Contains("label resultText \"Calories burned: 2 kCal", results);
                Assert.Contains("Training time: 00:30\"", results);
                Assert.Contains("row 0: image [v_7_3D_Hip_Mobility_Club_For_Balance_Left_Male.png] label \"3D hip mobility, left\" label \"30s\"", results);
                Assert.Contains("== TrainingPage", After(output, "tap finishButton"));
            }
        }
    }
}
