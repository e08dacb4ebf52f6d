using BelleRia.Classes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelleRia
{
    public class App : Application
    {
        public static App instance;
        public static FirebaseHelper firebaseHelper;
        public static IWifiCommunicator wifiCommunicator;

        public App()
        {
            instance = this;
            firebaseHelper = new FirebaseHelper();

            MainPage = new NavigationPage(new Views.MainPage());
        }

        /// <summary>
        /// Signs the user out and returns to the login page; the next start stays on it.
        /// </summary>
        public void LogOut()
        {
            Preferences.Set("LoggedIn", false);
            firebaseHelper.SignOut();

            MainPage = new NavigationPage(new Views.MainPage());
        }
    }
}
