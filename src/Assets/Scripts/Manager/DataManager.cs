/*
 * Static wrapper over PlayerPrefs that holds saved progress and settings. Each member reads or
 * writes one key and falls back to a fixed default when the key is absent. Per-chapter keys are
 * built by appending the chapter number, so chapter 2 intro uses "INTRO_2", and booleans are
 * stored as 1 or 0. Only AppPromotionData and UserName call PlayerPrefs.Save at once; every other
 * setter leaves the disk write to PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Globalization;

public class DataManager {

	public static bool IsSoundOn {
		get {
			// The default is 1, so sound starts on for a new player.
			return PlayerPrefs.GetInt("SOUND", 1) == 1;
		}
		set {
			PlayerPrefs.SetInt("SOUND", value ? 1 : 0);
		}
	}

	public static int Coin {
		get {
			return PlayerPrefs.GetInt("COIN", 0);
		}
		set {
			PlayerPrefs.SetInt("COIN", value);
		}
	}

	public static bool IsShowIntro(int chapter) {
		return PlayerPrefs.GetInt("INTRO_" + chapter, 0) == 1;
	}

	public static void SetShowIntro(int chapter) {
		PlayerPrefs.SetInt("INTRO_" + chapter, 1);
	}

	public static bool IsUnlockChapter(int chapter) {
		// Chapter 1 is always unlocked whatever is stored; other chapters need SetUnlockChapter.
		if(chapter == 1) {
			return true;
		}
		return PlayerPrefs.GetInt("UNLOCK_CHAP" + chapter, 0) == 1;
	}

	public static int GetCurrentLevel(int chap) {
		// A chapter with no saved entry starts at level 1.
		return PlayerPrefs.GetInt("LEVEL_CHAP" + chap, 1);
	}

	public static void SetCurrentLevel(int chap, int level) {
		PlayerPrefs.SetInt("LEVEL_CHAP" + chap, level);

	}

	public static void SetUnlockChapter(int chapter) {
		PlayerPrefs.SetInt("UNLOCK_CHAP" + chapter, 1);
	}

	public static bool IsRemoveAd {
		get {
			return PlayerPrefs.GetInt("REMOVE_ADS", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt("REMOVE_ADS", value ? 1 : 0);
		}
	}

	/// <summary>
	/// Builds a default with one "0" per level joined by colons, such as "0:0:0" for three levels.
	/// It saves that default on first access, then returns the stored string. PanelComplete edits
	/// entries at index (level-1)*2, and that stride holds only while every count is one digit.
	/// </summary>
	public static string StarString(int chap) {
		string stringStar = string.Empty;
		for(int i = 0; i < GameConfig.NUMBER_LEVEL; ++i) {
			if(i != 0) {
				stringStar += ":";
			}
			stringStar += "0";
		}
		if(!PlayerPrefs.HasKey("STAR_CHAP" + chap)) {
			SetStarString(chap, stringStar);
		}
		return PlayerPrefs.GetString("STAR_CHAP" + chap, stringStar);
	}

	public static void SetStarString(int chap, string value) {
		PlayerPrefs.SetString("STAR_CHAP" + chap, value);
	}

	public static string Message
	{
		get { return PlayerPrefs.GetString(GameEnums.MESSAGE, "Come back and Play Tetris LEGO now!"); }
		set { PlayerPrefs.SetString(GameEnums.MESSAGE, value); }
	}

    public static string AppPromotionData
	{
		get { return PlayerPrefs.GetString(GameEnums.APP_PROMOTION, string.Empty); }
		set
		{
			PlayerPrefs.SetString(GameEnums.APP_PROMOTION, value);
			PlayerPrefs.Save ();
		}
	}

	public static string UserName
	{
		get { return PlayerPrefs.GetString(GameEnums.USER_NAME, string.Empty); }
		set
		{
			PlayerPrefs.SetString(GameEnums.USER_NAME, value);
			PlayerPrefs.Save ();
		}
	}

	public static int ShowCross
	{
		get { return PlayerPrefs.GetInt (GameEnums.SHOW_CROSS,0); }
		set { PlayerPrefs.SetInt(GameEnums.SHOW_CROSS, value); }
	}

	public static float DelayAd
	{
		// PanelComplete and PanelLose wait this many real seconds before an interstitial ad. The
		// default is 1.
		get { return PlayerPrefs.GetFloat (GameEnums.DELAY_AD,1); }
		set { PlayerPrefs.SetFloat(GameEnums.DELAY_AD, value); }
	}

	public static int ShowAd
	{
		get { return PlayerPrefs.GetInt (GameEnums.SHOW_AD,0); }
		set { PlayerPrefs.SetInt(GameEnums.SHOW_AD, value); }
	}

	public static int ShowAdChildren
	{
		get { return PlayerPrefs.GetInt (GameEnums.CHILDREN_AD,1); }
		set { PlayerPrefs.SetInt(GameEnums.CHILDREN_AD, 0); }
	}

	public static int TimeAd
	{
		get { return PlayerPrefs.GetInt (GameEnums.TIME_AD,30); }
		set { PlayerPrefs.SetInt(GameEnums.TIME_AD, value); }
	}
	public static bool IsRated {
		get {
			return PlayerPrefs.GetInt("RATE", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt("RATE", value ? 1 : 0);
		}
	}
	public static float TimeFreeGift
	{
		get {
			// Seconds between free gifts, default 300. ButtonFreeCoin adds this to
			// Context.timeFreeGift to get the deadline.
			return PlayerPrefs.GetFloat(GameEnums.TIME_GIFT, 300);
		}
		set {
			PlayerPrefs.SetFloat(GameEnums.TIME_GIFT, value);
		}
	}

	public static int FirstGift
	{
		get {
			return PlayerPrefs.GetInt(GameEnums.FIRST_GIFT, 15);
		}
		set {
			PlayerPrefs.SetInt(GameEnums.FIRST_GIFT, value);
		}
	}

	public static int MinGift
	{
		get {
			return PlayerPrefs.GetInt(GameEnums.MIN_GIFT, 5);
		}
		set {
			PlayerPrefs.SetInt(GameEnums.MIN_GIFT, value);
		}
	}

	public static int MaxGift
	{
		get {
			return PlayerPrefs.GetInt(GameEnums.MAX_GIFT, 10);
		}
		set {
			PlayerPrefs.SetInt(GameEnums.MAX_GIFT, value);
		}
	}

	public static float TimeAdPause
	{
		get {
			return PlayerPrefs.GetFloat(GameEnums.TIME_AD_PAUSE, 60);
		}
		set {
			PlayerPrefs.SetFloat(GameEnums.TIME_AD_PAUSE, value);
		}
	}

	public static int NumberMaxVideo
	{
		get {
			// ButtonFreeCoin compares NumberVideoAd against this cap, which defaults to 5.
			return PlayerPrefs.GetInt(GameEnums.MAX_VIDEO, 5);
		}
		set {
			PlayerPrefs.SetInt(GameEnums.MAX_VIDEO, value);
		}
	}

	public static DateTime LastDay {
		get {
			string st = PlayerPrefs.GetString("LASTDAY", string.Empty);
			// Falls back to yesterday when the stored string is missing or not in dd/MM/yyyy form.
			// An empty string also fails ParseExact, so the first read gives the day before today.
			var dateLastLoging = DateTime.Now.AddDays(-1);
			try
			{
				dateLastLoging = DateTime.ParseExact(st, "dd/MM/yyyy",
										  System.Globalization.CultureInfo.InvariantCulture);

			}
			catch (FormatException)
			{
				Debug.Log(string.Format("{0} is not in the correct format.", st));
			}
			return dateLastLoging;
		}
		set {
			// Written with the same pattern and the invariant culture that the getter parses, so
			// the round trip does not depend on the device locale.
			PlayerPrefs.SetString("LASTDAY",value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
		}
	}

	public static int NumberVideoAd
	{
		get {
			return PlayerPrefs.GetInt("NUMBER_VIDEO", 0);
		}
		set {
			PlayerPrefs.SetInt("NUMBER_VIDEO", value);
		}
	}
}
