/*
 * Collects the second page of sign-up details, checks them, registers the user through
 * App.firebaseHelper and, on success, stores the details in Preferences, posts a summary to a
 * customer web endpoint and opens MainTabbedPage. The constructor prefills the email from
 * Preferences and starts an async lookup of any digicard and PPP number already registered to that
 * email. A submit click shows a spinner, starts a background timeout loop, runs
 * ValidateFieldInput, which copies entry text into the private fields, and passes the server's
 * status string to HandleNewUserResponse. Pickers are kept as indexes and turned back into text by
 * indexing their items, so list order matters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BelleRia.Classes;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPageTwo : ContentPage
    {
        
        private string emailAddress;
        
        private string userName;
        
        /// <summary>
        /// Index into CountryPicker's items (the GetCountry list), not a country code; 0 is "None
        /// Selected".
        /// </summary>
        private int country;
        
        private string pppNumber;
        
        /// <summary>
        /// The digicard is entered in two parts; the full number is always the front followed by
        /// the back, with nothing between them.
        /// </summary>
        private string digicardNumberFront;
        
        private string digicardNumberBack;
        
        private DateTime dateOfBirth;
        
        /// <summary>
        /// Index into the SexPicker array built in the constructor: 0 Male, 1 Female, 2 Other, 3
        /// Rather not say.
        /// </summary>
        private int sex;
        
        private int height;
        
        private int weight;
        
        /// <summary>
        /// Seconds, compared against a float that the timeout loop raises by 0.1 every 100 ms.
        /// </summary>
        private const float TIMEOUT_LIMIT =  10f;
        
        /// <summary>
        /// Set by each submit and cleared when the submit handler finishes or the timeout fires;
        /// the background loop reads it on every pass to know when to stop.
        /// </summary>
        private bool waitingForTimeout;
        
        /// <summary>
        /// Generation counter: each WaitForTimeout call takes the next value, so only the newest
        /// loop keeps running.
        /// </summary>
        private int timeoutNumber;
        
        private string endpoint_staging = "https://api.staging.example/api/v1/app_customers";
        
        /// <summary>
        /// The environment variable, when set, replaces the built-in production URL.
        /// </summary>
        private string endpoint = Environment.GetEnvironmentVariable("BELLERIA_CUSTOMER_API_URL") ?? "https://api.example/api/v1/app_customers";
        
        /// <summary>
        /// Name of the HTTP request header that carries the API key in SendNewUserDetails.
        /// </summary>
        private string api_name = "Access-Token";
        
        private string api_key_staging = "YOUR_STAGING_API_KEY";
        
        private string api_key_production = "YOUR_PRODUCTION_API_KEY";
        
        public SignUpPageTwo()
        {
            this.InitializeComponent();
            // The email comes from the earlier sign-up step through Preferences; an empty string
            // is used if none was saved.
            this.EmailAddressEntry.Text = this.emailAddress = Preferences.Get("Email", "");
            // Not awaited: the digicard and PPP entries fill in whenever the lookups return,
            // possibly after the user has started typing.
            this.PopulateDigicardAndPppInfo();
            string[] sex = new string[] {
                    Properties.Resources.Male,
                    Properties.Resources.Female,
                    Properties.Resources.Other,
                    Properties.Resources.Rather_not_say
                };
            List<string> country = this.GetCountry();
            this.CountryPicker.ItemsSource = country;
            this.CountryPicker.SelectedIndex = 0;
            this.SexPicker.ItemsSource = sex;
            // Index 1 preselects the second entry of the sex array.
            this.SexPicker.SelectedIndex = 1;
            if (Device.RuntimePlatform == "Android")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            this.loadingSpinner.IsVisible = this.loadingSpinner.IsRunning = false;
            this.submitButton.CornerRadius = Device.RuntimePlatform == "Android" ? 25 : 22;
        }
        
        private async void OnSubmitButtonClicked(object sender, EventArgs e)
        {
            this.loadingSpinner.IsVisible = this.loadingSpinner.IsRunning = true;
            this.submitButton.IsVisible = false;
            // Started before validation, so a failed validation also starts a loop; clearing
            // waitingForTimeout at the end of this handler stops it.
            this.WaitForTimeout();
            if (ValidateFieldInput())
            {
                UserInfo newUserInfo = new UserInfo
                {
                    EmailAddress = this.emailAddress,
                    UserName = this.userName,
                    Country = this.country,
                    PppNumber = this.pppNumber,
                    DigicardNumber = this.digicardNumberFront + this.digicardNumberBack,
                    DateOfBirth = this.dateOfBirth,
                    Sex = this.sex,
                    Height = this.height,
                    Weight = this.weight,
                    UID = App.firebaseHelper.auth.User.LocalId
                };
                string newUserResponse = await App.firebaseHelper.CreateNewUser(newUserInfo);
                // HandleNewUserResponse is async void and not awaited, so the lines below run as
                // soon as it reaches its first await, before saving and navigation finish.
                HandleNewUserResponse(newUserResponse);
            }
            this.loadingSpinner.IsVisible = this.loadingSpinner.IsRunning = false;
            this.submitButton.IsVisible = true;
            // Ends the timeout loop within one 100 ms sleep so no "Timed Out" alert appears after
            // a finished request.
            this.waitingForTimeout = false;
        }
        
        private async void HandleNewUserResponse(string response)
        {
            Debug.WriteLine("New user response: " + response);
            // Any status not matched below, including null, shows the same generic error as
            // SOMETHING_WENT_WRONG.
            switch (response)
            {
                case "SUCCESS":
                    DisplayAlertOnMainThread(Properties.Resources.AccountCreationSuccessHeader, Properties.Resources.AccountCreationSuccessBody, Properties.Resources.OK);
                    Preferences.Set("LoggedIn", true);
                    Preferences.Set("OriginalOwner", await App.firebaseHelper.IsOriginalDigicardOwner(this.emailAddress, this.digicardNumberFront + this.digicardNumberBack));
                    SaveDetailsToPreferences();
                    // The response body is ignored; the local account is already marked logged in
                    // before this post runs.
                    await SendNewUserDetails(false);
                    await this.Navigation.PushAsync(new MainTabbedPage());
                    break;
                case "INVALID_DIGICARD":
                    DisplayAlertOnMainThread(Properties.Resources.InvalidDigicardHeader, Properties.Resources.InvalidDigicardBody, Properties.Resources.OK);
                    break;
                case "DIGICARD_IN_USE":
                    DisplayAlertOnMainThread(Properties.Resources.DigicardInUseHeader, Properties.Resources.DigicardInUseBody, Properties.Resources.OK);
                    break;
                case "INVALID_PPP_NUMBER":
                    DisplayAlertOnMainThread(Properties.Resources.InvalidPPPNumberHeader, Properties.Resources.InvalidPPPNumberBody, Properties.Resources.OK);
                    break;
                case "PPP_NUMBER_IN_USE":
                    DisplayAlertOnMainThread(Properties.Resources.PPPNumberInUseHeader, Properties.Resources.PPPNumberInUseBody, Properties.Resources.OK);
                    break;
                case "SOMETHING_WENT_WRONG":
                    DisplayAlertOnMainThread(Properties.Resources.SomethingWentWrongHeader, Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
                    break;
                default:
                    DisplayAlertOnMainThread(Properties.Resources.SomethingWentWrongHeader, Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
                    break;
            }
            this.submitButton.IsEnabled = true;
        }
        
        private async Task<string> SendNewUserDetails(bool isUpdate)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add(api_name, api_key_production);
                POSTInfo p = new POSTInfo
                {
                    email = this.emailAddress,
                    name = this.userName,
                    country = CountryPicker.Items[this.country],
                    app_name = "Golf+",
                    gender = SexPicker.Items[this.sex],
                    birthday = this.dateOfBirth,
                    registration_date = DateTime.Today,
                };
                byte[] buffer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(p));
                ByteArrayContent byteContent = new ByteArrayContent(buffer);
                byteContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage result = await client.PostAsync(this.endpoint, byteContent);
                // Returns the body whatever the HTTP status; no status check is made.
                return await result.Content.ReadAsStringAsync();
            }
        }
        
        /// <summary>
        /// Checks run in order and stop at the first empty field, showing that field's alert;
        /// fields read before the failure keep their new values.
        /// </summary>
        private bool ValidateFieldInput()
        {
            this.userName = Utils.RemoveWhiteSpace(this.UserNameEntry.Text);
            // Whitespace is removed first, so a name of only spaces counts as empty.
            if (string.IsNullOrEmpty(this.userName))
            {
                DisplayAlertOnMainThread(Properties.Resources.InvalidUsernameHeader, Properties.Resources.InvalidUsernameBody, Properties.Resources.OK);
                return false;
            }
            this.country = this.CountryPicker.SelectedIndex;
            this.pppNumber = Utils.RemoveWhiteSpace(this.PPPNumberEntry.Text);
            if (string.IsNullOrEmpty(this.pppNumber))
            {
                DisplayAlertOnMainThread(Properties.Resources.InvalidPPPNumberHeader, Properties.Resources.InvalidPPPNumberBody, Properties.Resources.OK);
                return false;
            }
            this.digicardNumberFront = Utils.RemoveWhiteSpace(this.DigicardNumberFrontEntry.Text);
            if (string.IsNullOrEmpty(this.digicardNumberFront))
            {
                DisplayAlertOnMainThread(Properties.Resources.InvalidDigicardHeader, Properties.Resources.InvalidDigicardBody, Properties.Resources.OK);
                return false;
            }
            this.digicardNumberBack = Utils.RemoveWhiteSpace(this.DigicardNumberBackEntry.Text);
            if (string.IsNullOrEmpty(this.digicardNumberBack))
            {
                DisplayAlertOnMainThread(Properties.Resources.InvalidDigicardHeader, Properties.Resources.InvalidDigicardBody, Properties.Resources.OK);
                return false;
            }
            this.dateOfBirth = this.DateOfBirthEntry.Date;
            this.sex = this.SexPicker.SelectedIndex;
            // Height and weight may be left empty; text that is not a number fitting the stored
            // Int16 counts as 0.
            this.height = short.TryParse(this.HeightEntry.Text, out short height) ? height : 0;
            this.weight = short.TryParse(this.WeightEntry.Text, out short weight) ? weight : 0;
            return true;
        }
        
        private void DisplayAlertOnMainThread(string heading, string body, string button)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await this.DisplayAlert(heading, body, button);
            });
        }
        
        private void SaveDetailsToPreferences()
        {
            Preferences.Set("EmailAddress", this.emailAddress);
            Preferences.Set("UserName", this.userName);
            // Reads the picker index directly; it equals this.country because ValidateFieldInput
            // has just copied it.
            Preferences.Set("Country", this.CountryPicker.SelectedIndex);
            Preferences.Set("PPPNumber", this.pppNumber);
            Preferences.Set("DigicardNumber", this.digicardNumberFront + this.digicardNumberBack);
            Preferences.Set("DateOfBirth", this.dateOfBirth);
            Preferences.Set("Sex", this.SexPicker.SelectedIndex);
            // The value came from short.TryParse or is 0, so the Int16 conversion cannot overflow.
            Preferences.Set("Height", (int)Convert.ToInt16(this.height));
            Preferences.Set("Weight", (int)Convert.ToInt16(this.weight));
        }
        
        private async void PopulateDigicardAndPppInfo()
        {
            // Preferences must hold the email before this runs; the constructor sets
            // this.emailAddress on the line above the call.
            string _digicardNumber = await App.firebaseHelper.GetRegisteredDigicardNumber(this.emailAddress);
            if (_digicardNumber != null)
            {
                // Assumes the stored number has at least 17 characters, as Substring(0, 17) throws
                // otherwise; a 20-character number gives a 17-character front and a 3-character
                // back.
                this.DigicardNumberFrontEntry.Text = _digicardNumber.Substring(0, 17);
                this.digicardNumberFront = _digicardNumber.Substring(0, 17);
                this.DigicardNumberBackEntry.Text = _digicardNumber.Substring(17);
                this.digicardNumberBack = _digicardNumber.Substring(17);
            }
            string _pppNumber = await App.firebaseHelper.GetRegisteredPppNumber(this.emailAddress);
            if (_pppNumber != null)
            {
                this.PPPNumberEntry.Text = _pppNumber;
                this.pppNumber = _pppNumber;
            }
        }
        
        /// <summary>
        /// Starts a background loop that polls waitingForTimeout every 100 ms and adds 0.1 to a
        /// float counter, so the alert fires after about 100 passes, roughly ten seconds. Setting
        /// waitingForTimeout to false from elsewhere, or starting a newer loop, ends the loop
        /// within one 100 ms sleep without raising the alert.
        /// </summary>
        private void WaitForTimeout()
        {
            waitingForTimeout = true;
            // Taking a new number makes any older loop fail its check on its next pass, so rapid
            // repeat clicks leave one live loop.
            int number = ++timeoutNumber;
            Task.Run(() =>
            {
                var secsPassed = 0f;
                while (this.waitingForTimeout && number == this.timeoutNumber)
                {
                    // Compared with >= because sums of 0.1f are not exact, so the total may land
                    // just under or over 10.
                    if (secsPassed >= TIMEOUT_LIMIT)
                    {
                        // Cleared before the alert so the loop condition is false if anything
                        // re-checks it.
                        this.waitingForTimeout = false;
                        HandleTimeout();
                        return;
                    }
                    secsPassed += 0.1f;
                    Thread.Sleep(100);
                }
            });
        }
        
        private void HandleTimeout()
        {
            DisplayAlertOnMainThread("Timed Out", Properties.Resources.SomethingWentWrongBody, Properties.Resources.OK);
            // HandleTimeout runs on the background loop's thread, so these UI changes are sent to
            // the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.loadingSpinner.IsVisible = this.loadingSpinner.IsRunning = false;
                this.submitButton.IsVisible = true;
            });
        }
        
        public List<string> GetCountry()
        {
            // Position in this list is the stored Country value and the index used for the POST
            // text, so reordering changes what saved indexes mean.
            return new List<string>() { "None Selected", "Australia", "Japan", "New Zealand", "South Africa", "Sweden", "United Kingdom", "United States" };
        }
    }
}
