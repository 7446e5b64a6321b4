// Stand-in for the Appodeal ad SDK's Unity API: an ad "plays" at once and is reported to the registered listeners; no network.
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();
        void onNonSkippableVideoFailedToLoad();
        void onNonSkippableVideoShown();
        void onNonSkippableVideoFinished();
        void onNonSkippableVideoClosed();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int SKIPPABLE_VIDEO = 2;
        public const int BANNER = 4;
        public const int REWARDED_VIDEO = 128;
        public const int NON_SKIPPABLE_VIDEO = 128;

        // The reward the dashboard would configure for a rewarded video.
        public static int rewardAmount = 0;
        public static string rewardName = string.Empty;

        private static IInterstitialAdListener interstitialListener;
        // Rewarded and non-skippable video share the flag 128: the listener set last for either hears the video.
        private static object videoListener;

        /// <summary>
        /// This only logs; the real SDK starts loading ads of the given types for the app key, and
        /// this stub ignores both arguments.
        /// </summary>
        public static void initialize(string appKey, int adTypes)
        {
            Debug.Log("Appodeal: initialize " + adTypes);
        }

        public static void confirm(int adTypes)
        {
            Debug.Log("Appodeal: confirm " + adTypes);
        }

        public static void disableLocationPermissionCheck()
        {
            Debug.Log("Appodeal: location permission check disabled");
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitialListener = listener; }
        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener) { videoListener = listener; }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { videoListener = listener; }
        internal static void Reset() { interstitialListener = null; videoListener = null; }

        // Plays one ad of the requested types (video before interstitial before banner).
        public static bool show(int adTypes)
        {
            // In this stub every listener call runs synchronously inside show, before it returns
            // true. The real SDK shows the ad asynchronously and reports its callbacks later.
            if ((adTypes & REWARDED_VIDEO) != 0)
            {
                Debug.Log("Appodeal: show video");
                var nonSkippableVideoListener = videoListener as INonSkippableVideoAdListener;
                var rewardedVideoListener = videoListener as IRewardedVideoAdListener;
                if (nonSkippableVideoListener != null) nonSkippableVideoListener.onNonSkippableVideoShown();
                if (rewardedVideoListener != null) rewardedVideoListener.onRewardedVideoShown();
                if (nonSkippableVideoListener != null) nonSkippableVideoListener.onNonSkippableVideoFinished();
                if (rewardedVideoListener != null) rewardedVideoListener.onRewardedVideoFinished(rewardAmount, rewardName);
                if (nonSkippableVideoListener != null) nonSkippableVideoListener.onNonSkippableVideoClosed();
                if (rewardedVideoListener != null) rewardedVideoListener.onRewardedVideoClosed();
                return true;
            }
            if ((adTypes & INTERSTITIAL) != 0)
            {
                Debug.Log("Appodeal: show interstitial");
                // With this stub, Monetization.ShowAd gets its watched callback before show
                // returns.
                if (interstitialListener != null) interstitialListener.onInterstitialShown();
                if (interstitialListener != null) interstitialListener.onInterstitialClosed();
                return true;
            }
            if ((adTypes & SKIPPABLE_VIDEO) != 0)
            {
                Debug.Log("Appodeal: show skippable video");
                return true;
            }
            if ((adTypes & BANNER) != 0)
            {
                Debug.Log("Appodeal: show banner");
                return true;
            }
            return false;
        }
    }
}
