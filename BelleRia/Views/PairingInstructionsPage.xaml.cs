/*
 * Shows pairing instructions, then on OK either dismisses the modal page or swaps this page for a
 * given video page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PairingInstructionsPage : ContentPage
    {
        private VideoPlayerPage selectedVideoPage;

        public PairingInstructionsPage(VideoPlayerPage _selectedVideoPage)
        {
            InitializeComponent();
            selectedVideoPage = _selectedVideoPage;
            okButton.CornerRadius = Device.RuntimePlatform == "Android" ? 25 : 22;
        }

        /// <summary>
        /// Passes null, so OK dismisses the modal page rather than opening a video.
        /// </summary>
        public PairingInstructionsPage() : this(null)
        {

        }

        private async void OnOkButtonClicked(object sender, EventArgs e)
        {
            if (selectedVideoPage == null)
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                await Navigation.PushAsync(selectedVideoPage);
                // Removed after the push so that going back from the video skips these
                // instructions.
                Navigation.RemovePage(this);
            }
        }
    }
}
