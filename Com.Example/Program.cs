// Drives the training machine through the binding: address and port from the arguments
// (default 127.0.0.1 25020).
using System;
using System.Threading;
using Com.Java.Libwifiudpdatagram;

static class Program
{
    static void Main(string[] args)
    {
        string ip = args.Length > 0 ? args[0] : "127.0.0.1";
        // A port argument that is not a number makes int.Parse throw.
        int port = args.Length > 1 ? int.Parse(args[1]) : 25020;

        var helper = new WifiDatagramHelper(Android.App.Application.Context, ip, port);
        Console.WriteLine("BuildConfig.Debug: " + BuildConfig.Debug);
        // The connection state is printed before any command and again after the stop.
        Console.WriteLine("connected: " + helper.ConnectedToMachine());

        // The time, frequency and amplitude are all sent before SetRunning(true).
        helper.SetTime(30);
        helper.SetFrequency(35);
        helper.SetAmplitude(1);
        Console.WriteLine("start");
        helper.SetRunning(true);
        // Each state lasts for the sleep after it: 3 s running, 3 s paused and 2 s resumed, before
        // the stop.
        Thread.Sleep(3000);
        Console.WriteLine("pause");
        helper.SetPaused(true);
        Thread.Sleep(3000);
        Console.WriteLine("resume");
        helper.SetPaused(false);
        Thread.Sleep(2000);
        Console.WriteLine("stop");
        helper.SetRunning(false);
        Console.WriteLine("connected: " + helper.ConnectedToMachine());
    }
}
