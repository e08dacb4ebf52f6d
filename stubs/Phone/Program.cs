// Stand-in for the phone: starts the app the way Android's launcher does, on one UI thread,
// and runs the text screen on standard input and output until "quit" or the end of input.
// The phone's language is the setting BELLERIA_LOCALE (default "en").
using System;
using System.Globalization;
using System.Reflection;
using Android.App;
using Xamarin.Forms.Platform.Android;

static class Program
{
    static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(Environment.GetEnvironmentVariable("BELLERIA_LOCALE") ?? "en");
        Launcher.Log = TextScreen.Write;
        UiThread.Start().Invoke(() => Launcher.Launch(Assembly.Load(args.Length > 0 ? args[0] : "BelleRia.Droid")));
        TextScreen.Run(Console.In);
        return 0;
    }
}
