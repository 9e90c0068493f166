/*
 * String names for data such as the cached promotion JSON, the high score, ad and gift settings
 * and the daily video cap. They are static fields rather than constants, and each value matches
 * its field name except APP_PROMOTION.
 */
using UnityEngine;

public class GameEnums
{

    public static string APP_DATA = "APP_DATA";
    public static string APP_PROMOTION = "APP_PROMOTION_DATA";
    public static string HIGH_SCORE = "HIGH_SCORE";
    public static string USER_NAME = "USER_NAME";
    public static string REVIVE = "REVIVE";
    public static string SPEED_UP = "SPEED_UP";
    public static string MESSAGE = "MESSAGE";

    public static string DELAY_AD = "DELAY_AD";
    public static string NUMBER_BOMB = "NUMBER_BOMB";
    public static string SHOW_CROSS = "SHOW_CROSS";
    public static string SHOW_AD = "SHOW_AD";
    public static string CHILDREN_AD = "CHILDREN_AD";
    public static string TIME_AD = "TIME_AD";
    public static string TIME_GIFT = "TIME_GIFT";
    public static string FIRST_GIFT = "FIRST_GIFT";
    public static string MIN_GIFT = "MIN_GIFT";
    public static string MAX_GIFT = "MAX_GIFT";
    public static string TIME_AD_PAUSE = "TIME_AD_PAUSE";
    public static string MAX_VIDEO = "MAX_VIDEO";
}
