/*
 * Runs a sign-up screen. Tapping the button swaps it for a spinner, starts a background timeout
 * watcher, validates the three entry fields, then asks App.firebaseHelper to create the login and
 * branches on the status string it returns. Validation fills the emailAddress, password and
 * confirmPassword fields, and the response handler reads them later, so validation must run first.
 * The click handler and the watcher share waitingForTimeout and timeoutNumber: clearing the flag
 * stops the watcher, and if about ten seconds pass first, the watcher shows an alert and restores
 * the button.
 */
using BelleRia.Classes;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPageOne : ContentPage
    {
        private string emailAddress;
        private string password;
        private string confirmPassword;
        /// <summary>
        /// Measured in seconds. The watcher adds 0.1 after each 100 ms sleep, so it reaches this
        /// limit after about 100 iterations.
        /// </summary>
        private const float TIMEOUT_LIMIT = 10f;
        private bool waitingForTimeout = false;
        /// <summary>
        /// Each WaitForTimeout call increments this counter. A watcher keeps looping only while its
        /// captured value still matches, so starting a new watcher retires any older one.
        /// </summary>
        private int timeoutNumber;

        public SignUpPageOne()
        {
            InitializeComponent();

            // Only Android hides the default navigation bar
            if (Device.RuntimePlatform == Device.Android)
                NavigationPage.SetHasNavigationBar(this, false);

            // No loading spinner initially
            loadingSpinner.IsVisible = false;

            // Platform specific styling settings
            signUpButton.CornerRadius = Device.RuntimePlatform == Device.Android ? 25 : 22;
        }

        private async void OnSignUpButtonClicked(Object sender, EventArgs e)
        {
            // Display loading circle
            loadingSpinner.IsRunning = loadingSpinner.IsVisible = true;
            // Hiding the button keeps a second tap from starting another attempt while this one is
            // running.
            signUpButton.IsVisible = false;

            // Start a timer that limits how long the application will wait on a response from the database server
            WaitForTimeout();

            // Check that all the fields are filled out properly
            if (ValidateFieldInput())
            {
                // This ensures the email is saved using lowercase characters - seems to save as proper noun otherwise
                emailAddress = emailAddress.ToLower();

                // Attempt sign-up
                String newUserResponse = await App.firebaseHelper.CreateNewLogin(emailAddress, password);

                // Handle the response from the attempted sign-up
                HandleNewUserResponse(newUserResponse);
            }

            // Hide the loading spinner
            loadingSpinner.IsRunning = loadingSpinner.IsVisible = false;
            signUpButton.IsVisible = true;
            // Clearing the flag ends the watcher loop at its next check, within about 100 ms. This
            // also happens straight away when validation failed and nothing was awaited.
            waitingForTimeout = false;
        }

        /// <summary>
        /// This is async void and is not awaited. The caller hides the spinner as soon as this
        /// method reaches its first await.
        /// </summary>
        private async void HandleNewUserResponse(String response)
        {
            // Depending on the outcome of the sign-up attempt, we handle the response accordingly
            switch (response)
            {
                // These labels must match the strings CreateNewLogin returns. Any other value
                // falls through to the generic alert in the default case.
                case "SUCCESS":
                    // Save login credentials to device to use for automatic logging in
                    Preferences.Set("Email", emailAddress);
                    await SecureStorage.SetAsync("Password", password);
                    await Navigation.PushAsync(new TermsPage(displayAgreeButton: true));
                    // The sign-up page is removed after the push, so going back from the terms
                    // page skips this page.
                    Navigation.RemovePage(this);
                    break;
                case "EMAIL_IN_USE":
                    DisplayAlertOnMainThread(Properties.Resources.EmailInUseHeader, Properties.Resources.EmailInUseBody, Properties.Resources.OK);
                    break;
                case "WEAK_PASSWORD":
                    DisplayAlertOnMainThread(Properties.Resources.WeakPasswordHeader, Properties.Resources.WeakPasswordBody, Properties.Resources.OK);
                    break;
                case "REQUEST_TIMED_OUT":
                    DisplayAlertOnMainThread(Properties.Resources.RequestTimedOutHeader, Properties.Resources.RequestTimedOutBody, Properties.Resources.OK);
                    break;
                case "SOMETHING_WENT_WRONG":
                    DisplayAlertOnMainThread(Properties.Resources.SomethingWentWrongHeader, Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
                    break;
                default:
                    DisplayAlertOnMainThread(Properties.Resources.SomethingWentWrongHeader, Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
                    break;
            }
        }

        /// <summary>
        /// The checks run in order: email, then password length, then confirmation. The first
        /// failure shows its own alert and returns false. For example, a five-character password
        /// fails the six-character minimum with the weak-password alert, even if the confirmation
        /// matches.
        /// </summary>
        bool ValidateFieldInput()
        {
            emailAddress = Utils.RemoveWhiteSpace(EmailAddressEntry.Text);
            if (String.IsNullOrEmpty(emailAddress) || !Utils.ValidEmailFormat(emailAddress))
            {
                DisplayAlertOnMainThread(Properties.Resources.InvalidEmailHeader, Properties.Resources.InvalidEmailBody, Properties.Resources.OK);
                return false;
            }

            password = Utils.RemoveWhiteSpace(PasswordEntry.Text);
            confirmPassword = Utils.RemoveWhiteSpace(ConfirmPasswordEntry.Text);

            if (String.IsNullOrEmpty(password) || password.Length < 6)
            {
                DisplayAlertOnMainThread(Properties.Resources.WeakPasswordHeader, Properties.Resources.WeakPasswordBody, Properties.Resources.OK);
                return false;
            }

            if (String.IsNullOrEmpty(confirmPassword) || password != confirmPassword)
            {
                DisplayAlertOnMainThread(Properties.Resources.PasswordMismatchHeader, Properties.Resources.PasswordMismatchBody, Properties.Resources.OK);
                return false;
            }
            return true;
        }

        //Alert user on the main thread
        private void DisplayAlertOnMainThread(String heading, String body, String button)
        {
            // Queuing the alert on the UI thread lets the timeout path call this from any thread.
            // The call returns without waiting for the alert to be dismissed.
            Device.BeginInvokeOnMainThread(async () => { await DisplayAlert(heading, body, button); });
        }


        private void WaitForTimeout()
        {
            waitingForTimeout = true;
            int number = ++timeoutNumber;

            Task.Run(() =>
            {
                var timePassed = 0f;

                // The loop exits without an alert once the click handler clears the flag or a
                // newer watcher bumps timeoutNumber.
                while (waitingForTimeout && number == timeoutNumber)
                {
                    if (timePassed >= TIMEOUT_LIMIT)
                    {
                        waitingForTimeout = false;
                        // The spinner and button are UI elements, so the timeout handling is
                        // marshalled back to the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HandleTimeout();
                        });
                        return;
                    }

                    timePassed += 0.1f;
                    Thread.Sleep(100);
                }
            });
        }

        /// <summary>
        /// This restores the button without cancelling the pending CreateNewLogin call. When that
        /// call later completes, the click handler still processes its response.
        /// </summary>
        private void HandleTimeout()
        {
            DisplayAlertOnMainThread("Timed Out", Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);

            loadingSpinner.IsVisible = loadingSpinner.IsRunning = false;
            signUpButton.IsVisible = true;
        }
    }
}
