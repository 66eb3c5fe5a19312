/*
 * Copies a string to the Android clipboard through a Java plugin and handles a result code.
 * CopyStringToClipboard creates one GameObject carrying this component on first use, keeps the
 * string for logging, and passes the plugin the string with the object's name.
 */
using UnityEngine;
using System;

public class PPTClipBoard : MonoBehaviour
{
    private static PPTClipBoard s_Instance = null;

    private const string CONST_GAMEOBJ_NAME = "(PPTClipBoard)";

    private static GameObject s_GameObject;

    private string m_LastClip = string.Empty;

    public static void CopyStringToClipboard(string str)
    {

        if (s_GameObject == null)
        {
            s_GameObject = new GameObject(CONST_GAMEOBJ_NAME);
            s_Instance = s_GameObject.AddComponent(typeof(PPTClipBoard)) as PPTClipBoard;
        }

        // A null string never reaches the plugin and goes straight to code "1".
        s_Instance.m_LastClip = str;

        if (str == null)
        {
            s_Instance.OnPPTClipBoardCode("1");
        }
        else
        {
            s_Instance.Clip(str);
        }

    }

    /// <summary>
    /// "0" logs the last string, "1" throws ArgumentNullException, and any other code throws a
    /// general exception.
    /// </summary>
    public void OnPPTClipBoardCode(string err)
    {
        if (err == "0")
        {
            Debug.Log("clipped: " + m_LastClip);
        }
        else if (err == "1")
        {
            throw new System.ArgumentNullException("str", "PPTClipBoard.CopyStringToClipboard(null)");
        }
        else
        {
            throw new System.Exception("PPTClipBoard: Exception in Plugin");
        }

    }

    private void Clip(string str)
    {
        AndroidJavaObject inst = new AndroidJavaObject("jp.melrolio.plugin.pptclipboard.PPTClipBoard");
        inst.Call("PPTCopyStringToClipBoard", str, CONST_GAMEOBJ_NAME);
        // Dispose releases the Java reference right after the single call.
        inst.Dispose();
    }

}
