// Stand-in for Fyber's ad SDK, an ad service that isn't rebuilt here: a request is answered at once,
// with an ad when the SDK was last started with an app id, else with a RequestError; an ad that
// starts says that it plays and finishes, watched to the end.
using System;

namespace FyberPlugin
{
    public enum AdFormat { INTERSTITIAL, REWARDED_VIDEO }

    public enum AdStatus { OK, Error }

    public class Fyber
    {
        static string startedAppId = string.Empty;
        readonly string appId;
        string securityToken;

        Fyber(string appId) { this.appId = appId; }

        public static Fyber With(string appId) { return new Fyber(appId); }

        public Fyber WithSecurityToken(string securityToken)
        {
            this.securityToken = securityToken;
            return this;
        }

        public void Start()
        {
            startedAppId = appId;
            Console.WriteLine("Fyber started with app id " + appId + " and token " + securityToken);
        }

        internal static void Request(AdFormat format)
        {
            if (string.IsNullOrEmpty(startedAppId)) FyberCallback.RequestFail?.Invoke(new RequestError { Description = "no app id was started" });
            else FyberCallback.AdAvailable?.Invoke(new Ad { AdFormat = format });
        }
    }

    public class InterstitialRequester
    {
        public static InterstitialRequester Create() { return new InterstitialRequester(); }

        public void Request() { Fyber.Request(AdFormat.INTERSTITIAL); }
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }

        /// <summary>
        /// The notify argument is ignored in this stub, so no completion notice appears; in Fyber's
        /// SDK it sets whether the user is told when a rewarded video is completed.
        /// </summary>
        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { return this; }

        public void Request() { Fyber.Request(AdFormat.REWARDED_VIDEO); }
    }

    public class Ad
    {
        public AdFormat AdFormat;

        public void Start()
        {
            Console.WriteLine(AdFormat + " ad plays");
            FyberCallback.AdStarted?.Invoke(this);
            FyberCallback.AdFinished?.Invoke(new AdResult { AdFormat = AdFormat, Status = AdStatus.OK, Message = "CLOSE_FINISHED" });
        }
    }

    public class AdResult
    {
        public AdFormat AdFormat;
        public AdStatus Status;
        public string Message;
    }

    public class RequestError
    {
        public string Description;
    }

    public static class FyberCallback
    {
        public static Action<string> NativeError;
        public static Action<Ad> AdAvailable;
        public static Action<AdFormat> AdNotAvailable;
        public static Action<RequestError> RequestFail;
        public static Action<Ad> AdStarted;
        public static Action<AdResult> AdFinished;
    }
}
