/*
 * Lets the user adjust amplitude and frequency, sending each change to the device through
 * App.wifiCommunicator as soon as it is made. Save stores the current pair as custom settings in
 * SessionManager. Reset clears those settings and sends the defaults passed to the constructor.
 * Both then leave the page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelleRia.Classes;

namespace BelleRia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VideoRemotePage : ContentPage
	{

		/// <summary>
		/// The default values are kept only so that Reset can send them back.
		/// </summary>
		private int defAmplitude;
		private int amplitude;
		private int defFrequency;
		private int frequency;

		public VideoRemotePage(int defAmplitude, int amplitude, int defFrequency, int frequency)
		{
			InitializeComponent();
			this.defAmplitude = defAmplitude;
			this.amplitude = amplitude;
			this.defFrequency = defFrequency;
			this.frequency = frequency;
			
			// The image shows which of the two amplitude levels is active.
			ampButton.Source = amplitude == 1 ? "btn_settings_low_high_low_deactive_high_active.png" : "btn_settings_low_high_low_active_high_deactive.png";
			freqSlider.Value = frequency;
			frequencyLabel.Text = Properties.Resources.Frequency + ": " + frequency + " Hz";

		}

		private void OnSaveButtonClicked(object sender, EventArgs e)
		{
            SessionManager.instance.ApplyCustomSettings(amplitude, frequency);
			Navigation.PopAsync();
		}

		private void OnResetButtonClicked(object sender, EventArgs e)
		{
            SessionManager.instance.ClearCustomSettings();
			App.wifiCommunicator.SetFrequency(defFrequency);
			App.wifiCommunicator.SetAmplitude(defAmplitude);
			Navigation.PopAsync();
		}

		private void OnAmplitudeButtonClicked(object sender, EventArgs e)
		{
			// Flips the amplitude between 0 and 1, so 1 becomes 0.
			amplitude = 1 - amplitude;
			ampButton.Source = amplitude == 1 ? "btn_settings_low_high_low_deactive_high_active.png" : "btn_settings_low_high_low_active_high_deactive.png";
			App.wifiCommunicator.SetAmplitude(amplitude);
		}
		private void OnFrequencySliderValueChanged(object sender, EventArgs e)
		{
			// The cast truncates, so 12.7 becomes 12. Writing it back snaps the slider to that
			// whole number.
			frequency = (int)((Slider)sender).Value;
			freqSlider.Value = frequency;
			frequencyLabel.Text = Properties.Resources.Frequency + ": " + frequency + " Hz";
			App.wifiCommunicator.SetFrequency(frequency);

		}
	}
}
