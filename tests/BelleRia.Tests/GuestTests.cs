/*
 * Checks guest mode from the login screen: the guest alert and page, the website view and the way
 * back from it, and the trial training list, in which only the first exercise plays. One Run
 * executes the whole script, and each assertion reads the part of the transcript that follows the
 * command causing it.
 */
using Xunit;
using static BelleRia.Tests.Phone;

namespace BelleRia.Tests
{
    public class GuestTests
    {
        [Fact]
        public void GuestSeesWebsiteAndTrialListWithOnlyTheFirstExercisePlayable()
        {
            using (var phone = new Phone())
            {
                string output = phone.Run("tap Guest mode", "tap Visit our website", "tap Back", "tap Trial training", "row 1", "row 0", "wait 7");
                Assert.Contains("alert: Guest mode", After(output, "tap Guest mode"));
                Assert.Contains("== GuestModePage", After(output, "tap Guest mode"));
                // The web line must name the site address followed by Failure, and the WebViewPage
                // still appears.
                Assert.Contains("web: https://golfsite.example/golf-eng Failure", After(output, "tap Visit our website"));
                Assert.Contains("== WebViewPage", After(output, "tap Visit our website"));
                Assert.Contains("== GuestModePage", After(output, "tap Back"));

                string list = After(output, "tap Trial training");
                Assert.Contains("row 0: image [v_3_Modified_Swing_Rehearsal_Male.png] label \"Modified swing rehearsal\" label \"30s\"", list);
                Assert.Contains("row 1: image [thumbnail_locked.png] label \"3D hip mobility, right\"", list);
                Assert.Contains("row 2: image [thumbnail_locked.png]", list);
                // Tapping a locked row only raises an alert. The first row plays its video, and
                // after seven seconds the transcript shows the training page.
                Assert.Contains("alert: Locked", After(output, "row 1"));
                Assert.Contains("video videoPlayer content://belleRia.droid.zipfilecontentprovider/v_3_Modified_Swing_Rehearsal_Male.mp4 playing", After(output, "row 0"));
                Assert.Contains("== TrainingPage", After(output, "wait 7"));
            }
        }
    }
}
