// Stand-in for the FyberPlugin ad SDK: not the SDK. No ad network is reached. A request is
// answered on the next FyberCallback.Pump() with an ad available; Ad.Start reports the ad started
// and then finished.
using System;
using System.Collections.Generic;

namespace FyberPlugin
{
    public enum AdFormat { INTERSTITIAL, REWARDED_VIDEO }

    public enum AdStatus { OK, Error }

    public class Settings { }

    public class Fyber
    {
        public static Fyber With(string appId) { return new Fyber(); }

        public Settings Start() { return new Settings(); }
    }

    public class RequestError
    {
        public string Description;
    }

    public class AdResult
    {
        public AdFormat AdFormat;
        public AdStatus Status;
        public string Message;
    }

    public class Ad
    {
        /// <summary>false: the user closes a rewarded video before its end.</summary>
        public static bool WatchToEnd = true;

        public AdFormat AdFormat { get; private set; }

        public Ad(AdFormat format) { AdFormat = format; }

        public void Start()
        {
            FyberCallback.Started(this);
            var watched = AdFormat != AdFormat.REWARDED_VIDEO || WatchToEnd;
            FyberCallback.Finished(new AdResult {
                AdFormat = AdFormat, Status = AdStatus.OK, Message = watched ? "CLOSE_FINISHED" : "CLOSE_ABORTED" });
        }
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<string> NativeError;

        static readonly List<AdFormat> pending = new List<AdFormat>();

        internal static void Request(AdFormat format) { pending.Add(format); }

        internal static void Started(Ad ad) { if (AdStarted != null) AdStarted(ad); }

        internal static void Finished(AdResult result) { if (AdFinished != null) AdFinished(result); }

        /// <summary>Answers the requests made since the last pump: each gets an ad.</summary>
        public static void Pump()
        {
            var answered = pending.ToArray();
            pending.Clear();
            foreach (var format in answered)
                if (AdAvailable != null) AdAvailable(new Ad(format));
        }
    }

    public class InterstitialRequester
    {
        public static InterstitialRequester Create() { return new InterstitialRequester(); }

        public void Request() { FyberCallback.Request(AdFormat.INTERSTITIAL); }
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }

        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { return this; }

        public void Request() { FyberCallback.Request(AdFormat.REWARDED_VIDEO); }
    }
}
