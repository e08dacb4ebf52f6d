/*
 * Runs the login screen: it builds a three-language picker, restores or guesses its selection,
 * fills in the email and password, and jumps straight to MainTabbedPage when the "LoggedIn"
 * preference is true. Picking a new language changes the thread and resource cultures, then swaps
 * in a fresh copy of this page that carries over the typed credentials. Logging in trims and
 * checks the fields, saves the email to Preferences and the password to SecureStorage, and signs
 * in through App.firebaseHelper. The returned code string picks an alert, or on success a check of
 * the user profile that leads to MainTabbedPage or TermsPage.
 */
using BelleRia.Classes;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// The positions here (0 English, 1 Japanese, 2 Chinese) match the device-language switch
        /// and the saved current_language_index, so reordering the list means changing both.
        /// </summary>
        public ObservableCollection<Language> Languages { get; }

        public MainPage(string email, string password)
        {
            // Must run first, because it creates the named controls such as EmailEntry and
            // PickerLanguages that the lines below use.
            InitializeComponent();

            Languages = new ObservableCollection<Language>()
            {
                new Language() { DisplayName = "English", ShortName = "en" },
                new Language() { DisplayName = "日本語", ShortName = "ja" },
                new Language() { DisplayName = "中文", ShortName = "zh-Hans" }
            };

            // Needs Languages already built, since it becomes the picker's ItemsSource.
            SetDefaultLanguage();

            EmailEntry.Text = email;
            PasswordEntry.Text = password;

            // Not awaited, so the constructor returns before any skip-ahead navigation finishes.
            AttemptSkipLogin();
        }

        /// <summary>
        /// The email comes from the "Email" preference, with "" if it is missing, and the password
        /// is always blank; only ReloadPage passes a password through.
        /// </summary>
        public MainPage() : this(Preferences.Get("Email", ""), "") { }

        private void SetDefaultLanguage()
        {
            PickerLanguages.ItemsSource = Languages;
            PickerLanguages.ItemDisplayBinding = new Binding("DisplayName");

            // If it's the initial login just after instalation (current_language_index does not exist).
            if (Convert.ToInt16(Preferences.Get("current_language_index", -1)) == -1)
            {
                // Get device language
                string deviceLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                // Only the two-letter code is compared. A device in ja-JP gives "ja" and index 1,
                // and any zh culture gives index 2 (zh-Hans). French gives "fr" and index -1,
                // which leaves the picker empty, and login then refuses to go on.
                switch (deviceLanguage)
                {
                    case "en":
                        PickerLanguages.SelectedIndex = 0;
                        break;
                    case "ja":
                        PickerLanguages.SelectedIndex = 1;
                        break;
                    case "zh":
                        PickerLanguages.SelectedIndex = 2;
                        break;
                    default:        // If not any of the languages, set to "Select Language"
                        PickerLanguages.SelectedIndex = -1;
                        break;
                }
            }
            else
            {
                //Find the index that is stored on Preferences and set so when mulitple logins, the picker stays the same.
                PickerLanguages.SelectedIndex = Convert.ToInt16(Preferences.Get("current_language_index", -1));
            }
        }

        /// <summary>
        /// Shows the spinner only while the push is running; when the preference is false the user
        /// stays on this page.
        /// </summary>
        private async void AttemptSkipLogin()
        {
            // If logged in, bypass login
            if (Preferences.Get("LoggedIn", false))
            {
                LoadingSpinner.IsRunning = true;

                await Navigation.PushAsync(new MainTabbedPage());

                LoadingSpinner.IsRunning = false;
            }
        }

        // Switches the display language to the one picked and reloads the page.
        private void OnPickerLanguagesIndexChanged(object sender, EventArgs e)
        {
            // Maps the picker position back to its Language entry to get the culture name.
            Language selectedLanguage = Languages[PickerLanguages.SelectedIndex];

            // Store the current language to check if the language has changed.
            CultureInfo currentLanguage = CultureInfo.CurrentUICulture;

            // try to convert it to a CultureInfo class to ensure that the language is supported (or a custom class that extends CultureInfo with more languages)
            try
            {
                CultureInfo newLanguage = new CultureInfo(selectedLanguage.ShortName);

                // If the new language is not the same as the current language, then change to the desired language and reload the page.
                if (newLanguage.Name != currentLanguage.Name)
                {
                    // Resources.Culture controls which translation the generated resource
                    // properties return. The two thread cultures cover formatting and UI lookups
                    // that read the current thread.
                    Properties.Resources.Culture = newLanguage;
                    Thread.CurrentThread.CurrentCulture = newLanguage;
                    Thread.CurrentThread.CurrentUICulture = newLanguage;

                    // Sets the preference's display language index for reference.
                    Preferences.Set("current_language_index", PickerLanguages.SelectedIndex);

                    // Page text is read when the page is built, so only a new page picks up the
                    // new culture.
                    ReloadPage();
                }
            }
            catch (Exception ex)
            {
                // An unknown culture name ends up here, and the language, stored index and page
                // all stay as they were.
                Debug.WriteLine(ex.ToString());
            }
        }

        private async void OnGuestButtonClicked(object sender, EventArgs e)
        {
            // Set preference to indicate guest mode.
            Preferences.Set("LoggedIn", false);

            await DisplayAlert(Properties.Resources.GuestMode, Properties.Resources.GuestModeInfoBody, Properties.Resources.OK);

            await Navigation.PushAsync(new GuestModePage());
        }

        // Display forgot password popup.
        private async void OnForgotPasswordButtonClicked(object sender, EventArgs e)
        {
            // Trimmed first so pasted spaces don't fail the format check, and the cleaned text is
            // written back to the field.
            EmailEntry.Text = Utils.RemoveWhiteSpace(EmailEntry.Text);

            if (!string.IsNullOrEmpty(EmailEntry.Text) && Utils.ValidEmailFormat(EmailEntry.Text))
            {
                // Only require email to be correctly filled in.
                App.firebaseHelper.ResetPassword(EmailEntry.Text);

                await DisplayAlert(Properties.Resources.PasswordResetSentHeader, Properties.Resources.PasswordResetSentBody, Properties.Resources.OK);
            }
            else
            {
                await DisplayAlert(Properties.Resources.EnterValidEmailHeader, Properties.Resources.EnterValidEmailBody, Properties.Resources.OK);
            }
        }

        // When log in option is chosen.
        private async void OnLogInButtonClicked(object sender, EventArgs e)
        {
            // Stops a second tap while a sign-in is running. The validation branches turn it back
            // on, and HandleLoginResponse does so for the sign-in path.
            loginButton.IsEnabled = false;

            // Lowercased so the stored email and the sign-in request use one consistent case.
            EmailEntry.Text = Utils.RemoveWhiteSpace(EmailEntry.Text).ToLower();
            PasswordEntry.Text = Utils.RemoveWhiteSpace(PasswordEntry.Text);

            // Validate form fields and language select
            if (string.IsNullOrEmpty(EmailEntry.Text) || !Utils.ValidEmailFormat(EmailEntry.Text) || string.IsNullOrEmpty(PasswordEntry.Text))
            {
                await DisplayAlert(Properties.Resources.InvalidEmailOrPasswordHeader, Properties.Resources.InvalidEmailOrPasswordBody, Properties.Resources.OK);
                loginButton.IsEnabled = true;
            }
            else if (PickerLanguages.SelectedIndex == -1)
            {
                await DisplayAlert(Properties.Resources.LanguageNotSelectedHeader, Properties.Resources.LanguageNotSelectedBody, Properties.Resources.OK);
                loginButton.IsEnabled = true;
            }
            else
            {
                LoadingSpinner.IsRunning = true;

                // Saved before the sign-in result is known, so the parameterless constructor
                // prefills this email even after a failed attempt.
                Preferences.Set("Email", EmailEntry.Text);
                await SecureStorage.SetAsync("Password", PasswordEntry.Text);

                // Firebase sign-in
                string loginResponse = await App.firebaseHelper.SignIn(EmailEntry.Text, PasswordEntry.Text);

                LoadingSpinner.IsRunning = false;

                // Not awaited; the spinner is already off, and OnLoginSuccess turns it on again on
                // success.
                HandleLoginResponse(loginResponse);
            }
        }

        private async void HandleLoginResponse(string response)
        {
            // Each known code gets its own alert; any other string gets the same generic alert as
            // SOMETHING_WENT_WRONG.
            switch (response)
            {
                case "SUCCESS":
                    OnLoginSuccess();
                    break;
                case "EMAIL_NOT_FOUND":
                    await DisplayAlert(Properties.Resources.EmailNotFoundHeader, Properties.Resources.EmailNotFoundBody, Properties.Resources.OK);
                    break;
                case "INCORRECT_PASSWORD":
                    await DisplayAlert(Properties.Resources.InvalidPasswordHeader, Properties.Resources.InvalidPasswordBody, Properties.Resources.OK);
                    break;
                case "REQUEST_TIMED_OUT":
                    await DisplayAlert(Properties.Resources.RequestTimedOutHeader, Properties.Resources.RequestTimedOutBody, Properties.Resources.OK);
                    break;
                case "SOMETHING_WENT_WRONG":
                    await DisplayAlert(Properties.Resources.SomethingWentWrongHeader, Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
                    break;
                default:
                    await DisplayAlert(Properties.Resources.SomethingWentWrongHeader, Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
                    break;
            }

            // Runs after the alert closes. On success it runs at once, because OnLoginSuccess is
            // not awaited.
            loginButton.IsEnabled = true;
        }

        /// <summary>
        /// "LoggedIn" is set only when a profile already exists. A user without a profile goes to
        /// TermsPage, and the flag is left as it was.
        /// </summary>
        private async void OnLoginSuccess()
        {
            LoadingSpinner.IsRunning = true;

            try
            {
                Debug.WriteLine("Checking user profile.");

                // If an entry exists in the database table.
                if (await App.firebaseHelper.UserProfileExists())
                {
                    Preferences.Set("LoggedIn", true);

                    // Loads the user's details into Preferences before MainTabbedPage is pushed.
                    await App.firebaseHelper.FetchUserInfoToPreferences();

                    await Navigation.PushAsync(new MainTabbedPage());
                }
                else
                {
                    Debug.WriteLine("Existing user profile not found.");

                    // Skip to TermsPage when arriving from login page.
                    await Navigation.PushAsync(new TermsPage(true));
                }
            }
            catch (JsonSerializationException e)
            {
                Debug.WriteLine("Failed JSON deserialization when checking user profile exists.");
                Debug.WriteLine(e.ToString());

                await DisplayAlert(Properties.Resources.SomethingWentWrongHeader, Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
            }
            catch (HttpRequestException e)
            {
                Debug.WriteLine("Failed HTTP request when checking user profile exists.");
                Debug.WriteLine(e.ToString());

                await DisplayAlert(Properties.Resources.SomethingWentWrongHeader, Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
            }

            // Reached after navigation or after one of the two caught failures shows its alert.
            LoadingSpinner.IsRunning = false;
        }

        private async void ReloadPage()
        {
            // Entry text is null until something is typed, so the null checks pass empty strings.
            // The new page keeps the user's input across the language switch.
            await Navigation.PushAsync(new MainPage(EmailEntry.Text ?? "", PasswordEntry.Text ?? ""));

            // Removing this page keeps Back from returning to the copy in the old language.
            Navigation.RemovePage(this);
        }

        private async void OnSignUpButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SignUpPageOne());
        }
    }
}
