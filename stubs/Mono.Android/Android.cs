// Stand-in for the Android runtime (Mono.Android): the activities, context, package manager,
// content providers, Wi-Fi manager and video view that the app uses, run as plain .NET with
// no device. Launcher starts the activity marked MainLauncher = true as Android does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Android.Content.ContextWrapper
    {
        ScreenOrientation requestedOrientation = ScreenOrientation.Unspecified;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void Finish()
        {
            Launcher.Finished(this);
        }

        public void StartActivity(Type type)
        {
            Launcher.Start(type);
        }

        public ScreenOrientation RequestedOrientation
        {
            get { return requestedOrientation; }
            // Only records and logs the value here; no screen turns, and no configuration change
            // reaches the activity.
            set
            {
                requestedOrientation = value;
                Launcher.Log("orientation: " + value);
            }
        }

        internal void Create(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    public class Application : Android.Content.ContextWrapper
    {
        public static Android.Content.Context Context { get; } = new Application();
    }

    /// <summary>
    /// Starts the app as Android's launcher does: the activity marked MainLauncher = true is
    /// created and its OnCreate called; StartActivity creates the next one. An activity with
    /// NoHistory leaves the back stack once another starts.
    /// </summary>
    public static class Launcher
    {
        static readonly List<Activity> backStack = new List<Activity>();

        /// <summary>Where the stand-in reports what a phone would show or do (orientation, the text screen).</summary>
        public static Action<string> Log = Console.WriteLine;

        public static event Action AllFinished;

        public static Activity Current => backStack.LastOrDefault();

        public static void Launch(params Assembly[] appAssemblies)
        {
            Type main = appAssemblies.SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No activity is marked MainLauncher = true.");
            Start(main);
        }

        /// <summary>
        /// OnCreate runs at once, inside the caller's StartActivity, where Android creates the next
        /// activity later on the main thread after the caller returns; no OnStart or OnResume
        /// follows in this stub.
        /// </summary>
        internal static void Start(Type type)
        {
            Activity previous = Current;
            var activity = (Activity)Activator.CreateInstance(type);
            backStack.Add(activity);
            activity.Create(null);
            if (previous != null && previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                backStack.Remove(previous);
        }

        internal static void Finished(Activity activity)
        {
            backStack.Remove(activity);
            if (backStack.Count == 0)
                AllFinished?.Invoke();
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi";

        protected Context()
        {
            SetHandle(Java.Interop.JniRuntimeAccess.NewHandle(this), Android.Runtime.JniHandleOwnership.DoNotTransfer);
        }

        public abstract Java.Lang.Object GetSystemService(string name);
        public abstract PackageManager PackageManager { get; }
        public abstract string PackageName { get; }
        public abstract ContentResolver ContentResolver { get; }
    }

    public class ContextWrapper : Context
    {
        static readonly Android.Net.Wifi.WifiManager wifi = new Android.Net.Wifi.WifiManager();

        /// <summary>
        /// Only the Wi-Fi service is given; any other name gives null in this stub, where Android
        /// has many system services.
        /// </summary>
        public override Java.Lang.Object GetSystemService(string name) => name == WifiService ? wifi : null;
        public override PackageManager PackageManager { get; } = new PackageManager();
        public override string PackageName => PackageManager.Manifest.Root.Attribute("package").Value;
        public override ContentResolver ContentResolver { get; } = new ContentResolver();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentProviderAttribute : Attribute
    {
        public ContentProviderAttribute(string[] authorities) { Authorities = authorities; }
        public string[] Authorities { get; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Value { get; set; }
    }

    public abstract class ContentProvider : Java.Lang.Object
    {
        public Context Context { get; internal set; }
        public virtual bool OnCreate() => true;
        public abstract AssetFileDescriptor OpenAssetFile(Android.Net.Uri uri, string mode);
    }

    /// <summary>Finds the content provider declared for a URI's authority, creating it on first use.</summary>
    public class ContentResolver
    {
        static readonly Dictionary<string, ContentProvider> providers = new Dictionary<string, ContentProvider>();

        public AssetFileDescriptor OpenAssetFileDescriptor(Android.Net.Uri uri, string mode)
        {
            return Provider(uri.Authority).OpenAssetFile(uri, mode);
        }

        /// <summary>
        /// A provider is created and its OnCreate called on the first request for its authority,
        /// where Android creates the app's declared providers as its process starts.
        /// </summary>
        static ContentProvider Provider(string authority)
        {
            lock (providers)
            {
                if (!providers.TryGetValue(authority, out ContentProvider provider))
                {
                    Type type = Android.Runtime.AppTypes.Find(t => t.GetCustomAttribute<ContentProviderAttribute>()?.Authorities.Contains(authority) == true)
                        ?? throw new FileNotFoundException("No content provider for " + authority);
                    provider = (ContentProvider)Activator.CreateInstance(type);
                    provider.Context = Android.App.Application.Context;
                    provider.OnCreate();
                    providers[authority] = provider;
                }
                return provider;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Portrait = 1, FullSensor = 10 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    [Flags]
    public enum PackageInfoFlags { None = 0 }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    /// <summary>Answers from the app's AndroidManifest.xml, next to the app.</summary>
    public class PackageManager : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        XDocument manifest;

        internal XDocument Manifest => manifest ?? (manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")));

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            XElement root = Manifest.Root;
            // An unknown package throws InvalidOperationException carrying the Java name in its
            // message, not the PackageManager.NameNotFoundException that Mono.Android throws.
            if ((string)root.Attribute("package") != packageName)
                throw new InvalidOperationException("android.content.pm.PackageManager.NameNotFoundException: " + packageName);
            return new PackageInfo
            {
                VersionName = (string)root.Attribute(android + "versionName"),
                VersionCode = (int)root.Attribute(android + "versionCode")
            };
        }
    }
}

namespace Android.Content.Res
{
    public class AssetFileDescriptor : Java.Lang.Object
    {
        readonly Func<Stream> open;

        public AssetFileDescriptor(Func<Stream> open) { this.open = open; }

        public Stream CreateInputStream() => open();
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        Uri(string text) { Text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Text { get; }

        /// <summary>Case kept as written: Android compares authorities exactly.</summary>
        public string Authority => AfterScheme.Split('/')[0];
        /// <summary>
        /// Everything after the authority, query and fragment included, is unescaped into the path,
        /// where Android's Uri keeps the query and fragment out of its path.
        /// </summary>
        public string Path => System.Uri.UnescapeDataString(AfterScheme.Substring(Authority.Length));

        string AfterScheme => Text.Substring(Text.IndexOf("://", StringComparison.Ordinal) + 3);

        public override string ToString() => Text;
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        public MulticastLock CreateMulticastLock(string tag) => new MulticastLock(tag);

        /// <summary>Lets broadcast replies in; the stand-in's network always does.</summary>
        public class MulticastLock : Java.Lang.Object
        {
            internal MulticastLock(string tag) { }
            public void Acquire() { }
        }
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
    }
}

namespace Android.Provider
{
    public static class OpenableColumns
    {
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
    }
}
