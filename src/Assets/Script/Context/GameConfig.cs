/*
 * Static configuration: preference key names, the Firebase database URL used by GetAppPromotion
 * and Context, level and star-unlock counts, and store links for more games and for rating.
 */
using UnityEngine;

public class GameConfig
{
    public static string STAR = "STAR";
    public static string SOUND = "SOUND";
    public static string MUSIC = "MUSIC";
    public static string G_2048 = "G_2048";
    public static string FIREBASE_URL = "https://promo-database.example/";

    public static int NUMBER_LEVEL = 100;
    public static int NUMBER_STAR_UNLOCK = 200;

    public static string MORE_GAME_LINK = "https://play.google.com/store/apps/developer?id=Sample+Studio";
    public static string RATE_LINK = "market://details?id=com.samplestudio.puzzle.google";
}
