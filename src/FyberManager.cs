using UnityEngine;
using FyberPlugin;

// This script is to handle ads callbacks and requests from our game using Fyber Unity Plugin

public class FyberManager : MonoBehaviour
{
    /// <summary>
    /// Set on every Awake with no check for an existing instance, so a later FyberManager replaces
    /// this reference.
    /// </summary>
    public static FyberManager _instance;
    private Ad interstitialAd;        // cached interstitial ad to show when able
    private Ad rewardedVideoAd;        // cached rewarded video ad to show when able
    public bool enableDebugGUI;        // set to true for adding in-game buttons to call actual Ad request

    public string appId = string.Empty;
    public string securityToken = string.Empty;
    public string androidAppId = string.Empty;
    public string AndroidSecurityToken = string.Empty;

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        // The Android values replace whatever was set for appId and securityToken. Start reads
        // those fields, so this must run first.
        appId = androidAppId;
        securityToken = AndroidSecurityToken;
    }

    void Start()
    {
        // start fyber sdk with your appId and securityToken
        Fyber
            .With(appId)
            .WithSecurityToken(securityToken)
            .Start();
    }

    #region FyberCallback observer registration Functions
    /// <summary>
    /// Each subscription here has a matching removal in OnDisable. Without it, the static events
    /// would keep calling this component after it is destroyed.
    /// </summary>
    void OnEnable()
    {
        FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;
        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;

    }

    void OnDisable()
    {
        FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.RequestFail -= OnRequestFail;
        FyberCallback.AdStarted -= OnAdStarted;
        FyberCallback.AdFinished -= OnAdFinished;
    }
    #endregion

    // This is to handle events from native sdk (Android or iOS)
    public void OnNativeExceptionReceivedFromSDK(string message)
    {
    }

    // Call this function to see interstitial
    public void ShowInterstitial()
    {
        if (interstitialAd != null)
        {
            // Requires a scene object named "Radio" with PlayMusic. The music stays muted until
            // OnAdFinished unmutes it.
            GameObject.Find("Radio").GetComponent<PlayMusic>().MuteUnmute(true);

            interstitialAd.Start();

            // Clearing the cache means each ad shows at most once. A new request is needed before
            // the next show.
            this.interstitialAd = null;

        }
    }

    // Call this function to see rewardedvideo
    public void ShowVideo()
    {

        if (rewardedVideoAd != null)
        {
            GameObject.Find("Radio").GetComponent<PlayMusic>().MuteUnmute(true);

            rewardedVideoAd.Start();

            // As with interstitials, the cached ad is used only once.
            this.rewardedVideoAd = null;
        }
    }


    // Request for an interstitial.
    // Interstitials will be notified by the "OnAdAvailable" event.
    public void RequestInterstitial()
    {
        InterstitialRequester.Create().Request();
    }

    // Request for a rewarded video.
    // Rewarded videos might be notified by the "OnAdAvailable" event and ready to be shown.
    public void RequestRewardedVideo()
    {
        // Completion notification to the user is turned off.
        Debug.Log("Hello");

        RewardedVideoRequester.Create().NotifyUserOnCompletion(false).Request();
    }

    #region FyberCallback Observer Functions
    // Called whenever an Ad (Rewarded video or interstitial) is ready to be shown.
    // This event is called upon Ad Available callback.
    void OnAdAvailable(Ad ad)
    {
        Debug.Log("AD Available " + ad.AdFormat.ToString());
       
        // Every available ad is shown at once, so a request here means request and show.
        switch (ad.AdFormat)
        {
            case AdFormat.INTERSTITIAL:
                interstitialAd = ad;
                // show the interstitial
               ShowInterstitial();
                break;
            case AdFormat.REWARDED_VIDEO:
                rewardedVideoAd = ad;
                // show our video
                 ShowVideo();
                break;
        }
    }


    // Called whenever an Ad (Rewarded video or interstitial) can't be show.
    // This event is called upon Ad NOT Available callback.
    void OnAdNotAvailable(AdFormat adFormat)
    {
       Debug.Log("AD not Available " + adFormat.ToString());
       
        // handling the availability of the rewardedVideo
        switch (adFormat)
        {
            case AdFormat.INTERSTITIAL:
                interstitialAd = null;
                break;
            case AdFormat.REWARDED_VIDEO:
                rewardedVideoAd = null;
                break;
        }


    }

    // Called whenever a Request fails
    void OnRequestFail(RequestError error)
    {
      Debug.Log("OnRequestError: " + error.Description);
      
    }

    // Called whenever an ad start
    // This event is called upon Ad Started callback.
    void OnAdStarted(Ad ad)
    {
        
        // Clears the cache again for ads started by a path other than ShowInterstitial or
        // ShowVideo.
        switch (ad.AdFormat)
        {
            case AdFormat.INTERSTITIAL:
                interstitialAd = null;
                break;
            case AdFormat.REWARDED_VIDEO:
                rewardedVideoAd = null;
                break;
        }
        
    }


    // called whenever showing an ad is complete
    void OnAdFinished(AdResult result)
    {

        switch (result.AdFormat)
        {

            case AdFormat.INTERSTITIAL:
                GameObject.Find("Radio").GetComponent<PlayMusic>().MuteUnmute(false);
               
                Debug.Log("interstitial closed with result: " + result.Status + "and message: " + result.Message);

                break;

            case AdFormat.REWARDED_VIDEO:// handling case of rewarded video
                    GameObject.Find("Radio").GetComponent<PlayMusic>().MuteUnmute(false);
                Debug.Log("rewarded video closed with result: " + result.Status + "and message: " + result.Message);
                // A video closed early or ended by an error earns nothing.
                if (result.Status != AdStatus.OK || result.Message != "CLOSE_FINISHED") break;

                // The reward depends on the static AdsManager.currencyType at the moment the video
                // finishes. It has a single value, so at most one of these branches runs.
                if (AdsManager.currencyType == AdsManager.CurrencyType.Keys)
                {

                   
                    GlobalData.Instance.remainingKeys += 1;
                    // Both reward paths look up "MenuManager", so a reward only lands while that
                    // object exists in the loaded scene.
                    GameObject.Find("MenuManager").GetComponent<KeysManager>().AddKeys();

                   

                }


                if (AdsManager.currencyType == AdsManager.CurrencyType.Levels)
                {
                    GameObject.Find("MenuManager").GetComponent<AdsManager>().WatchedAdForLevelUnlockSuccessful();

                }

               
                if (AdsManager.currencyType == AdsManager.CurrencyType.Cars)
                {
                    GameObject.Find("MenuManager").GetComponent<AdsManager>().WatchedAdForCarUnlock();

                }

                break;
        }
    }
    #endregion

    /// <summary>
    /// Draws test buttons only when enableDebugGUI is set. The rectangles are in screen pixels.
    /// </summary>
    void OnGUI()
    {
        if (enableDebugGUI)
        {
            if (GUI.Button(new Rect(10, 10, 150, 100), "Request Interstitial"))// this Buttom is to Call Ad Request
            {
                RequestInterstitial();
            }

            if (GUI.Button(new Rect(10, 120, 150, 100), "Show Interstitial"))
            {
                ShowInterstitial();
            }

            if (GUI.Button(new Rect(170, 10, 150, 100), "Request Video"))
            {
                RequestRewardedVideo();
            }

            if (GUI.Button(new Rect(170, 120, 150, 100), "Show Video"))
            {
                ShowVideo();
            }
        }
    }
}
