/*
 * Runs interstitial and rewarded video ads through the Fyber plugin, giving each format its own
 * table-driven state machine that the plugin's static callbacks drive. Init must run first: it
 * starts the SDK, subscribes the handlers and sends a Request to both processes. A show call
 * starts a READY ad at once; otherwise it stamps the time, and OnAdAvailable starts the ad if it
 * loads within awaitLoading seconds. After finish, payout, failure or no-fill, the handlers
 * request a new ad at once, so each format keeps reloading itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FyberPlugin;

namespace AdvertisingPack
{
    public class FyberController : AbstractAdsController
    {
        private static bool printDebug = false;
        private Settings fyberSettings = null;
        public string appId = "";
		private InterstitialProcess interstitialProcess;

		/// <summary>
		/// Seconds stamp of the last unmet show request; 0 means none, and timestamp minus 0 is far
		/// larger than awaitLoading, so no auto-start happens.
		/// </summary>
		private int invokeInterstitialAfterLoad = 0;
		/// <summary>
		/// Whole seconds since the Unix epoch in UTC, truncated by the int cast.
		/// </summary>
		private int timestamp {
			get {
				return (int)(DateTime.UtcNow - new DateTime(1970,1,1)).TotalSeconds;
			}
		}

		private RewardedVideoProcess rewardedVideoProcess;
		private int invokeRewardedVideoAfterLoad = 0;
		/// <summary>
		/// Auto-start window in seconds: asked at 100 and loaded at 103 gives 3 &lt;= 3, so it
		/// starts; loaded at 104 does not.
		/// </summary>
		private int awaitLoading = 3;

		public FyberController()
        {
        }

        ~FyberController()
        {
            FyberCallback.AdStarted -= OnAdStarted;
            FyberCallback.AdFinished -= OnAdFinished;
            FyberCallback.AdAvailable -= OnAdAvailable;
            FyberCallback.AdNotAvailable -= OnAdNotAvailable;
            FyberCallback.RequestFail -= OnRequestFail;
            FyberCallback.NativeError -= OnNativeError;
        }

		#region Plugin methods

		public override void Init()
		{
			// Until this runs, both process fields are null, and
			// ShowInterstitial/ShowRewardedVideo would call ExecuteCommand on null.
			fyberSettings = Fyber.With(appId).Start();
			FyberCallback.AdStarted += OnAdStarted;
			FyberCallback.AdFinished += OnAdFinished;
			FyberCallback.AdAvailable += OnAdAvailable;
			FyberCallback.AdNotAvailable += OnAdNotAvailable;
			FyberCallback.RequestFail += OnRequestFail;
			FyberCallback.NativeError += OnNativeError;

			interstitialProcess = new InterstitialProcess();
			rewardedVideoProcess = new RewardedVideoProcess();
			// Request moves EMPTY to REQUESTING, and that transition fires the actual SDK request.
			interstitialProcess.ExecuteCommand (Command.Request);
			rewardedVideoProcess.ExecuteCommand (Command.Request);
		}

		/// <summary>
		/// A ready ad starts now; otherwise the ask is recorded and the ad starts if it loads within
		/// awaitLoading seconds.
		/// </summary>
		public override void ShowInterstitial()
		{
			if (IsInterstitialReady())
			{
				interstitialProcess.ExecuteCommand (Command.Invoke);
			}
			else
			{
				// If a request is already in flight, the Request below is a rejected no-op from
				// REQUESTING, so the stamp just waits on that load.
				invokeInterstitialAfterLoad = timestamp;
				interstitialProcess.ExecuteCommand (Command.Request);
			}
		}

		/// <summary>
		/// Same flow as ShowInterstitial, for the rewarded video process.
		/// </summary>
		public override void ShowRewardedVideo()
		{
			if (IsRewardedVideoReady())
			{
				rewardedVideoProcess.ExecuteCommand (Command.Invoke);
			}
			else
			{
				invokeRewardedVideoAfterLoad = timestamp;
				rewardedVideoProcess.ExecuteCommand (Command.Request);
			}
		}

		public override bool IsInterstitialReady()
		{
			// The null check lets callers ask before Init and get false.
			return interstitialProcess != null && interstitialProcess.CurrentState == AdState.READY;
		}

        public override bool IsRewardedVideoReady()
        {
            return rewardedVideoProcess != null && rewardedVideoProcess.CurrentState == AdState.READY;
		}

		#endregion

		#region Fyber callbacks

		private void OnNativeError(string message)
        {
            if(printDebug)
                Debug.Log("Catch native error: " + message);
        }

        private void OnRequestFail(RequestError requestError)
        {
            if (printDebug)
                Debug.Log("RequestError Description: " + requestError.Description);

			// The failure carries no format, so every process that is not READY is reset: Failed
			// only moves REQUESTING to EMPTY, and Request then starts over; in INVOKING or SHOWING
			// both commands are ignored.
			if(!IsInterstitialReady())
			{
				interstitialProcess.ExecuteCommand (Command.Failed);
				interstitialProcess.ExecuteCommand (Command.Request);
			}

            if (!IsRewardedVideoReady())
			{
                rewardedVideoProcess.ExecuteCommand (Command.Failed);
                rewardedVideoProcess.ExecuteCommand (Command.Request);
            }
        }


        private void OnAdStarted(FyberPlugin.Ad ad)
        {
			if (printDebug)
				Debug.Log("Receive OnAdStarted " + ad.AdFormat.ToString ());
			
			switch (ad.AdFormat) 
			{
			case FyberPlugin.AdFormat.INTERSTITIAL:
				// Clearing the stamp stops a later load from starting a second ad on its own.
				invokeInterstitialAfterLoad = 0;
				// Invoke on an unassigned delegate throws NullReferenceException, so subscribers
				// must set these hooks before ads play.
				OnInterstitialImpression.Invoke ();
				interstitialProcess.ExecuteCommand (Command.Show);
				break;
			case FyberPlugin.AdFormat.REWARDED_VIDEO:
				invokeRewardedVideoAfterLoad = 0;
				OnRewardedVideoImpression.Invoke ();
				rewardedVideoProcess.ExecuteCommand (Command.Show);
				break;
			}
        }

        private void OnAdFinished(AdResult result)
        {
			if (printDebug)
				Debug.Log("Receive OnAdFinished " + result.AdFormat.ToString ());
			
			switch (result.AdFormat) 
			{
			case FyberPlugin.AdFormat.INTERSTITIAL:
				OnInterstitialFinished.Invoke ();
				// Finish moves SHOWING or INVOKING to EMPTY, which the following Request needs,
				// since Request is only accepted from EMPTY.
				interstitialProcess.ExecuteCommand (Command.Finish);
				interstitialProcess.ExecuteCommand (Command.Request);
				break;
			case FyberPlugin.AdFormat.REWARDED_VIDEO:
				if (printDebug)
					Debug.Log ("result.Status " + result.Status);

				// Only this message counts as a completed view and leads to Payout; any other
				// close reports OnRewardedVideoClosed.
				if (result.Message.Equals("CLOSE_FINISHED")) 
				{
					OnRewardedVideoSuccess.Invoke ();
					rewardedVideoProcess.ExecuteCommand (Command.Payout);
				}
				else 
				{
					OnRewardedVideoClosed.Invoke ();
					rewardedVideoProcess.ExecuteCommand (Command.Finish);
				}
				rewardedVideoProcess.ExecuteCommand (Command.Request);
				break;
			}
        }


        private void OnAdAvailable(FyberPlugin.Ad ad)
        {
			if (printDebug)
				Debug.Log("Receive OnAdAvailable " + ad.AdFormat.ToString ());
			
			switch (ad.AdFormat) 
			{
			case FyberPlugin.AdFormat.INTERSTITIAL:
				// Loaded moves EMPTY or REQUESTING to READY and stores the ad object for StartAd.
				interstitialProcess.ExecuteCommand (Command.Loaded, ad);
				// Invoke moves READY to INVOKING and starts the stored ad; with no pending stamp,
				// the ad stays READY for a later show call.
				if( timestamp - invokeInterstitialAfterLoad <= awaitLoading)
				{
					interstitialProcess.ExecuteCommand (Command.Invoke);
				}
				break;
			case FyberPlugin.AdFormat.REWARDED_VIDEO:
				rewardedVideoProcess.ExecuteCommand (Command.Loaded, ad);
				if( timestamp - invokeRewardedVideoAfterLoad <= awaitLoading)
				{
					rewardedVideoProcess.ExecuteCommand (Command.Invoke);
				}
				break;
			}
        }

        private void OnAdNotAvailable(FyberPlugin.AdFormat format)
        {
            if (printDebug)
                Debug.Log("Receive OnAdNotAvailable " + format.ToString());
			
			switch (format) 
			{
			case FyberPlugin.AdFormat.INTERSTITIAL:
				// Failed returns REQUESTING to EMPTY so that the Request right after is accepted,
				// which retries the load at once.
				interstitialProcess.ExecuteCommand (Command.Failed);
				interstitialProcess.ExecuteCommand (Command.Request);
				break;
			case FyberPlugin.AdFormat.REWARDED_VIDEO:
				rewardedVideoProcess.ExecuteCommand (Command.Failed);
				rewardedVideoProcess.ExecuteCommand (Command.Request);
				break;
			}
        }
		#endregion

		public enum Command
		{
			Invoke,
			Show,
			Request,
			Finish,
			Payout,
			Loaded,
			Failed
		}

		public enum AdState
		{
			EMPTY,
			WAITING,
			REQUESTING,
			READY,
			INVOKING,
			SHOWING
		}

		/// <summary>
		/// State machine keyed by (state, command) pairs; any pair missing from the table leaves
		/// the state unchanged.
		/// </summary>
		class VideoProcess 
		{

			public AdState CurrentState { get; protected set; }

			protected Dictionary<StateTransition, AdState> transitions;

			public VideoProcess()
			{
				CurrentState = AdState.EMPTY;
				transitions = new Dictionary<StateTransition, AdState>
				{
					{ new StateTransition(AdState.EMPTY, Command.Request), AdState.REQUESTING },
					{ new StateTransition(AdState.EMPTY, Command.Loaded), AdState.READY },
					{ new StateTransition(AdState.REQUESTING, Command.Failed), AdState.EMPTY },
					{ new StateTransition(AdState.REQUESTING, Command.Loaded), AdState.READY },
					{ new StateTransition(AdState.READY, Command.Show), AdState.SHOWING },
					{ new StateTransition(AdState.READY, Command.Invoke), AdState.INVOKING },
					{ new StateTransition(AdState.INVOKING, Command.Show), AdState.SHOWING },
					{ new StateTransition(AdState.INVOKING, Command.Finish), AdState.EMPTY },
					{ new StateTransition(AdState.INVOKING, Command.Payout), AdState.EMPTY },
					{ new StateTransition(AdState.SHOWING, Command.Finish), AdState.EMPTY },
					{ new StateTransition(AdState.SHOWING, Command.Payout), AdState.EMPTY },
				};
			}

			/// <summary>
			/// Returns CurrentState for a missing pair, so callers treat "next equals current" as a
			/// rejected command; no entry in the table maps a state to itself.
			/// </summary>
			public AdState GetNext(Command command)
			{
				StateTransition transition = new StateTransition(CurrentState, command);
				AdState nextState;
				if(!transitions.TryGetValue(transition, out nextState)) {
					return CurrentState;
				}
				return nextState;
			}

			public virtual AdState MoveNext(Command command)
			{
				CurrentState = GetNext(command);
				return CurrentState;
			}

			protected class StateTransition
			{
				readonly AdState CurrentState;
				readonly Command Command;

				public StateTransition(AdState currentState, Command command)
				{
					CurrentState = currentState;
					Command = command;
				}

				/// <summary>
				/// Value hash for use as a dictionary key, built on the enums' integer values:
				/// EMPTY(0) with Request(2) gives 17+0+62 = 79, and REQUESTING(2) with Invoke(0)
				/// also gives 79, so Equals settles such clashes.
				/// </summary>
				public override int GetHashCode()
				{
					return 17 + 31 * CurrentState.GetHashCode() + 31 * Command.GetHashCode();
				}

				/// <summary>
				/// Equal when both fields match, so a freshly built transition finds its table
				/// entry.
				/// </summary>
				public override bool Equals(object obj)
				{
					StateTransition other = obj as StateTransition;
					return other != null && this.CurrentState == other.CurrentState && this.Command == other.Command;
				}
			}
		}

		class InterstitialProcess : VideoProcess
		{
			FyberPlugin.Ad interstitialAd;
			public InterstitialProcess() : base()
			{
				interstitialAd = null;
			}

			/// <summary>
			/// Runs after the state has moved to REQUESTING; with no network it fires Failed at
			/// once, returning to EMPTY.
			/// </summary>
			void RequestAd()
			{
				if(Application.internetReachability != NetworkReachability.NotReachable)
					InterstitialRequester.Create().Request();
				else
					ExecuteCommand (Command.Failed);
			}

			/// <summary>
			/// Runs in INVOKING; the ad reference is dropped after Start so one ad object is
			/// started at most once, and with no stored ad, Finish returns the process to EMPTY.
			/// </summary>
			void StartAd()
			{
				if(interstitialAd != null)
				{
					interstitialAd.Start();
					interstitialAd = null;
				}
				else 
				{
					ExecuteCommand (Command.Finish);
				}
			}

			/// <summary>
			/// The transition is checked before the state moves, and side effects run only for
			/// accepted commands. A Loaded with a null ad still reaches READY, and the next Invoke
			/// then falls into StartAd's Finish path.
			/// </summary>
			public void ExecuteCommand(Command command, FyberPlugin.Ad ad = null)
			{
				AdState next = GetNext(command);
				if (next != CurrentState) 
				{
					if (printDebug)
						Debug.Log ("InterstitialProcess - Command " + command + " switches state to " + GetNext(command));

					MoveNext(command);

					switch (command) 
					{
					case Command.Request:
						RequestAd ();
						break;
					case Command.Show:
						break;
					case Command.Invoke:
						StartAd();
						break;
					case Command.Finish:
					case Command.Payout:
						interstitialAd = null;
						break;
					case Command.Loaded:
						if(ad != null)
							interstitialAd = ad;
						break;
					case Command.Failed:
						interstitialAd = null;
						break;
					}
				} 
				else 
				{
					if(printDebug)
						Debug.LogError ("InterstitialProcess - wrong transition: " + command + " from state " + CurrentState);
				}
			}
		}

		/// <summary>
		/// Same flow as InterstitialProcess, but it loads rewarded videos with completion
		/// notification turned on.
		/// </summary>
		class RewardedVideoProcess : VideoProcess
		{
			FyberPlugin.Ad rewardedVideoAd;
			public RewardedVideoProcess() : base()
			{
				rewardedVideoAd = null;
			}

			void RequestAd()
			{
				if(Application.internetReachability != NetworkReachability.NotReachable)
					RewardedVideoRequester.Create().NotifyUserOnCompletion(true).Request();
				else 
					ExecuteCommand (Command.Failed);
			}

			void StartAd()
			{
				if(rewardedVideoAd != null)
				{
					rewardedVideoAd.Start();
					rewardedVideoAd = null;
				}
				else
				{
					ExecuteCommand (Command.Finish);
				}
			}

			public void ExecuteCommand(Command command, FyberPlugin.Ad ad = null)
			{
				AdState next = GetNext(command);
				if (next != CurrentState) 
				{
					if (printDebug)
						Debug.Log ("RewardedVideoProccess - Command " + command + " switches state to " + GetNext(command));

					MoveNext(command);

					switch (command) 
					{
					case Command.Request:
						RequestAd ();
						break;
					case Command.Show:
						break;
					case Command.Invoke:
						StartAd();
						break;
					case Command.Finish:
					case Command.Payout:
						rewardedVideoAd = null;
						break;
					case Command.Loaded:
						if(ad != null)
							rewardedVideoAd = ad;
						break;
					case Command.Failed:
						rewardedVideoAd = null;
						break;
					}
				} 
				else 
				{
					if(printDebug)
						Debug.LogError ("RewardedVideoProccess - wrong transition " + command + " from state " + CurrentState);
				}
			}
		}
	}
}
