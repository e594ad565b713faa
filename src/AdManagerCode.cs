/*
 * Bridges the game to the Android activity that shows ads. Awake sets the static Instance, starts
 * a form post to a remote switch service, registers an ExActivityListener proxy on the current
 * Unity activity and sends one init command. Every request is a flat string dictionary with a
 * numeric "cmd", serialized to JSON and passed to the activity's receiveUnityMessage. Replies come
 * back on a Java thread through ExActivityListener.sendToUnity, wait in javaMessages, and are
 * drained by Update into ReceiveJavaMessage, which runs the single stored callback when a reply
 * carries the success flag. The server reply sets several global Const flags.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;

public class AdsManagerInfo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by ExActivityListener to reach javaMessages, so it must be set before
    /// the Java side sends anything; a later instance overwrites it.
    /// </summary>
    public static AdsManagerInfo Instance { get; set; }

    private static AdsManagerInfo managerInfo;
    private AndroidJavaClass jc;
    /// <summary>
    /// The current Unity activity; every sendToNative call goes through it, so it stays null, and
    /// requests cannot be sent, unless Awake ran with isOpen true.
    /// </summary>
    private AndroidJavaObject jo;
    /// <summary>
    /// Makes checkInit one-shot: the first call sets it, and later calls only log.
    /// </summary>
    private bool hasInit;

    /// <summary>
    /// One callback slot shared by all four request methods: each request replaces the previous
    /// callback, and ReceiveVideoReward clears it after running it, so a stored callback runs at
    /// most once.
    /// </summary>
    private event Action onRewardedSuccessful;

    // The Java side answers on its own thread; its messages wait here until Update, on the main
    // thread, hands them to ReceiveJavaMessage.
    public readonly ConcurrentQueue<string> javaMessages = new ConcurrentQueue<string>();

    private void Awake()
    {
        Instance = this;
        // Keeps the bridge, its queue and the registered listener alive across scene loads.
        DontDestroyOnLoad(gameObject);
        if (isOpen)
        {
            // The coroutine runs up to its first yield, the web request, and then returns here;
            // the reply is handled on a later frame.
            StartCoroutine("RequestServer");

            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("setListener", new ExActivityListener());

            // Runs before the server reply has been read, so the exit value it sends is whatever
            // Const.forceToExit holds at startup.
            checkInit();
        }
    }

    /// <summary>
    /// A field initializer, so it is already true when Awake reads it; while false, Awake skips all
    /// setup and every public request returns at once.
    /// </summary>
    private bool isOpen = true;

    public IEnumerator RequestServer()
    {
        WWWForm newForm = new WWWForm();
        newForm.AddField("gameid", Const.GAME_ID);
        newForm.AddField("platid", Const.PLAT_ID);
        newForm.AddField("versionnumber", Const.VERSION_CODE);
        WWW www = new WWW("https://game.adswitch.example/s/SwitchingState.aspx", newForm);
        //等待网站返回消息，此处知道收到消息，下面的代码才会执行
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            string resultData = www.text;
            Debug.Log("===================" + resultData);
            // The body is expected to be a JSON string literal whose text is itself JSON.
            // Newtonsoft unwraps the outer string and LitJson then parses the inner object.
            string innerJson = (string) JsonConvert.DeserializeObject(resultData);

            JsonData reply = LitJson.JsonMapper.ToObject(innerJson);
            if (reply.ContainsKey("status"))
            {
                string statusText = (string) reply["status"];
                // The status arrives as text. Only "1" turns ads on and reads data; any other
                // number leaves every Const flag as it was. Non-numeric text makes Convert.ToInt32
                // throw, which ends the coroutine.
                int status = Convert.ToInt32(statusText);
                if (status == 1)
                {
                    Const.adShow = true;
                    if (reply.ContainsKey("data"))
                    {
                        // Re-parses the "data" member from its own JSON text so each entry can be
                        // looked up by key. A key that is absent leaves its Const flag unchanged.
                        JsonData data = JsonMapper.ToObject(reply["data"].ToJson());
                        if (data.ContainsKey("1002"))
                        {
                            string statusStr = (string) data["1002"]["status"];
                            // Each entry's "status" is a string, so "1" maps to true and any other
                            // number to false.
                            Const.permanent_banner = Convert.ToInt32(statusStr) == 1;
                        }

                        if (data.ContainsKey("1011"))
                        {
                            string statusStr = (string) data["1011"]["status"];
                            if (Convert.ToInt32(statusStr) == 1)
                            {
                                Const.forceToExit = true;
                            }
                            else
                            {
                                Const.forceToExit = false;
                            }
                        }

                        if (data.ContainsKey("1014"))
                        {
                            string statusStr = (string) data["1014"]["status"];
                            if (Convert.ToInt32(statusStr) == 1)
                            {
                                Const.autoVedio = true;
                            }
                            else
                            {
                                Const.autoVedio = false;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    private void checkInit()
    {
        Debug.Log("==================================checkInit " + hasInit);
        if (!hasInit)
        {
            hasInit = true;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The command goes out as the decimal text of the enum value, and the exit flag as "1"
            // or "0".
            dic.Add("cmd", ((int) Cmd.initReq).ToString());
            dic.Add("exit", Const.forceToExit ? "1" : "0");
            sendToNative(dic);
        }
    }

    private void OnEnable()
    {
    }
    private void Start()
    {
    }
    private void Update()
    {
        string message;
        // Drains every queued message each frame in arrival order, so ReceiveJavaMessage and the
        // callbacks it runs are on Unity's main thread.
        while (javaMessages.TryDequeue(out message))
        {
            ReceiveJavaMessage(message);
        }
        // Escape, which is also the Android back key, quits the app at once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    // VIVO VIDEO
    public void PlayAdsVideo(Action onSuccessful)
    {
        if (!isOpen)
        {
            return;
        }

        // Replaces any callback still waiting from an earlier request.
        onRewardedSuccessful = onSuccessful;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("cmd", ((int) Cmd.adsVideoReq).ToString());
        sendToNative(dic);
    }

    public void AddInsertScreenAds(Action onSuccessful)
    {
        if (!isOpen)
        {
            return;
        }

        onRewardedSuccessful = onSuccessful;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("cmd", ((int) Cmd.insertAds).ToString());
        sendToNative(dic);
    }

    public void ShowBanner(Action onSuccessful)
    {
        if (!isOpen)
        {
            return;
        }

        onRewardedSuccessful = onSuccessful;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("cmd", ((int) Cmd.showBanner).ToString());
        sendToNative(dic);
    }

    public void HideBanner(Action onSuccessful)
    {
        if (!isOpen)
        {
            return;
        }

        // Banner requests also store their callback, but ReceiveJavaMessage runs it only on a
        // successful adsVideoRsp or insertAdsRsp.
        onRewardedSuccessful = onSuccessful;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("cmd", ((int) Cmd.hideBanner).ToString());
        sendToNative(dic);
    }

    private void sendToNative(Dictionary<string, string> dic)
    {
        // The dictionary becomes one flat JSON object of string values, with "cmd" and any extra
        // fields such as "exit".
        jo.Call("receiveUnityMessage", JsonConvert.SerializeObject(dic));
    }

    private void ReceiveVideoReward()
    {
        if (onRewardedSuccessful != null)
        {
            onRewardedSuccessful();
        }

        // Cleared even when nothing was stored, so the same success cannot fire a callback twice.
        onRewardedSuccessful = null;
    }

    /// <summary>
    /// Called by Update for each message the Java side sent through ExActivityListener. A
    /// non-numeric cmd makes int.Parse throw, and null JSON is logged and ignored.
    /// </summary>
    public void ReceiveJavaMessage(string mes)
    {
        Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(mes);
        if (dic == null)
        {
            Debug.Log("======================ReceiveJavaMessage erro " + mes);
            return;
        }

        string cmd;

        if (dic.TryGetValue("cmd", out cmd))
        {
            string flag;
            // Reply codes not listed below fall through the switch and are ignored.
            switch (int.Parse(cmd))
            {
                case (int) ReqCmd.initRsp:
                    // The init reply needs no action.
                    break;

                case (int) ReqCmd.adsVideoRsp:
                    // A missing flag leaves flag null, so no reward is given; only an exact match
                    // with Const.FLAG_TRUE counts as success.
                    dic.TryGetValue(Const.FLAG, out flag);
                    if (flag == Const.FLAG_TRUE) //成功
                    {
                        ReceiveVideoReward();
                    }

                    break;

                case (int) ReqCmd.insertAdsRsp:
                    dic.TryGetValue(Const.FLAG, out flag);
                    if (flag == Const.FLAG_TRUE) //成功
                    {
                        ReceiveVideoReward();
                    }

                    break;
            }
        }

        // The dictionary is local, so clearing it only drops its entries early.
        dic.Clear();
    }
}

public class ExActivityListener : AndroidJavaProxy
{
    /// <summary>
    /// Ties this proxy to the Java interface by its full name; the Java side calls methods by name,
    /// so sendToUnity must keep its name and signature.
    /// </summary>
    public ExActivityListener() : base("com.bridenor.wjjssj.vivo.ExActivityListener")
    {
    }

    public void sendToUnity(string message)
    {
        Debug.Log("==============" + message);
        // Runs on the Java side's thread, so it only enqueues; the message is handled in the next
        // Update on the main thread.
        AdsManagerInfo.Instance.javaMessages.Enqueue(message);
    }
}
