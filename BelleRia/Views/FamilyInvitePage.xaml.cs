/*
 * Lets a signed-in user invite someone by email to share their account. Tapping send hides the
 * button and shows a spinner, then checks the email format. If the format is valid, it signs in
 * again and asks the backend to register the stored PPP and Digicard numbers. Only a "SUCCESS"
 * reply sends the invite email. Every server reply ends with an alert and the page being popped.
 */
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
using BelleRia.Classes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FamilyInvitePage : ContentPage
	{
		public FamilyInvitePage()
		{
			InitializeComponent();

            if(Device.RuntimePlatform == "Android")
                NavigationPage.SetHasNavigationBar(this, false);

            sendButton.CornerRadius = Device.RuntimePlatform == "Android" ? 25 : 22;
		}

        private async void OnSendButtonClicked(object sender, System.EventArgs e)
        {
            // The button stays hidden while the spinner runs, so a second tap cannot start another
            // request. Only the invalid-email branch brings the button back, because the valid
            // branch leaves the page.
            loadingSpinner.IsRunning = loadingSpinner.IsVisible = true;
            sendButton.IsVisible = false;
            var emailAddress = EmailAddressEntry.Text;

            if (Utils.ValidEmailFormat(emailAddress))
            {
                // The stored email comes from Preferences and the password from SecureStorage.
                var loginResponse = await App.firebaseHelper.SignIn(Preferences.Get("Email", null), await SecureStorage.GetAsync("Password"));

                var response = await App.firebaseHelper.AttemptRegisterPppAndDigicard(Preferences.Get("Email", null), Preferences.Get("PPPNumber", null), Preferences.Get("DigicardNumber", null));

                System.Diagnostics.Debug.Write(loginResponse);
                System.Diagnostics.Debug.Write(response);

                // Replies are matched as exact strings. Both in-use codes show the max-users
                // alert, and any other reply shows the generic error.
                if (response == "SUCCESS")
                {
                    // With no saved UserName, the empty default leaves the subject and body with
                    // the placeholder removed.
                    string inviterName = Preferences.Get("UserName", "");

                    string emailSubject = Properties.Resources.FamilyInviteSubject.Replace("{inviterName}", inviterName);
                    string emailContent = Properties.Resources.FamilyInviteGreeting + "\n\n" + Properties.Resources.FamilyInviteBody.Replace("{inviterName}", inviterName);

                    MailgunHelper.SendEmail(emailAddress, emailSubject, emailContent);

                    await DisplayAlert(Properties.Resources.FamilyInviteSentHeader, Properties.Resources.FamilyInviteSentBody, Properties.Resources.OK);
                }
                else if (response == "PPP_NUMBER_IN_USE" || response == "DIGICARD_IN_USE")
                {
                    await DisplayAlert(Properties.Resources.MaxAccountUsersHeader, Properties.Resources.MaxAccountUsersBody, Properties.Resources.OK);
                }
                else
                {
                    await DisplayAlert(Properties.Resources.SomethingWentWrongHeader, Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
                }

                // The page is popped after success and after failure alike.
                await Navigation.PopAsync();
            }
            else
            {
                await DisplayAlert(Properties.Resources.InvalidEmailHeader, Properties.Resources.InvalidEmailBody, Properties.Resources.OK);
                loadingSpinner.IsRunning = loadingSpinner.IsVisible = false;
                sendButton.IsVisible = true;
            }
        }
    }
}
