using System;
using System.Threading.Tasks;
using BelleRia.Classes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoAutoplayPage : ContentPage
    {
        private bool stopped;
        private bool continueAllowingLandscape; //Allow landscape for the next page (Video Autoplay or Video Play)

        private double currentTime;
        private double targetTime;

        private Exercise nextExercise;

        private Exercise prevExercise;

        public VideoAutoplayPage(Exercise _prevExercise, Exercise _nextExercise)
        {
            InitializeComponent();

            continueAllowingLandscape = false;

            nextExercise = _nextExercise;
            prevExercise = _prevExercise;

            movement.Text = nextExercise.Movement;
            thumbnail.Source = nextExercise.Thumbnail;

            timer.Text = "10s";

            TrackTransitionTime();
        }

        private void OnStopButtonClicked(object sender, EventArgs e)
        {
            stopped = true;

            Navigation.RemovePage(this);
        }

        private async void OnBackButtonClicked(object sender, EventArgs e)
        {
            stopped = true;

            // The previous video keeps landscape, as the next one does in StartNextVideo.
            continueAllowingLandscape = true;

            await Navigation.PushAsync(new VideoPlayerPage(prevExercise));
            Navigation.RemovePage(this);
        }

        private async void OnSkipButtonClicked(object sender, EventArgs e)
        {
            StartNextVideo();
        }

        private void TrackTransitionTime()
        {
            // Wall-clock seconds as a double; the countdown runs against this wall clock, so
            // the target is 10 seconds from page construction.
            currentTime = DateTime.UtcNow.Ticks / (double)TimeSpan.TicksPerSecond;
            targetTime = currentTime + 10;

            Task.Run(() =>
            {
                // Busy loop with no delay: it re-reads the clock and queues a label update on
                // every pass until the target is reached or a button sets stopped.
                while (currentTime < targetTime && !stopped)
                {
                    currentTime = DateTime.UtcNow.Ticks / (double)TimeSpan.TicksPerSecond;

                    // Rounds up so the label reads 10s down to 1s, e.g. 9.2 seconds left shows
                    // "10s".
                    string timeDisplay = Math.Ceiling(targetTime - currentTime).ToString() + "s";

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        timer.Text = timeDisplay;
                    });
                }

                // Only an uninterrupted countdown advances; stop, back and skip all set stopped
                // first.
                if (!stopped)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // A stop, back or skip tapped before this runs has already left the page.
                        if (!stopped)
                            StartNextVideo();
                    });
                }
            });
        }

        private void StartNextVideo()
        {
            // Halts the countdown loop so a skip does not also trigger the automatic advance.
            stopped = true;
            // The next video keeps landscape, so OnDisappearing must not send "preventLandScape".
            continueAllowingLandscape = true;

            Navigation.PushAsync(new VideoPlayerPage(nextExercise));
            Navigation.RemovePage(this);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Send(this, "allowLandScapePortrait");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stop leaves this false, which returns the app to portrait.
            if (!continueAllowingLandscape)
            {
                //Show only Portrait
                MessagingCenter.Send(this, "preventLandScape");
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The thumbnail shows only in portrait.
            thumbnail.IsVisible = width < height;
        }
    }
}
