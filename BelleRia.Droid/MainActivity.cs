/*
 * Hosts the Forms app in one portrait activity. It starts Forms, loads App, and then lets each of
 * the two video page types switch the screen between free rotation and portrait by sending
 * messages.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using BelleRia.Views;
using Xamarin.Forms;

namespace BelleRia.Droid
{
    /// <summary>
    /// Screen size and orientation changes are declared as handled by the activity, so a rotation
    /// does not recreate it or reload the Forms app.
    /// </summary>
    [Activity(Label = "BelleRia", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Forms has to be initialized before LoadApplication builds App and its pages.
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());

            // The video pages allow landscape while they are shown; the rest of the app is portrait.
            AllowLandscapeWhileShown<VideoPlayerPage>();
            AllowLandscapeWhileShown<VideoAutoplayPage>();
        }

        void AllowLandscapeWhileShown<TPage>() where TPage : Page
        {
            // The subscriptions are keyed by message name and sender type, so only a TPage sender
            // switches the orientation. FullSensor allows every rotation the sensor reports.
            MessagingCenter.Subscribe<TPage>(this, "allowLandScapePortrait", sender => RequestedOrientation = ScreenOrientation.FullSensor);
            MessagingCenter.Subscribe<TPage>(this, "preventLandScape", sender => RequestedOrientation = ScreenOrientation.Portrait);
        }
    }
}
