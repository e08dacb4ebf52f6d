/*
 * Shows one training protocol's exercises in a list, built from two JSON files embedded in the
 * assembly: a protocol list indexed by name, and a movement list filtered down to the current
 * protocol. The constructor must load the protocol list first, because the current-protocol lookup
 * reads the dictionary it fills. Tapping a row and the continue button both go through
 * StartExerciseVideo, which picks a navigation path from the "LoggedIn" preference and the Wi-Fi
 * connection. The back and forward buttons replace this page with one for the neighbouring
 * protocol, and the session buttons follow the shared SessionManager instance.
 */
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

using BelleRia.Classes;
using BelleRia.Properties;

using Xamarin.Essentials;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingPage : ContentPage
    {
        Protocol currentProtocol;
        List<Protocol> protocolList;
        /// <summary>
        /// Maps each ProtocolName to its protocol; its values are the same objects held in
        /// protocolList.
        /// </summary>
        Dictionary<string, Protocol> protocolDic;

        const string DEFAULT_PROTOCOL = "Prepare";

        public TrainingPage()
            : this(DEFAULT_PROTOCOL)
        {
        }

        public TrainingPage(Protocol p)
            : this(p.ProtocolName)
        {
        }

        /// <summary>
        /// A name missing from the protocol list makes the dictionary lookup in
        /// LoadCurrentProtocolJSONData throw KeyNotFoundException.
        /// </summary>
        public TrainingPage(string protocolName)
        {
            InitializeComponent();

            LoadProtocolListJSONData();
            LoadCurrentProtocolJSONData(protocolName);
            // Keeps an existing instance, so a session begun on an earlier TrainingPage still
            // shows its buttons here.
            SessionManager.instance = SessionManager.instance ?? new SessionManager();

            SessionButtons.IsVisible = SessionManager.instance.SessionInProgress;

            headerImage.Source = currentProtocol.ImageName;

            // The navigation bar is hidden on Android always, and on other platforms only when
            // logged in.
            if (Device.RuntimePlatform == "Android" || Preferences.Get("LoggedIn", false))
                NavigationPage.SetHasNavigationBar(this, false);
        }

        void LoadProtocolListJSONData()
        {
            var assembly = typeof(TrainingPage).GetTypeInfo().Assembly;

            Stream stream = assembly.GetManifestResourceStream("BelleRia.TrainingData.golf_protocol_list.json");
            using (var reader = new System.IO.StreamReader(stream))
            {
                var json = reader.ReadToEnd();
                protocolList = JsonConvert.DeserializeObject<List<Protocol>>(json);
                protocolDic = new Dictionary<string, Protocol>();
                // Dictionary.Add throws on a repeated ProtocolName, so names in the list file must
                // be unique.
                foreach (var p in protocolList)
                    protocolDic.Add(p.ProtocolName, p);
            }
        }

        void LoadCurrentProtocolJSONData(string protocolName)
        {
            currentProtocol = protocolDic[protocolName];

            var assembly = typeof(TrainingPage).GetTypeInfo().Assembly;

            Stream stream = assembly.GetManifestResourceStream("BelleRia.TrainingData.golf_movement_list.json");
            using (var reader = new System.IO.StreamReader(stream))
            {
                var json = reader.ReadToEnd();
                var exerciseList = JsonConvert.DeserializeObject<List<Exercise>>(json);

                var currentExercises = new List<Exercise>();
                for (int i = 0, listLen = exerciseList.Count; i < listLen; ++i)
                {
                    if (exerciseList[i].Protocol == currentProtocol.ProtocolName)
                        currentExercises.Add(exerciseList[i]);
                }

                // Links each exercise to the one after it; for A, B, C this sets A to B and B to
                // C, while C is initialized but gets no successor.
                for (int i = 0, listLen = currentExercises.Count; i < listLen; ++i)
                {
                    currentExercises[i].Initialize();
                    if (i != listLen - 1)
                        currentExercises[i].SetNextExercise(currentExercises[i + 1]);
                }

                if (!Preferences.Get("LoggedIn", false))
                {
                    // Starting at 1 leaves only the first exercise unlocked for guests, matching
                    // the ItemIndex > 0 check in OnItemTapped.
                    for (int i = 1, listLen = currentExercises.Count; i < listLen; ++i)
                        currentExercises[i].SetLocked(true);
                }

                listView.ItemsSource = currentExercises;
            }
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e == null)
                return; // has been set to null, do not 'process' tapped event

            Exercise ex = (Exercise)e.Item;
            ((ListView)sender).SelectedItem = null; // de-select the row

            // Guests who tap any row past the first get an alert and no video.
            if (!Preferences.Get("LoggedIn", false) && e.ItemIndex > 0)
            {
                await DisplayAlert(Properties.Resources.VideoLockedHeading, Properties.Resources.VideoLockedBody, Properties.Resources.OK);
                return;
            }

            if (Preferences.Get("LoggedIn", false))
            {
                SessionManager.instance.StartNewSession();
            }

            StartExerciseVideo(ex);
        }

        void StartExerciseVideo(Exercise ex)
        {
            // The default is false, as in OnItemTapped, so a missing preference takes the guest path.
            if (Preferences.Get("LoggedIn", false))
            {
                // When not connected, the pairing instructions page receives the video page to
                // show after pairing.
                if (App.wifiCommunicator.IsConnected())
                    MainTabbedPage.instance.NavigateOnTopOfTabbedPage(new VideoPlayerPage(ex));
                else
                    MainTabbedPage.instance.NavigateOnTopOfTabbedPage(new PairingInstructionsPage(new VideoPlayerPage(ex)));
            }
            else
            {
                // Guests use this page's own navigation stack instead of the tabbed page.
                Navigation.PushAsync(new VideoPlayerPage(ex));
            }
        }

        void OnBackButtonClicked(object sender, EventArgs e)
        {
            // currentProtocol came from protocolDic, whose values are the objects in protocolList,
            // so IndexOf finds it.
            int idx = protocolList.IndexOf(currentProtocol);

            // On the first protocol this does nothing; otherwise idx - 1 is already in 0..Count-1
            // when it reaches the clamp.
            if (idx > 0)
            {
                var newIdx = Utils.ClampToCircularRange(idx - 1, 0, protocolList.Count);
                Navigation.PushAsync(new TrainingPage(protocolList[newIdx]));
                // Removing after the push keeps one TrainingPage on the stack instead of one per
                // step.
                Navigation.RemovePage(this);
            }
        }

        void OnForwardButtonClicked(object sender, EventArgs e)
        {
            int idx = protocolList.IndexOf(currentProtocol);

            // On the last protocol this does nothing, so idx + 1 never passes Count - 1.
            if (idx < protocolList.Count - 1)
            {
                var newIdx = Utils.ClampToCircularRange(idx + 1, 0, protocolList.Count);
                Navigation.PushAsync(new TrainingPage(protocolList[newIdx]));
                Navigation.RemovePage(this);
            }
        }

        void StopBtn_Clicked(object sender, EventArgs e)
        {
            // The session is ended before the results page is shown modally.
            SessionManager.instance.EndCurrentSession();

            Navigation.PushModalAsync(new ResultsPage());
        }

        void ContinueBtn_Clicked(object sender, EventArgs e)
        {
            // Resumes the session's current exercise, with the same login and connection checks as
            // a tap.
            StartExerciseVideo(SessionManager.instance.CurrentExercise);
        }

        void ContentPage_Appearing(object sender, EventArgs e)
        {
            // Refreshed on each appearance, because a session can start or end while the video or
            // results page covers this one.
            SessionButtons.IsVisible = SessionManager.instance.SessionInProgress;
        }

    }
}
