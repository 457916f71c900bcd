// Plain stand-in for the lygame ad and analytics SDK: no ads are shown; each call prints one line.
// Rewarded videos (openAd with callbacks) follow videoMode, which the player's `ad` command sets.
using System;

namespace lygame
{
    public delegate void OpenAdResultCallback(bool isSucces);
    public delegate void OnAdClosedCallback(bool isReward);

    public static class LyAds
    {
        /// <summary>watch: opened and rewarded; skip: opened, closed early; none: no video to open.</summary>
        public static string videoMode = "watch";

        public static void openAd(string id) => Console.WriteLine("[LyAds] openAd " + id);

        public static void openAd(string id, OpenAdResultCallback onOpen, OnAdClosedCallback onClosed)
        {
            Console.WriteLine("[LyAds] openAd " + id + " (" + videoMode + ")");
            onOpen(videoMode != "none");
            if (videoMode != "none")
                onClosed(videoMode == "watch");
        }

        public static void openExpressAd(string id, int width, int height, int left, int top, OpenAdResultCallback onOpen, OnAdClosedCallback onClosed)
        {
            Console.WriteLine("[LyAds] openExpressAd " + id + " " + width + " " + height + " " + left + " " + top);
            onOpen(true);
        }

        public static void loadExpressAd(string id, int width, int height) => Console.WriteLine("[LyAds] loadExpressAd " + id + " " + width + " " + height);
        public static void closeAd(string id) => Console.WriteLine("[LyAds] closeAd " + id);
        public static void closeAllBannerAd() => Console.WriteLine("[LyAds] closeAllBannerAd");
    }

    public static class LyGames
    {
        public static void showToast(string text) => Console.WriteLine("[LyGames] showToast " + text);
        public static bool isShowUserAgreementBtn() => true;
        public static void openUserAgreement() => Console.WriteLine("[LyGames] openUserAgreement");
        public static void openPrivacyPolicy() => Console.WriteLine("[LyGames] openPrivacyPolicy");
    }

    public static class LyAnalytics
    {
        public static void finishLevel(string level, string extra) => Console.WriteLine("[LyAnalytics] finishLevel " + level + " " + extra);
        public static void failLevel(string level, string extra) => Console.WriteLine("[LyAnalytics] failLevel " + level + " " + extra);
    }
}
