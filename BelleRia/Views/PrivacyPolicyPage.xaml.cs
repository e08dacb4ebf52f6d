/*
 * Shows the privacy policy with an optional agree button, whose tap opens SignUpPageTwo and takes
 * this page off the navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BelleRia.Properties;


namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyPage : ContentPage
    {
        public PrivacyPolicyPage(bool displayAgreeButton = true)
        {
            InitializeComponent();
            // Passing false both hides and disables the button, so OnOkButtonClicked cannot fire.
            agreeButton.IsVisible = agreeButton.IsEnabled = displayAgreeButton;
            if(Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasNavigationBar(this, false);
                agreeButton.CornerRadius = 25;
            }
            else
                agreeButton.CornerRadius = 22;
        }

        private async void OnOkButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SignUpPageTwo());
            // Removing after the awaited push leaves SignUpPageTwo in this page's place, so going
            // back skips the policy.
            Navigation.RemovePage(this);
        }
    }
}
