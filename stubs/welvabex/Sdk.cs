// Stand-in for the welvabex SDK (ads, user agreement, exit dialog, account login, analytics and the
// rank): no ad network, store or account service here. Every call is logged, and the exit dialog
// confirms. Ads are shown and rewarded, and the agreement lets the game start, unless a test's own
// call (the members marked "stand-in only") says otherwise.
using System.Collections.Generic;
using UnityEngine;

namespace welvabex
{
    public delegate void OpenAdResultCallback(bool isSuccess);
    public delegate void OnAdClosedCallback(bool isReward);
    public delegate void OnLoginSuccessListener(LoginInfo data);
    public delegate void OnLoginFailListener(string data);
    public delegate void OnExitGameCallback(bool isConfirmExit);

    public class UserInfo
    {
        public string userName;
        public int sex;
        public string headImgUrl;
        public string score_all;
        public string score_week;
    }

    public class LoginInfo
    {
        public string openId;
    }

    public static class SdkLoader
    {
        public static void init()
        {
            Debug.Log("SdkLoader.init");
        }
    }

    public static class LyGames
    {
        private static bool s_mustAgree = true;
        private static bool s_agreed = true;

        /// <summary>Stand-in only: whether the app requires the agreement and whether it was given.</summary>
        public static void SetUserAgreement(bool mustAgree, bool agreed)
        {
            s_mustAgree = mustAgree;
            s_agreed = agreed;
        }

        /// <summary>The project's id, which the SDK reads from its settings; this stand-in's is 1.</summary>
        public static string getPrjectId()
        {
            return "1";
        }

        public static bool isAgreeUserAgreement()
        {
            return s_agreed;
        }

        public static bool isAppMustUserAgreement()
        {
            return s_mustAgree;
        }

        public static void openUserAgreement()
        {
            Debug.Log("LyGames.openUserAgreement");
        }

        public static void openPrivacyPolicy()
        {
            Debug.Log("LyGames.openPrivacyPolicy");
        }

        public static void openExitGame(OnExitGameCallback callback)
        {
            Debug.Log("LyGames.openExitGame: confirmed");
            callback(true);
        }

        public static void showToast(string msg)
        {
            Debug.Log("Toast: " + msg);
        }
    }

    public static class LyAds
    {
        private static bool s_ready = true;
        private static bool s_rewarded = true;

        /// <summary>Stand-in only: whether an ad is ready to show, and whether it is watched to its reward.</summary>
        public static void SetAdReady(bool ready, bool rewarded = true)
        {
            s_ready = ready;
            s_rewarded = rewarded;
        }

        public static void loadExpressAd(string key, int width, int height)
        {
            Debug.Log("LyAds.loadExpressAd " + key + " " + width + " " + height);
        }

        public static void openExpressAd(string key, int width, int height, int left, int top,
            OpenAdResultCallback resultCallback, OnAdClosedCallback closedCallback)
        {
            Debug.Log("LyAds.openExpressAd " + key + " " + width + " " + height + " " + left + " " + top);
            resultCallback(s_ready);
        }

        /// <summary>Shows the ad; when it is ready, reports it shown, then closed, with its reward unless the test said otherwise.</summary>
        public static void openAd(string adId, OpenAdResultCallback resultCallback = null, OnAdClosedCallback closedCallback = null)
        {
            Debug.Log("LyAds.openAd " + adId + (s_ready ? "" : ": not ready"));
            resultCallback?.Invoke(s_ready);
            if (s_ready)
            {
                closedCallback?.Invoke(s_rewarded);
            }
        }

        public static void closeAd(string key)
        {
            Debug.Log("LyAds.closeAd " + key);
        }

        public static void closeAllBannerAd()
        {
            Debug.Log("LyAds.closeAllBannerAd");
        }
    }

    public static class LyAccount
    {
        public static bool isSupportLogin(string type)
        {
            return type == "wx";
        }

        /// <summary>Logs in with a new numeric openId.</summary>
        public static void login(string type, OnLoginSuccessListener successListener, OnLoginFailListener failListener)
        {
            LoginInfo info = new LoginInfo { openId = Random.Range(100000, 1000000).ToString() };
            Debug.Log("LyAccount.login " + type + " " + info.openId);
            successListener(info);
        }
    }

    public static class LyAnalytics
    {
        private static readonly Dictionary<string, int> s_counts = new Dictionary<string, int>();

        public static void eventNum(string eventId)
        {
            s_counts.TryGetValue(eventId, out int count);
            s_counts[eventId] = count + 1;
            Debug.Log("LyAnalytics.eventNum " + eventId + " " + s_counts[eventId]);
        }
    }

    public static class GameRank
    {
        private static readonly Dictionary<int, UserInfo> s_defaultUsers = new Dictionary<int, UserInfo>();

        public static void setDefaultUserInfo(int modeId, UserInfo userInfo)
        {
            s_defaultUsers[modeId] = userInfo;
            Debug.Log("GameRank.setDefaultUserInfo " + modeId + " " + userInfo.userName);
        }
    }
}
