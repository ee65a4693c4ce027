/*
 * Drives the ad controller through its callbacks, each appending a two-character mark to one log,
 * so assertions check the exact order of shows, rewards and closes. Ads become ready on a
 * FyberCallback.Pump. The last test checks the scene's forest swap instead.
 */
using System;
using System.Reflection;
using System.Text;
using System.Threading;
using AdvertisingPack;
using FyberPlugin;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest, IDisposable
{
    readonly StringBuilder log = new StringBuilder();
    FyberController ads;

    /// <summary>
    /// Marks: I+ interstitial shown, I. interstitial finished, R+ rewarded shown, R$ reward given,
    /// Rx rewarded closed.
    /// </summary>
    void Init()
    {
        ads = new FyberController();
        ads.OnInterstitialImpression = () => log.Append("I+");
        ads.OnInterstitialFinished = () => log.Append("I.");
        ads.OnRewardedVideoImpression = () => log.Append("R+");
        ads.OnRewardedVideoSuccess = () => log.Append("R$");
        ads.OnRewardedVideoClosed = () => log.Append("Rx");
        ads.Init();
    }

    public void Dispose()
    {
        // Finalize is protected, so reflection runs it now; WatchToEnd returns to true for the
        // next test.
        if (ads != null)
            typeof(FyberController).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ads, null);
        FyberCallback.Pump();
        Ad.WatchToEnd = true;
    }

    [Fact]
    public void ReadyAdsPlayAndAreRequestedAgain()
    {
        Init();
        Assert.False(ads.IsInterstitialReady() || ads.IsRewardedVideoReady());
        FyberCallback.Pump();
        Assert.True(ads.IsInterstitialReady() && ads.IsRewardedVideoReady());
        ads.ShowInterstitial();
        ads.ShowRewardedVideo();
        Assert.Equal("I+I.R+R$", log.ToString());

        // This pump brings the replacement ads; with WatchToEnd false the video closes early,
        // logging R+ then Rx with no R$.
        FyberCallback.Pump();
        Ad.WatchToEnd = false;
        ads.ShowRewardedVideo();
        Assert.Equal("I+I.R+R$R+Rx", log.ToString());

        FyberCallback.Pump();
        // Offline, the first pair plays the loaded ads (I+I.R+Rx), the second finds nothing ready
        // and logs nothing, and the pump loads nothing.
        Host.Reachability = NetworkReachability.NotReachable;
        ads.ShowInterstitial();
        ads.ShowRewardedVideo();
        ads.ShowInterstitial();
        ads.ShowRewardedVideo();
        FyberCallback.Pump();
        Assert.Equal("I+I.R+R$R+RxI+I.R+Rx", log.ToString());
        Assert.False(ads.IsInterstitialReady() || ads.IsRewardedVideoReady());
    }

    [Fact]
    public void AnAskStartsTheAdOnArrivalWithinTheWindowOnly()
    {
        Init();
        ads.ShowInterstitial();
        FyberCallback.Pump();
        Assert.Equal("I+I.", log.ToString());
        FyberCallback.Pump();
        Assert.Equal("I+I.", log.ToString());
        Assert.True(ads.IsInterstitialReady() && ads.IsRewardedVideoReady());

        // The first call plays the ready video and the second only asks; the next video arrives
        // 4.1 seconds later, past the window, so it loads without starting.
        ads.ShowRewardedVideo();
        ads.ShowRewardedVideo();
        Thread.Sleep(4100);
        FyberCallback.Pump();
        Assert.Equal("I+I.R+R$", log.ToString());
        Assert.True(ads.IsRewardedVideoReady());
    }

    [Fact]
    public void ForestTreesBecomePrefabCopiesOnce()
    {
        var forest = Find("Forest");
        var change = forest.GetComponent<ChangeObjectToPrefab>();
        Assert.Equal(3, change.objects.Length);
        var old = change.objects[0];
        Run("set Forest/Tree Transform eulerAngles 0,90,0", "set Forest ChangeObjectToPrefab doIt true", "frames 1");
        Assert.True(old == null);
        Assert.False(change.doIt);
        var copies = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            copies[i] = forest.transform.GetChild(i);
            Assert.Equal("Tree", copies[i].name);
            Assert.NotNull(copies[i].GetComponent<Tree>());
            // Copy i sits at x = -30 + 5i, so -30, -25 and -20, each at y 0 and z -30.
            Assert.Equal(new Vector3(-30 + 5 * i, 0, -30).ToString(), copies[i].position.ToString());
        }
        Assert.Equal(90, copies[0].eulerAngles.y, 3);
        // Two more frames still leave the same three copies, so the swap happened once.
        Run("frames 2");
        Assert.Equal(3, forest.transform.childCount);
        Assert.All(copies, c => Assert.True(c != null));
    }
}
