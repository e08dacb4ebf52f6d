/*
 * A Xamarin.Forms page that hides its navigation bar on Android and, from two click handlers,
 * pushes either a web view page or a training page onto the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestModePage : ContentPage
    {
        public GuestModePage()
        {
            InitializeComponent();
            // Only Android drops the bar, and other platforms keep it.
            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasNavigationBar (this, false);
        }

        async void OnWebsiteButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new WebViewPage());
		}

		async void OnGuestModeButtonClicked(object sender, EventArgs e)
		{
            await Navigation.PushAsync(new TrainingPage("Prepare"));
		}
    }
}
