/*
 * Keeps the remote's settings (running flag, amplitude, frequency and session time in seconds) in
 * fields and sends them through App.wifiCommunicator. Start sends every value in one call, Stop
 * sends only the running flag, and each control sends its own value as it changes. The amplitude,
 * frequency and time handlers send without first checking the connection. Start and Stop open the
 * pairing instructions when there is no connection, and the screen stays on while the page is
 * shown.
 */
using System;
using System.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelleRia.Properties;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteTabPage : ContentPage
    {
        bool running;
        /// <summary>
        /// time is in seconds and is computed from a slider step index as timeMin plus index times
        /// timeStep.
        /// </summary>
        int amplitude, frequency, time, timeStep = 15, timeMin = 30, timeMax = 540;

        public RemoteTabPage()
        {
            InitializeComponent();
            // The labels are written from the defaults here, so the controls must already exist,
            // which is why this runs after InitializeComponent.
            SetDefaultValues();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DeviceDisplay.KeepScreenOn = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DeviceDisplay.KeepScreenOn = false;
        }

        void SetDefaultValues()
        {
            running = false;
            amplitude = 0;
            frequency = 30;
            time = timeMin;

            // Whole minutes and leftover seconds, with no zero padding: 30 shows as 0m30s and 60
            // as 1m0s.
            int min = time / 60;
            int sec = time % 60;

            ResourceManager rm = BelleRia.Properties.Resources.ResourceManager;
            timeLabel.Text = rm.GetString("Time") + ": " + min.ToString() + "m" + sec.ToString() + "s";
            frequencyLabel.Text = rm.GetString("Frequency") + ": " + frequency.ToString() + " Hz";
        }

        void OnStartButtonClicked(object sender, EventArgs e)
        {
            if (App.wifiCommunicator.IsConnected())
            {
                running = true;
                // All four values are sent together, so the device gets the current amplitude,
                // frequency and time even if they were changed before a connection existed.
                App.wifiCommunicator.SetValues(running, amplitude, frequency, time);
            }
            else
            {
                // Launch pairing help
                Navigation.PushModalAsync(new PairingInstructionsPage());
            }
        }

        void OnStopButtonClicked(object sender, EventArgs e)
        {
            if (App.wifiCommunicator.IsConnected())
            {
                running = false;
                // Only the running flag is sent, so the other settings stay as they were for the
                // next Start.
                App.wifiCommunicator.SetRunning(running);
            }
            else
            {
                // Launch pairing help
                Navigation.PushModalAsync(new PairingInstructionsPage());
            }
        }

        void OnAmplitudeButtonClicked(object sender, EventArgs e)
        {
            // Toggle amplitude between low (0) and high (1)
            amplitude = 1 - amplitude;

            App.wifiCommunicator.SetAmplitude(amplitude);

            // Update the graphic
            ImageButton amplitudeButton = (ImageButton)sender;
            // The image shows which of low or high is active, so it must follow the toggled value,
            // not the old one.
            amplitudeButton.Source = amplitude == 1 ? "btn_settings_low_high_low_deactive_high_active.png" : "btn_settings_low_high_low_active_high_deactive.png";
        }

        void OnFrequencySliderValueChanged(object sender, EventArgs e)
        {
            // Make sure the value is an integer
            frequency = (int)((Slider)sender).Value;

            // Update slider
            freqSlider.Value = frequency;

            // Update label
            ResourceManager rm = BelleRia.Properties.Resources.ResourceManager;
            frequencyLabel.Text = rm.GetString("Frequency") + ": " + frequency.ToString() + " Hz";

            App.wifiCommunicator.SetFrequency(frequency);
        }

        void OnTimeSliderValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Make sure the value is an integer
            int stepIndex = (int)Math.Round(e.NewValue);

            // Update slider
            timeSlider.Value = stepIndex;

            ResourceManager rm = BelleRia.Properties.Resources.ResourceManager;
            // Each slider step adds 15 seconds to the 30 second minimum, so step 4 gives 30 + 60 =
            // 90 seconds, shown as 1m30s.
            time = timeMin + stepIndex * timeStep;

            // Update label
            int min = time / 60;
            int sec = time % 60;
            timeLabel.Text = rm.GetString("Time") + ": " + min.ToString() + "m" + sec.ToString() + "s";

            App.wifiCommunicator.SetTime(time);
        }

        void OnPairingHelpButtonClicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new PairingInstructionsPage());
        }
    }
}
