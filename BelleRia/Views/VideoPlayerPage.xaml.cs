using BelleRia.Classes;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPlayerPage : ContentPage
    {
        bool hasStarted = false;
        bool continueAllowingLandscape;
        bool videoFinished;
        bool openingRemoteSettings;
        bool initialSettingsApplied;
        Exercise exercise;
        Task videoEndListener;

        public VideoPlayerPage(Exercise ex)
        {
            this.InitializeComponent();

            exercise = ex;

            // Correct video for sex

            string sex = Preferences.Get("Sex", 0) == 1 ? "Female" : "Male";
            // Preference "Sex" equal to 1 picks the female file; any other value picks the male
            // one.
            string fileName = Preferences.Get("Sex", 0) == 1 ? exercise.FileNameFemale : exercise.FileNameMale;

            // iOS needs the folder path by sex, while Android takes the bare file name; other
            // platforms leave Path unset.
            if (Device.RuntimePlatform == Device.iOS)
                videoSource.Path = "MovieData/" + sex + "/" + fileName;

            else if (Device.RuntimePlatform == Device.Android)
                videoSource.Path = fileName;

            if (Preferences.Get("LoggedIn", false))
                AddRCSettingsIcon();

            Title = exercise.Movement;

            continueAllowingLandscape = false;
            videoFinished = false;
            openingRemoteSettings = false;
            initialSettingsApplied = false;

            BeginExercise();
            WaitForVideoEnd();
        }

        /// <summary>
        /// Add the remote control settings icon to the toolbar.
        /// </summary>
        private void AddRCSettingsIcon()
        {
            var button = new ToolbarItem
            {
                IconImageSource = "icn_tabbar_inactive_remotecontrol.png",
                Text = "Settings",
                Command = new Command(ShowRCSettingsPage)
            };

            ToolbarItems.Add(button);
        }

        /// <summary>
        /// Set up everything for the exercise.
        /// </summary>
        private void BeginExercise()
        {
            if (Preferences.Get("LoggedIn", false))
            {
                UpdateMachineSettings(true);
                // Reuses the session started by an earlier exercise; a new one is created only for
                // the first.
                SessionManager.instance = SessionManager.instance ?? new SessionManager();
                SessionManager.instance.StartNewExercise(exercise);
            }
        }

        /// <summary>
        /// Sets the machines settings to the settings indicated in the exercise class.
        /// Overwrites these settings if customized by user through the remote settings page.
        /// </summary>
        /// <param name="machineRunning">Whether the machine must run or not.</param>
        private void UpdateMachineSettings(bool machineRunning)
        {
            if (!Preferences.Get("LoggedIn", false))
                return;

            if (machineRunning)
            {
                // Any amplitude other than "low" maps to 1.
                int amplitude = exercise.Amplitude == "low" ? 0 : 1;
                int frequency = exercise.Frequency;

                // Values the user chose on the remote settings page replace the exercise defaults.
                if (SessionManager.instance.CustomSettings)
                {
                    amplitude = SessionManager.instance.CustomAmplitude;
                    frequency = SessionManager.instance.CustomFrequency;
                }

                App.wifiCommunicator.SetAmplitude(amplitude);
                App.wifiCommunicator.SetFrequency(frequency);

                // Time and start are sent once per page, so the constructor and each OnAppearing
                // do not restart the machine's timer.
                if (!initialSettingsApplied)
                {
                    App.wifiCommunicator.SetTime(exercise.Duration);
                    App.wifiCommunicator.SetRunning(machineRunning);

                    initialSettingsApplied = true;
                }
            }

            else
            {
                // Stopping the machine here means ending its communication thread, not sending a
                // stop command.
                App.wifiCommunicator.StopCommunicationThread();
            }
        }

        /// <summary>
        /// Cleanup the exercise.
        /// Either continue to a next exercise or end the session.
        /// </summary>
        private void EndExercise()
        {
            if (Preferences.Get("LoggedIn", false))
            {
                App.wifiCommunicator.StopCommunicationThread();
                SessionManager.instance.EndCurrentExercise();

                if (exercise.NextExercise != null)
                {
                    // Keeps landscape allowed when this page disappears on the way to the next
                    // exercise.
                    continueAllowingLandscape = true;
                    Navigation.PushAsync(new VideoAutoplayPage(exercise, exercise.NextExercise));
                }
                else
                {
                    SessionManager.instance.EndCurrentSession();
                    Navigation.PushModalAsync(new ResultsPage());
                }
            }

            // This page is removed in every case, so going back never returns to a finished video.
            Navigation.RemovePage(this);
        }

        /// <summary>
        /// Designate a background thread to wait for the end of the video.
        /// </summary>
        private void WaitForVideoEnd()
        {
            // Set a background task listener that waits for the end of the video
            if (videoEndListener != null && !videoEndListener.IsCompleted)
                return; // already running
            
            // The loop runs off the main thread and reads the player's state every 20 ms;
            // EndExercise must go back through the main thread because it navigates.
            videoEndListener = Task.Run(async () =>
            {
                bool aboutToFinish = false;

                // Sometimes the players status is not ready yet because TimeToEnd is empty.
                // Crucial for avoiding errors in some other places.
                while (videoPlayer.Status == FormsVideoLibrary.VideoStatus.NotReady)
                    await Task.Delay(20);

                // check if video is finished or about to finish
                while (!videoFinished)
                {
                    // Within the last second the end check also accepts a sudden jump of TimeToEnd
                    // above one second, so a player that resets its position on completion still
                    // counts as finished.
                    if (videoPlayer.TimeToEnd.TotalMilliseconds < 1000)
                        aboutToFinish = true;

                    // check if video is paused or resumed
                    if (videoPlayer.Status == FormsVideoLibrary.VideoStatus.Paused)
                    {
                        // SetRunning is sent only when the play state changes, not on every 20 ms
                        // poll.
                        if (hasStarted)
                        {
                            hasStarted = false;
                            App.wifiCommunicator?.SetRunning(false);
                        }
                    }

                    else if (videoPlayer.Status == FormsVideoLibrary.VideoStatus.Playing)
                    {
                        if (!hasStarted)
                        {
                            hasStarted = true;
                            App.wifiCommunicator?.SetRunning(true);
                        }
                    }

                    // check if video has ended
                    if (videoPlayer.TimeToEnd.TotalMilliseconds < 50 ||
                        (aboutToFinish && videoPlayer.TimeToEnd.TotalMilliseconds > 1000) )
                    {
                        // Set before the main-thread call so the loop stops at once and
                        // EndExercise is queued only once.
                        videoFinished = true;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            EndExercise();
                        });
                    }

                    await Task.Delay(20);
                }
            });
        }

        #region iOS Handling

        /// <summary>
        /// As the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Returning from the remote settings page clears the flag, so a later disappearance
            // stops the machine again.
            openingRemoteSettings = false;

            // Clearing videoFinished lets a new listener run when the page reappears;
            // WaitForVideoEnd skips starting one while the old task is still running.
            videoFinished = false;

            WaitForVideoEnd();
            // Once initialSettingsApplied is set, this only resends amplitude and frequency,
            // picking up values changed on the remote settings page.
            UpdateMachineSettings(true);

            MessagingCenter.Send(this, "allowLandScapePortrait");
        }

        /// <summary>
        /// As the page disappears.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // The remote settings page covers this one, but the machine must keep running while
            // the user adjusts it.
            if (!openingRemoteSettings)
                UpdateMachineSettings(false);

            // Set only when moving to the next exercise, so the next page keeps landscape allowed.
            if (!continueAllowingLandscape)
                MessagingCenter.Send(this, "preventLandScape");
        }

        /// <summary>
        /// Set machine to stop on backbutton press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            UpdateMachineSettings(false);

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Go to the remote control settings page.
        /// </summary>
        private void ShowRCSettingsPage()
        {
            // Stops OnDisappearing from halting the machine while the settings page is open.
            openingRemoteSettings = true;

            // The page receives both the exercise defaults and the current values, so it can show
            // both.
            int initAmplitude = exercise.Amplitude == "low" ? 0 : 1;
            int frequency = exercise.Frequency;
            int amplitude = initAmplitude;

            if (SessionManager.instance.CustomSettings)
            {
                frequency = SessionManager.instance.CustomFrequency;
                amplitude = SessionManager.instance.CustomAmplitude;
            }

            Navigation.PushAsync( new VideoRemotePage(initAmplitude, amplitude, exercise.Frequency, frequency) );
        }

        #endregion
    }
}
