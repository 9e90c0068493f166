/*
 * Keeps the persistent list of promoted apps. JSON arrays of app entries come from the string
 * cached in DataManager or from a Firebase Realtime Database listener. ConvertDataToAppData
 * rebuilds listAppData from them, leaving out apps whose package is installed on the device, and
 * starts a download of each entry's icon into the local Apps folder. AppPromotionController reads
 * both listAppData and those cached icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Firebase.Unity.Editor;
using Firebase.Database;
using Firebase;
using System;
using System.IO;

public class GetAppPromotion : PersistentSingleton<GetAppPromotion>
{
    public bool isLoadData;

    /// <summary>
    /// Cleared and refilled on each conversion; AppPromotionController also removes and re-adds
    /// items in it while rotating.
    /// </summary>
    public List<AppPromotionData> listAppData = new List<AppPromotionData>();


    public void GetAppDataFromCache()
    {
        string json = DataManager.AppPromotionData;
        if (!string.IsNullOrEmpty(json))
        {
            ConvertDataToAppData(json);
        }
    }

    public void GetFromServer()
    {
        FirebaseApp.DefaultInstance.SetEditorDatabaseUrl(GameConfig.FIREBASE_URL);
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        // ValueChanged fires with the current root value and again on every later change, so the
        // list is rebuilt each time the database changes.
        reference.ValueChanged += HandleValueChanged;
    }
    void HandleValueChanged(object sender, ValueChangedEventArgs args)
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
            // The raw JSON is cached before parsing so that GetAppDataFromCache can rebuild the
            // list at the next launch.
            DataManager.AppPromotionData = jsonValue;
            ConvertDataToAppData(jsonValue);
        }
    }


    IEnumerator IEDownloadImage(string url, string id)
    {
        Debug.Log(url);
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            Debug.Log("Download done: " + id);
            string dataPath = Application.persistentDataPath + "/Apps/";
            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }
            dataPath = dataPath + id + ".png";
            // Re-encodes the decoded texture to PNG, so the file matches the .png path that
            // AppPromotionController looks for.
            File.WriteAllBytes(dataPath, www.texture.EncodeToPNG());
        }
    }

    public void ConvertDataToAppData(string data)
    {
        if (string.IsNullOrEmpty(data))
            return;
        Debug.Log(data);
        // The root must be a JSON array of objects, each with name, link, image, id, package and
        // score keys; score is parsed as an integer.
        List<object> listObject = Json.Deserialize(data) as List<object>;
        listAppData.Clear();
        for (int i = 0; i < listObject.Count; i++)
        {
            Dictionary<string, object> child = listObject[i] as Dictionary<string, object>;
            string name = child["name"].ToString();
            string link = child["link"].ToString();
            string image = child["image"].ToString();
            string id = child["id"].ToString();
            string package = child["package"].ToString();
            int score = int.Parse(child["score"].ToString());
            if (!IsAppInstalled(package))
            {
                listAppData.Add(new AppPromotionData(id, name, package, image, link, score));
            }
            // The icon is downloaded for every entry, including those left out because the app is
            // installed.
            StartCoroutine(IEDownloadImage(image, id));
        }

    }

    /// <summary>
    /// Performs the same conversion as ConvertDataToAppData but starts from an already parsed list.
    /// </summary>
    void GetAppData(List<object> listobject)
    {
        listAppData.Clear();
        for (int i = 0; i < listobject.Count; i++)
        {
            Dictionary<string, object> child = listobject[i] as Dictionary<string, object>;
            string name = child["name"].ToString();
            string link = child["link"].ToString();
            string image = child["image"].ToString();
            string id = child["id"].ToString();
            string package = child["package"].ToString();
            int score = int.Parse(child["score"].ToString());
            if (!IsAppInstalled(package))
            {
                AppPromotionData data = new AppPromotionData(id, name, package, image, link, score);
                listAppData.Add(data);
            }
            StartCoroutine(IEDownloadImage(image, id));
        }
    }

    public bool IsAppInstalled(string bundleID)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log(" ********LaunchOtherApp ");
        AndroidJavaObject launchIntent = null;
        try
        {
            // getLaunchIntentForPackage returns null for packages that are not installed or have
            // no launch activity; an exception is logged and counted as not installed.
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }
        if (launchIntent == null)
            return false;
        return true;
    }
}
