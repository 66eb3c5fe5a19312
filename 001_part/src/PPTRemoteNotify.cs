/*
 * Gets a push registration ID from an Android Java manager and hands it to caller callbacks. Init
 * builds the manager with the sender ID and calls "regist"; it must run before GetToken, which
 * reads the ID from that manager. GetToken creates one persistent GameObject carrying this
 * component on first use, stores the callbacks on it, and delivers the ID through SendMessage to
 * OnSuccess.
 */
using UnityEngine;
using System;


public class PPTRemoteNotify : MonoBehaviour
{

    private static PPTRemoteNotify s_Instance = null;

    private const string CONST_SENDERID = "YOUR_GCM_SENDER_ID";

    private const string CONST_GAMEOBJ_NAME = "(PPTRemoteNotify)";

    private static GameObject s_GameObject;

    private Action<string> m_OnFailure;
    private Action<string> m_OnSuccess;


    private static AndroidJavaObject m_GcmManager;

    public static void Init()
    {
        m_GcmManager = new AndroidJavaObject("jp.clinks.lib.gcm.GcmManager", CONST_SENDERID);
        m_GcmManager.Call("regist");
    }


    //デバイストークン取得 end-point
    public static void GetToken(Action<string> onFailure, Action<string> onSuccess)
    {
        if (s_GameObject == null)
        {
            s_GameObject = new GameObject(CONST_GAMEOBJ_NAME);
            //シーン変更のたびに破棄され任せないようにする
            DontDestroyOnLoad(s_GameObject);
            s_GameObject.transform.SetParent(null);
            s_Instance = s_GameObject.AddComponent(typeof(PPTRemoteNotify)) as PPTRemoteNotify;
        }


        // Each call replaces the stored callbacks, so only the latest pair is invoked.
        s_Instance.m_OnFailure = onFailure;
        s_Instance.m_OnSuccess = onSuccess;

        PPTRemoteNotify_GetToken(CONST_GAMEOBJ_NAME, "OnFailure", "OnSuccess");


    }

    public static bool EnableRemoteNotify()
    {
        return PPTRemoteNotify_EnableRemoteNotify();
    }



    public void OnFailure(string errorMessage)
    {
        //エラー処理ハンドラ

        if (m_OnFailure != null)
        {
            // A null message reaches the callback as an empty string.
            m_OnFailure(string.IsNullOrEmpty(errorMessage) ? string.Empty : errorMessage);
        }

    }

    //registrationIDのAndroidブリッジ関数セット
    private static void PPTRemoteNotify_GetToken(string gameObjectName, string methodNameOnFailure, string methodNameOnSuccess)
    {
        //ブリッジと接続
        string tokenID = m_GcmManager.Call<string>("getRegisterationId");

        //完了処理呼び出し
        GameObject.Find(gameObjectName).SendMessage(methodNameOnSuccess, tokenID);
    }

    /// <summary>
    /// Reached synchronously from GetToken through SendMessage, with the ID read from the manager.
    /// </summary>
    public void OnSuccess(string registrationID)
    {
        if (m_OnSuccess != null)
        {
            m_OnSuccess(registrationID);
        }
    }


    /// <summary>
    /// Returns true with no check, so EnableRemoteNotify does too.
    /// </summary>
    private static bool PPTRemoteNotify_EnableRemoteNotify()
    {
        return true;
    }
}
