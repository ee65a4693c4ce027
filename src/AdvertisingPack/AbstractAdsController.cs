/*
 * Defines the contract every ad network controller implements: initialize, show and check
 * readiness for interstitial and rewarded video, and raise the public Action hooks on each ad
 * event.
 */
using System;

namespace AdvertisingPack
{
    public abstract class AbstractAdsController
    {
		public System.Action OnInterstitialImpression;
		public System.Action OnInterstitialFinished;

		public System.Action OnRewardedVideoImpression;
		public System.Action OnRewardedVideoSuccess;
		public System.Action OnRewardedVideoClosed;

        public abstract void Init();
        public abstract void ShowInterstitial();
        public abstract void ShowRewardedVideo();
		public abstract bool IsInterstitialReady();
		public abstract bool IsRewardedVideoReady();
    }
}
