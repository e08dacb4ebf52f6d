/*
 * Loads the profile from Preferences into the controls on the page's first appearance. After that,
 * it writes the values back and pushes a user record to the backend whenever date of birth, sex,
 * height or weight changes. The fieldsLoaded flag gates saving, because the handlers wired in the
 * constructor can fire while LoadEntries is filling the controls. Height and weight are checked
 * when their entries lose focus, stored as Int16, and used to show a BMI. The buttons log out or
 * push the terms, privacy policy or family invite pages.
 */
using System;
using System.Globalization;
using System.Linq;
using BelleRia.Classes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        /// <summary>
        /// These are the fallbacks used only when no height or weight is stored. They are picked by
        /// sex index: 0 is male and 1 is female, matching the ItemsSource order set in LoadEntries.
        /// </summary>
        const int AVERAGE_HEIGHT_MALE = 170;
        const int AVERAGE_HEIGHT_FEMALE = 160;
        const int AVERAGE_WEIGHT_MALE = 65;
        const int AVERAGE_WEIGHT_FEMALE = 55;

        private bool fieldsLoaded;

        public ProfilePage()
        {
            InitializeComponent();
            SetUpEntries();
            fieldsLoaded = false;
            versionLabel.Text = Properties.Resources.Version + " " + DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();

            // The family invite button is hidden unless the "OriginalOwner" preference is true.
            familyInviteButton.IsVisible = Preferences.Get("OriginalOwner", false);
        }
        
        protected override void OnAppearing()
        {
	        // The controls are filled only once, so later appearances, such as returning from a
	        // pushed page, keep what is on screen.
	        if(!fieldsLoaded)
                LoadEntries();
        }

        private void LoadEntries()
        {
            // ItemsSource must be set before SelectedIndex is restored below, or a stored index
            // would have no item to select. The default of -1 leaves nothing selected.
            Sex.ItemsSource = new[] {Properties.Resources.Male, Properties.Resources.Female};

            UserName.Text = Preferences.Get("UserName", "");
            PPPNumber.Text = Preferences.Get("PPPNumber", "");
            DigicardNumber.Text = Preferences.Get("DigicardNumber", "");
            DateOfBirth.Date = Preferences.Get("DateOfBirth", new DateTime());
            Sex.SelectedIndex = Preferences.Get("Sex", -1);
            // For example, a stored Sex of 1 with no stored Height shows "160" and a weight of
            // "55".
            if (Sex.SelectedIndex == 0)
            {
                Height.Text = Preferences.Get("Height", AVERAGE_HEIGHT_MALE).ToString();
                Weight.Text = Preferences.Get("Weight", AVERAGE_WEIGHT_MALE).ToString();
            }

            else if (Sex.SelectedIndex == 1)
            {
                Height.Text = Preferences.Get("Height", AVERAGE_HEIGHT_FEMALE).ToString();
                Weight.Text = Preferences.Get("Weight", AVERAGE_WEIGHT_FEMALE).ToString();
            }
            else
            {
                Height.Text = Preferences.Get("Height", 0).ToString();
                Weight.Text = Preferences.Get("Weight", 0).ToString();
            }

	        // SaveDetails calls triggered while the controls were being filled returned early, so
	        // the BMI is computed here instead. Only after that is saving enabled.
	        CalculateBMI();
	        fieldsLoaded = true;
        }

        private void SetUpEntries()
        {
            DateOfBirth.DateSelected += OnDateOfBirthSelected;
	        Sex.SelectedIndexChanged += SexSelectIndexChanged;
	        Height.Unfocused += HeightUnfocused;
	        Weight.Unfocused += WeightUnfocused;
        }

        private async void HeightUnfocused(object sender, FocusEventArgs e)
        {
	        var entry = (Entry)sender;
	        if (FitsStoredSize(entry.Text))
            {
		        SaveDetails();
	        }
	        else if (entry.Text != "")
	        {
				// The entry is cleared but not saved here. The empty text is written as 0 by the
				// next SaveDetails.
				entry.Text = "";
		        await DisplayAlert(Properties.Resources.InvalidHeightHeader, Properties.Resources.InvalidHeightBody, Properties.Resources.OK);
	        }
        }

        private async void WeightUnfocused(object sender, FocusEventArgs e)
        {
	        var entry = (Entry)sender;
	        if (FitsStoredSize(entry.Text))
	        {
		        SaveDetails();
	        }
	        else if (entry.Text != "")
	        {
				entry.Text = "";
		        await DisplayAlert(Properties.Resources.InvalidWeightHeader, Properties.Resources.InvalidWeightBody, Properties.Resources.OK);
	        }
        }

        /// <summary>
        /// Only digits that fit the stored Int16 pass; whitespace and signs fail. An empty text
        /// passes and is saved as 0.
        /// </summary>
        private static bool FitsStoredSize(string text)
        {
            // With NumberStyles.None, "180" passes, while " 180", "+180" and "40000" fail because
            // 40000 is above 32767.
            return text == "" || short.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out _);
        }

        private void SexSelectIndexChanged(object sender, EventArgs e)
        {
	        SaveDetails();
        }

        private void OnDateOfBirthSelected(object sender, DateChangedEventArgs args)
        {
	        SaveDetails();
        }

        private void SaveDetails()
        {
	        if (!fieldsLoaded)
		        return;

	        CalculateBMI();

	        Preferences.Set("UserName", UserName.Text);
	        Preferences.Set("DateOfBirth", DateOfBirth.Date);
	        Preferences.Set("Sex", Sex.SelectedIndex);
	        // Convert.ToInt16 relies on the focus check having rejected text that does not fit.
	        // Empty text is stored as 0.
	        Preferences.Set("Height", string.IsNullOrEmpty(Height.Text) ? 0 : Convert.ToInt16(Height.Text));
	        Preferences.Set("Weight", string.IsNullOrEmpty(Weight.Text) ? 0 : Convert.ToInt16(Weight.Text));

            UpdateBackendProfile();
        }

        private async void UpdateBackendProfile()
        {
            // The record is built from Preferences rather than the controls. It therefore carries
            // the values just saved along with fields this page does not edit, such as Email and
            // UID. An unset Sex is sent as -1.
            var updatedUserInfo = new UserInfo()
            {
                EmailAddress = Preferences.Get("Email", ""),
                UserName = Preferences.Get("UserName", ""),
                PppNumber = Preferences.Get("PPPNumber", ""),
                DigicardNumber = Preferences.Get("DigicardNumber", ""),
                DateOfBirth = Preferences.Get("DateOfBirth", new DateTime()),
                Sex = Convert.ToInt16(Preferences.Get("Sex", -1)),
                Height = Preferences.Get("Height", 0),
                Weight = Preferences.Get("Weight", 0),
                UID = Preferences.Get("UID", "")
            };

            await App.firebaseHelper.UpdateUserInfo(updatedUserInfo);
        }

        private void CalculateBMI()
        {
	        // BMI is kg divided by metres squared: weight 70 and height 175 give 70 / (1.75 ×
	        // 1.75) ≈ 22.86. A zero value blanks the BMI, while empty or non-numeric text leaves
	        // the previous BMI unchanged.
	        if (Weight.Text != "" && Weight.Text.All(char.IsNumber) && Height.Text != "" && Height.Text.All(char.IsNumber))
	        {
		        var weight = (float)Convert.ToDouble(Weight.Text);
		        var height = (float)Convert.ToDouble(Height.Text) / 100;
		        BMI.Text = weight != 0 && height != 0 ? (weight / (height * height)).ToString() : "";
	        }
        }

	void OnLogOutButtonClicked(object sender, EventArgs e)
	{
		App.instance.LogOut();
	}

	async void OnViewTsAndCsButtonClicked(object sender, EventArgs e)
	{
		await Navigation.PushAsync(new TermsPage(false));
	}

	async void OnViewPrivacyPolicyButtonClicked(object sender, EventArgs e)
	{
		await Navigation.PushAsync(new PrivacyPolicyPage(false));
	}

    void OnSendEmailButtonClicked(object sender, EventArgs e)
    {
        Navigation.PushAsync(new FamilyInvitePage());
    }
    }
}
