/*
 * Static helpers that log Firebase Analytics events whose whole payload is in the event name,
 * built by concatenation. For example, ShowApp("My App") logs SHOW_My_App and LogEventWinLevel(1,
 * 5) logs win_1_5.
 */
using UnityEngine;
using Firebase.Analytics;

public class FirebaseAnalystic : MonoBehaviour {

    public static void ShowApp(string package)
    {
        // Only spaces are replaced; despite the parameter name, AppPromotionController passes the
        // app's display name here.
        FirebaseAnalytics.LogEvent("SHOW_" + package.Replace(' ', '_'));
    }

    public static void ClickApp(string package)
    {
        FirebaseAnalytics.LogEvent("CLICK_" + package.Replace(' ', '_'));
    }

    public static void LogEventPlayLevel(int chap, int level)
    {
        FirebaseAnalytics.LogEvent("play_" + chap + "_" + level);
    }

    public static void LogEventWinLevel(int chap, int level)
    {
        FirebaseAnalytics.LogEvent("win_" + chap + "_" + level);
    }

    public static void LogEventLoseLevel(int chap, int level)
    {
        FirebaseAnalytics.LogEvent("lose_" + chap + "_" + level);
    }

    public static void LogEventGetCoin(string reason, int coin)
    {
        FirebaseAnalytics.LogEvent("getcoin_" + reason + "_" + coin);
    }

    public static void LogEventUseCoin(string reason, int coin)
    {
        FirebaseAnalytics.LogEvent("usecoin_" + reason + "_" + coin);
    }
}
