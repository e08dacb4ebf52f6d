/*
 * Launcher activity shown with the splash theme; on creation it starts MainActivity, and NoHistory
 * keeps the splash off the back stack.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms;

namespace BelleRia.Droid
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.StartActivity(typeof(MainActivity));
        }
    }
}
