/*
 * Starts the program in one of two modes. By default it builds the game scene, steps one frame and
 * feeds each input line to Commands.Run. With "--ads" as the first argument, it wires console
 * printouts to the ad controller's callbacks and feeds lines to a small command table of its own.
 * Both modes share ReadCommands, which stops on "quit" or at the end of input.
 */
using System;
using System.Globalization;
using System.Threading;
using FyberPlugin;
using UnityEngine;

/// <summary>
/// The start: builds the game scene, runs a frame, then reads commands from standard input, one a
/// line (the game's Debug.Log lines go to standard output). "--ads" drives the ad library instead.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Sets invariant culture for the whole thread, so numbers that are printed or parsed
        // without an explicit culture use a dot for decimals.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length > 0 && args[0] == "--ads")
        {
            Ads();
            return;
        }

        Scene.Build();
        Host.RunFrame();
        Console.WriteLine("Ready. Type help.");
        ReadCommands(Commands.Run);
    }

    static void ReadCommands(Action<string> run)
    {
        // Piped input is echoed with a "> " prefix, so a transcript shows each command above its
        // output.
        bool echo = Console.IsInputRedirected;
        string line;
        // A null from ReadLine marks the end of input and ends the loop just as quit does.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            if (echo)
                Console.WriteLine("> " + line);
            // quit is caught here, before run, in both modes.
            if (line == "quit")
                break;
            run(line);
        }
    }

    const string AdsUsage = "init | interstitial | rewarded | ready | pump | closeearly on|off | net on|off | quit";

    /// <summary>
    /// The ad library (src/AdvertisingPack) against the ad SDK stand-in, which answers pending
    /// requests on a pump.
    /// </summary>
    static void Ads()
    {
        var ads = new AdvertisingPack.FyberController();
        ads.OnInterstitialImpression = () => Console.WriteLine("Interstitial shown");
        ads.OnInterstitialFinished = () => Console.WriteLine("Interstitial finished");
        ads.OnRewardedVideoImpression = () => Console.WriteLine("Rewarded video shown");
        ads.OnRewardedVideoSuccess = () => Console.WriteLine("Rewarded video watched to the end: reward");
        ads.OnRewardedVideoClosed = () => Console.WriteLine("Rewarded video closed early: no reward");
        Console.WriteLine("Ready. Commands: " + AdsUsage);
        ReadCommands(line =>
        {
            string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // The line is trimmed and non-empty by now, so a holds at least one word and a[0]
            // exists.
            bool onOff = a.Length == 2 && (a[1] == "on" || a[1] == "off");
            try
            {
                // The plain commands compare the whole line, so extra words after init, ready or
                // pump fall to the usage line.
                if (line == "init") ads.Init();
                else if (line == "interstitial") ads.ShowInterstitial();
                else if (line == "rewarded") ads.ShowRewardedVideo();
                else if (line == "ready") Console.WriteLine("interstitial ready: " + ads.IsInterstitialReady() + ", rewarded ready: " + ads.IsRewardedVideoReady());
                else if (line == "pump") FyberCallback.Pump();
                else if (a[0] == "closeearly" && onOff) Ad.WatchToEnd = a[1] == "off";
                else if (a[0] == "net" && onOff) Host.Reachability = a[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                else Console.WriteLine("? " + AdsUsage);
            }
            catch (Exception e)
            {
                // An exception is printed and the loop goes on to the next line.
                Console.WriteLine(e.Message);
            }
        });
    }
}
