using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelleRia.Properties;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsPage : ContentPage
    {
        public TermsPage(bool displayAgreeButton = true)
        {
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasNavigationBar(this, false);
            // Hiding and disabling come from one value, so the agree button is either shown and
            // usable or hidden and inert.
            agreeButton.IsEnabled = agreeButton.IsVisible = displayAgreeButton;
            agreeButton.CornerRadius = Device.RuntimePlatform == Device.Android ? 25 : 22;
        }

        async void OnOkButtonClicked(object sender, EventArgs e)
        {
            // The privacy page is pushed before this page is removed, so the stack never loses its
            // current page and back navigation skips the terms.
            await Navigation.PushAsync(new PrivacyPolicyPage(true));
            Navigation.RemovePage(this);
        }
    }
}
