/*
 * Reports the installed package's version name and version code to shared code, as the Forms
 * dependency for IAppVersionAndBuild. Each getter asks the package manager again through Info.
 */
using Android.App;
using Android.Content.PM;
using BelleRia.Classes;
using BelleRia.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(AppVersionAndBuild))]
namespace BelleRia.Droid
{
    /// <summary>
    /// The version name and code of the app's package.
    /// </summary>
    public class AppVersionAndBuild : IAppVersionAndBuild
    {
        PackageInfo Info
        {
            get { return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0); }
        }

        public string GetVersionNumber()
        {
            return Info.VersionName;
        }

        public string GetBuildNumber()
        {
            return Info.VersionCode.ToString();
        }
    }
}
