/*
 * Runs the startup scene: it initialises the welvabex SDK, sets frame rate, sleep and orientation,
 * fetches a remote on/off switch, and then either shows an agreement panel or loads an ad and
 * moves on to GameScene. Start calls Init and then __ShowUI, and Init builds the URL that the
 * switch request needs. The switch result is kept both in the static data field and in
 * Singleton<Const>.Instance.isOpenGetPhone. Before the scene changes, the daily counters in the
 * shared HD_DataManager data are reset when a new day is detected and then saved.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;

public class GameLoder : MonoBehaviour
{
    public Image _proSlider;
    /// <summary>
    /// Static copy of the switch result: it is "1" only when the server returned "1", otherwise
    /// "0".
    /// </summary>
    public static string data = "0";

    private HD_JsonData hD_JsonData;
    private AsyncOperation _async;
    /// <summary>
    /// Loading percentage from 0 to 100, advanced by LoadSceneAsync and drawn by Update.
    /// </summary>
    private int _currProgress;
    public Text txtLoad;

    float delay = 0.3f;
    public GameObject LoadPanel;
    public RectTransform adTrans;
    /// <summary>
    /// Shape of the switch response JSON; only data is examined.
    /// </summary>
    public struct ResultObj
    {
        public string code;
        public string data;
    }



    // Use this for initialization
    void Start()
    {
        // Starts off, so a request that fails or has not finished leaves the feature disabled.
        Singleton<Const>.Instance.isOpenGetPhone = false;
        // Keeps this object and its coroutines alive after GameScene replaces the loader scene.
        DontDestroyOnLoad(this);
        Screen.orientation = ScreenOrientation.Portrait;
        hD_JsonData = Singleton<HD_DataManager>.Instance.data;
        Init();
        __ShowUI();
    }
    private class AcceptAllCertificatesSignedWithASpecificPublicKey : CertificateHandler
    {
        protected override bool ValidateCertificate(byte[] certificateData)
        {
            return base.ValidateCertificate(certificateData);
        }
    }
    private static string projectID;
    private static string _url;
    private int onLineTime;
    void Init()
    {
        welvabex.SdkLoader.init();
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //排行榜初始化数据
        InitRank();
        StartCoroutine("UpdateRankInfoDelay");
        projectID = welvabex.LyGames.getPrjectId();
       // Built here from projectID before SendGet_Phone starts, which reads it.
       _url= "https://switch.example/lwgame/get_game_switch?game=" + projectID;
        StartCoroutine("SendGet_Phone");
    }

    IEnumerator SendGet_Phone()
    {
        UnityWebRequest getData = UnityWebRequest.Get(_url);
        yield return getData.Send();
        // On a request error neither flag changes, so the values set in Start remain.
        if (getData.error == null)
        {
            ResultObj value = JsonConvert.DeserializeObject<ResultObj>(getData.downloadHandler.text);
             // Only the string "1" enables the feature; "0", a missing data field or any other
             // value disables it.
             if (value.data== "0")
            {
                data = "0";
                Singleton<Const>.Instance.isOpenGetPhone = false;

            }
            else if (value.data == "1")
            {
                
                data = "1";
                Singleton<Const>.Instance.isOpenGetPhone = true;
            }
            else
            {
                data = "0";
                Singleton<Const>.Instance.isOpenGetPhone = false;
                Debug.Log(value.data);
            }
        }
       
        
    }
    IEnumerator GetText()
    {
        UnityWebRequest request = UnityWebRequest.Get(_url);
        yield return request.Send();

        // Only network errors are checked here, whereas SendGet_Phone treats any error as failure.
        if (request.isNetworkError)
            Debug.Log(request.error);
        else
        {
            ResultObj value = JsonConvert.DeserializeObject<ResultObj>(request.downloadHandler.text);
            Debug.Log(value.data);


            if (value.data == "0")
            {
                data = "0";
                Singleton<Const>.Instance.isOpenGetPhone = false;

            }
            else if (value.data == "1")
            {
                data = "1";
                Singleton<Const>.Instance.isOpenGetPhone = true;
            }
            else
            {
                data ="0";
                Singleton<Const>.Instance.isOpenGetPhone = false;
                Debug.Log(value.data);
            }

        }
    }
    void __ShowUI()
    {
        // When the SDK requires an agreement that has not been accepted, the panel is shown and
        // the game is not started from here.
        if (welvabex.LyGames.isAgreeUserAgreement() == false && welvabex.LyGames.isAppMustUserAgreement() == true)
        {
            LoadPanel.SetActive(true);
        }
        else
        {
            // Screen.width cancels out, so the width is sizeDelta.x / 1080 * 900 and the height is
            // sizeDelta.y / 2248 * 1000; for example, a 1080 by 562 rect gives 900 by 250.
            int width = (int)(adTrans.sizeDelta.x * (Screen.width / 1080f) / Screen.width * 0.9f * 1000f);
            int nheight = (int)(adTrans.sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000f);
            welvabex.LyAds.loadExpressAd("express", width, nheight); 
            LoadPanel.SetActive(false);
            StartGame();
        }
    }

    public void StartGame()
    {
        StartCoroutine("LoadNextScence");
    }

    private void InitRank()
    {
        welvabex.UserInfo userInfo = new welvabex.UserInfo();
        // With int arguments Random.Range excludes the upper bound, so the suffix runs from 1000
        // to 9998.
        userInfo.userName = "游客" + Random.Range(1000, 9999);
        userInfo.sex = 1;
        userInfo.headImgUrl = "1";
        userInfo.score_all = 0 + "";
        userInfo.score_week = 0 + "";
        welvabex.GameRank.setDefaultUserInfo(Singleton<Const>.Instance.modeId, userInfo);
    }
    IEnumerator UpdateRankInfoDelay()
    {
        while (true)
        {
            // A realtime wait keeps the one-minute pace even when Time.timeScale changes.
            yield return new WaitForSecondsRealtime(60);
            if (Singleton<HD_DataManager>.Instance.UpdateTask(0) == false)
            {
                // Ends the polling loop the first time UpdateTask(0) returns false.
                StopCoroutine("UpdateRankInfoDelay");
            }
        }

    }

    private void LoadNextScence()
    {
        // When JudgeTime rejects the stored dayLoadDate, every daily counter, flag and per-item
        // array is reset to its starting allowance.
        if (!Singleton<HD_DataManager>.Instance.JudgeTime(hD_JsonData.dayLoadDate))
        {
            Debug.Log("不是同一天");
            for (int i = 0; i < hD_JsonData.taskSld.Length; i++)
            {
                hD_JsonData.taskSld[i] = 0;
            }
            for (int i = 0; i < hD_JsonData.taskType.Length; i++)
            {
                hD_JsonData.taskType[i] = 0;
            }
            hD_JsonData.freeHD = 3;
            hD_JsonData.caiShenCount = 50;
            hD_JsonData.isCanGetPhone = true;
            hD_JsonData.GetPhoneCount = 30;
            hD_JsonData.ZhuanPanCount = 50;
            hD_JsonData.ChengYuCount = 50;
            hD_JsonData.GuaKaCount = 50;
            for (int i = 0; i < hD_JsonData.GetPhoneHD.Length; i++)
            {
                hD_JsonData.GetPhoneHD[i] = false;
            }
            for (int i = 0; i < hD_JsonData.tedayGetProp.Length; i++)
            {
                hD_JsonData.tedayGetProp[i] = 0;
            }
            Singleton<HD_DataManager>.Instance.UpdateTime(1);
        }

        // Saves whether or not a reset happened, then loads GameScene synchronously.
        Singleton<HD_DataManager>.Instance.SaveByJson();
        SceneManager.LoadScene("GameScene");
    }

    void Update()
    {

        if (_proSlider != null)
        {
            // Maps 0–100 onto the Image's 0–1 fill, so 45 becomes 0.45.
            _proSlider.fillAmount = (_currProgress / 100.0f);
            txtLoad.text = _currProgress + "%";
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnGameExit();
            }
        }

    }

    public void OnGameExit()
    {
        //执行操作SDK退出游戏
        welvabex.LyGames.openExitGame(delegate (bool isConfirmExit) {
            // Quits only when the SDK dialog reports that the player confirmed.
            if (isConfirmExit)
            {
                Application.Quit();
            }

        });
    }

    IEnumerator LoadSceneAsync()
    {
        _async = SceneManager.LoadSceneAsync("GameScene");
        _async.allowSceneActivation = false;
        int tmp;
        // While activation is held back, Unity stops progress at 0.9, so this loop covers the
        // actual loading.
        while (_async.progress < 0.9f)
        {
            tmp = (int)(_async.progress * 100);
            // Advances the displayed value one percent per frame instead of jumping to the new
            // value.
            while (_currProgress < tmp)
            {
                _currProgress += 1;
                yield return new WaitForEndOfFrame();
            }
        }

        tmp = 100;
        while (_currProgress < tmp)
        {
            _currProgress += 1;
            yield return new WaitForEndOfFrame();
        }

        // Activates the scene only after the bar has reached 100.
        _async.allowSceneActivation = true;
    }


    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
