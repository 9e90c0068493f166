/*
 * Shows one promoted app at a time from the list held by GetAppPromotion. Awake builds a
 * score-weighted pool of indexes, OnEnable draws one, and SetupData fills the name and loads the
 * icon from the local cache or the download link. Update switches to a different app every 30
 * seconds, and OnClick logs the tap and opens the link. OnEnable and Update do nothing while
 * ShowCross is 0 or GetCurrentLevel(1) is below 5, and the button is only activated once an icon
 * has loaded.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class AppPromotionController : MonoBehaviour
{

    public AppPromotionData appData;
    string dataPath;

    /// <summary>
    /// Each entry is an index into listAppData, repeated once per score point, so a uniform draw
    /// from this list is weighted by score.
    /// </summary>
    public List<int> listAppID = new List<int>();

    public GameObject button;
    public RawImage icon;
    public Text textName;
    public Texture2D appIcon;
    string filePath;
    float timeOutApp;

    int currentDataIndex;

    private void Awake()
    {
        for (int i = 0; i < GetAppPromotion.Instance.listAppData.Count; i++)
        {
            AppPromotionData data = GetAppPromotion.Instance.listAppData[i];
            // Example: scores 3 and 1 give [0,0,0,1], so the first app is drawn three times in
            // four; a score of 0 or less adds nothing, so that app is never drawn here.
            for (int j = 0; j < data.score; j++)
            {
                listAppID.Add(i);
            }
        }
    }

    private void OnEnable()
    {
        if (DataManager.ShowCross == 0 || DataManager.GetCurrentLevel(1) < 5)
            return;

        if (listAppID.Count > 0 && GetAppPromotion.Instance.listAppData.Count > 0)
        {
            // Range with int arguments excludes its upper bound, so every slot of listAppID can be
            // drawn and none past the end.
            currentDataIndex = listAppID[UnityEngine.Random.Range(0, listAppID.Count)];
            AppPromotionData data = GetAppPromotion.Instance.listAppData[currentDataIndex];
            SetupData(data);
            timeOutApp = 30;
        }
    }

    public void SetupData(AppPromotionData data)
    {
        FirebaseAnalystic.ShowApp(data.name);
        dataPath = Application.persistentDataPath;
        appData = data;
        textName.text = appData.name;

        // This is the path that IEGetIconFromServer and GetAppPromotion write to, so an icon
        // downloaded earlier is reused.
        filePath = Application.persistentDataPath + "/Apps/" + data.id + ".png";
        Debug.Log("file Path :" + filePath);

        if (File.Exists(filePath))
        {
            StartCoroutine(IEGetIconFromCache(data.id));
        }
        else
            StartCoroutine(IEGetIconFromServer(data.id, data.image));
    }

    private void Update()
    {
        if (DataManager.ShowCross == 0 || DataManager.GetCurrentLevel(1) < 5)
            return;

        if (timeOutApp > 0)
        {
            timeOutApp -= Time.deltaTime;
        }
        else
        {
            if (GetAppPromotion.Instance.listAppData.Count > 1)
            {
                AppPromotionData data = appData;
                if (data != null)
                    GetAppPromotion.Instance.listAppData.RemoveAt(currentDataIndex);
                currentDataIndex = UnityEngine.Random.Range(0, GetAppPromotion.Instance.listAppData.Count);
                AppPromotionData newData = GetAppPromotion.Instance.listAppData[currentDataIndex];
                SetupData(newData);
                timeOutApp = 30;
                if (data != null)
                    GetAppPromotion.Instance.listAppData.Add(data);
            }
        }
    }

    public void OnClick()
    {
        FirebaseAnalystic.ClickApp(appData.name);
        Application.OpenURL(appData.link);
    }

    IEnumerator IEGetIconFromCache(string id)
    {
        string url = "file:///" + Application.persistentDataPath + "/Apps/" + id + ".png";
        Debug.Log(url);
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            icon.texture = www.texture;
            button.SetActive(true);
        }
        else
            Debug.Log(www.error);
    }

    IEnumerator IEGetIconFromServer(string id, string link)
    {
        WWW www = new WWW(link);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            filePath = Application.persistentDataPath + "/Apps/";
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            filePath = filePath + id + ".png";
            Debug.Log(filePath);
            // Saves the raw downloaded bytes under the .png name that SetupData checks on the next
            // setup.
            File.WriteAllBytes(filePath, www.bytes);
            icon.texture = www.texture;
            button.SetActive(true);
        }
    }
}
