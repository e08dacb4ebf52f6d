using BelleRia;
using BelleRia.Classes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelleRia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainTabbedPage : TabbedPage
    {
        public static MainTabbedPage instance;

        public MainTabbedPage()
        {
            InitializeComponent();
            // Other screens reach this page through the static instance. The most recently built
            // page replaces it.
            instance = this;

            // Subscribe before setting CurrentPage so that the switch to Training already fires
            // this handler and gives Training its active icon.
            this.CurrentPageChanged += OnCurrentPageChanged;
            this.CurrentPage = this.Children[1];
            // Keeps an existing session if the page is built again, instead of replacing it.
            SessionManager.instance = SessionManager.instance ?? new SessionManager();
            App.wifiCommunicator = DependencyService.Get<IWifiCommunicator>();
        }

        /// <summary>
        /// Public API wrapper for Navigation.PushAsync method.
        /// We want this so we can decouple Navigation from our views and treat cross-view navigation as one consistent system.
        /// </summary>
        /// <param name="contentPage"></param>
        public void NavigateOnTopOfTabbedPage(Xamarin.Forms.ContentPage contentPage)
        {
            Navigation.PushAsync(contentPage);
        }

        /// <summary>
        /// Changes tab icons based on what tab is being shown.
        /// </summary>
        public void OnCurrentPageChanged(object sender, System.EventArgs e)
        {
            int currentPageIndex = this.Children.IndexOf(this.CurrentPage);

            // Reset every tab to inactive first so only the selected tab ends up active.
            RemoteTab.IconImageSource      = "icn_tabbar_inactive_remotecontrol.png";
            TrainingTab.IconImageSource    = "icn_tabbar_inactive_training.png";
            ProfileTab.IconImageSource     = "icn_tabbar_inactive_settings.png";
            // Indices follow the XAML child order: 0 remote, 1 training, 2 profile.
            switch (currentPageIndex)
            {
                case 0:
                    RemoteTab.IconImageSource     = "icn_tabbar_active_remoteconrtrol.png";
                    break;
                case 1:
                    TrainingTab.IconImageSource   = "icn_tabbar_active_training.png";
                    break;
                case 2:
                    ProfileTab.IconImageSource    = "icn_tabbar_active_settings.png";
                    break;
                default:
                    break;
            }
        }
    }
}
