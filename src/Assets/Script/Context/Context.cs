/*
 * Holds game-wide static state and startup work. Init marks the game as initialised and records
 * start times for the ad and gift timers. It resets the daily video-ad count when the stored day
 * differs from today and replaces scheduled notifications with three reminders.
 * LoadConfigFromServer listens to the Firebase database root, copies its settings into DataManager
 * and hands the promoted-app array to GetAppPromotion; LoadConfigFromCache rebuilds that list from
 * the stored copy.
 */
using Assets.SimpleAndroidNotifications;
using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Context
{
    public static bool isInit;

    public static bool canContinue = true;

    public static float timeStartGame = 0;

    public static int numberReviveMax = 10;
    public static int numberPause;
    public static int numberRevive;

    public static int currentChap = 1;
    public static int currentLevel = 1;

    public static GameObject currentPack;

    public static float timeAd;
    public static float timeFreeGift;

    public static bool isPause;
    public static float timePause;

    public static bool HasNetwork()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static bool isShowAd;

    public static void Init()
    {
        isInit = true;
        // Ad timing uses unscaled time, so changing timeScale does not affect it, while the gift
        // timer uses scaled time.
        timeAd = Time.unscaledTime;
        timeFreeGift = Time.time;
        string lastDay = DataManager.LastDay.ToShortDateString();
        string currentDay = DateTime.Now.Date.ToShortDateString();
        Debug.Log("Last Day: " + lastDay);
        Debug.Log("Current: " + currentDay);
        // Dates are compared as short date strings, so only the calendar day matters: a last play
        // yesterday at 23:59 triggers the reset, and an earlier time today does not.
        if (!lastDay.Equals(currentDay))
        {
            DataManager.LastDay = DateTime.Now;
            DataManager.NumberVideoAd = 0;
        }
        NotificationManager.CancelAll();
        // Reminders are scheduled 1, 3 and 7 days ahead; cancelling all notifications first stops
        // repeated launches from piling up reminders.
        SendMessage(1, 1, "Come back and feed DINO now !");
        SendMessage(2, 3, "3 days from the last time you played. Return now");
        SendMessage(3, 7, "DINO misses you very much. Play with him now!");
    }

    public static void SendMessage(int id, int timeDelay, string message)
    {
        // Each notification gets a random id from Range(0, int.MaxValue) and fires timeDelay whole
        // days after scheduling.
        NotificationParams notification = new NotificationParams
        {
            Id = UnityEngine.Random.Range(0, int.MaxValue),
            Delay = TimeSpan.FromDays(timeDelay),
            Title = "Hungry Dino",
            Message = message,
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Heart,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon",
        };
        NotificationManager.SendCustom(notification);
    }

    public static void LoadConfigFromCache()
    {
        PersistentSingleton<GetAppPromotion>.Instance.GetAppDataFromCache();
    }

    public static void LoadConfigFromServer()
    {
        FirebaseApp.DefaultInstance.SetEditorDatabaseUrl(GameConfig.FIREBASE_URL);

        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        reference.ValueChanged += HandleValueChanged;
    }

    static void HandleValueChanged(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            Debug.LogError(args.DatabaseError.Message);
            return;
        }
        DataSnapshot snapshot = args.Snapshot;
        string jsonValue = snapshot.GetRawJsonValue();
        Debug.Log(jsonValue);
        if (!string.IsNullOrEmpty(jsonValue))
        {
            // The full root JSON is stored first; ConvertJsonToData then overwrites it with only
            // the AppPromotion array, which is the form GetAppDataFromCache expects.
            DataManager.AppPromotionData = jsonValue;
            ConvertJsonToData(jsonValue);
        }
    }

    private static void ConvertJsonToData(string jsonValue)
    {
        var appData = Json.Deserialize(jsonValue) as Dictionary<string, object>;
        float delayAd = float.Parse(appData["DelayAd"].ToString());
        int showCross = int.Parse(appData["ShowCross"].ToString());
        int showAd = int.Parse(appData["ShowAd"].ToString());
        int childAd = int.Parse(appData["AdChildren"].ToString());
        int timeAd = int.Parse(appData["TimeAd"].ToString());
        int firstGift = int.Parse(appData["FirstGift"].ToString());
        // Gift is the only optional key; every other setting is read by direct lookup, so it must
        // be present.
        string gift = appData.ContainsKey("Gift") ? appData["Gift"].ToString() : string.Empty;
        float timeGift = float.Parse(appData["TimeGift"].ToString());
        float timeAdPause = float.Parse(appData["TimeAdPause"].ToString());
        int maxVideo = int.Parse(appData["MaxVideo"].ToString());

        DataManager.DelayAd = delayAd;
        DataManager.ShowCross = showCross;
        DataManager.ShowAdChildren = childAd;
        DataManager.ShowAd = showAd;
        DataManager.TimeAd = timeAd;
        DataManager.FirstGift = firstGift;
        // Gift is expected as min-max, for example "5-20" gives MinGift 5 and MaxGift 20; without
        // a dash, both keep their stored values.
        if (gift.Split('-').Length > 1)
        {
            DataManager.MinGift = int.Parse(gift.Split('-')[0]);
            DataManager.MaxGift = int.Parse(gift.Split('-')[1]);
        }
        DataManager.TimeFreeGift = timeGift;
        DataManager.TimeAdPause = timeAdPause;
        DataManager.NumberMaxVideo = maxVideo;

        List<object> listobject = appData["AppPromotion"] as List<object>;
        string json = Json.Serialize(listobject);
        DataManager.AppPromotionData = json;
        PersistentSingleton<GetAppPromotion>.Instance.ConvertDataToAppData(json);           
    }

}
