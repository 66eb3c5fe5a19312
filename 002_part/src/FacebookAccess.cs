/*
 * Drives the Facebook login and logout dialogs and holds AES helpers keyed from a password. Login
 * keeps the result callback and shows the not-logged-in dialog, which reports Result.Failed once
 * it has closed; IsLoggedIn returns false. Logout shows a yes/no dialog with the logout message
 * visible and passes true to its callback only for button 0. The encrypt and decrypt helpers
 * derive key and IV in the same way, so text encrypted under one password decrypts only under that
 * same password.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Facebookアクセス
/// </summary>
public class FacebookAccess : MonoBehaviour
{
    // ログアウト前にエンコードされたデバイスIDをデコードする際の鍵
    public static readonly string facebookIdPassword = "FACEBOOK_ID_PASSWORD_PLACEHOLDER";

    [SerializeField] private DialogBase notLoginWindow;
    [SerializeField] private DialogBase twoSelectionDialog;
    [SerializeField] private GameObject inheritMessageObj;
    [SerializeField] private GameObject logoutMessageObj;

    /// <summary>
    /// ログイン結果
    /// </summary>
    public enum Result
    {
        SignedUp,       // サインアップ
        LogIn,          // ログイン
        Inherited,      // 引き継ぎ
        Overlapped,     // 重複
        Failed,         // 失敗
        Cancelled       // キャンセル
    }

	/// <summary>
	/// Set by Login and read when the failure dialog closes; a later Login replaces it.
	/// </summary>
	System.Action<Result> onResult;

    /// <summary>
    /// ログイン済みかどうか
    /// </summary>
    public bool IsLoggedIn()
    {
        return false;
    }

    /// <summary>
    /// ログイン
    /// </summary>
    public void Login( System.Action<Result> onResult )
    {
        this.onResult = onResult;
        ShowFailedLoginDialog();
    }

    /// <summary>
    /// ログアウト
    /// </summary>
    public void Logout( System.Action<bool> resultCallBack )
    {
        logoutMessageObj.SetActive( true );

        // 二択のウィンドウ表示
        twoSelectionDialog.Open( (int n) =>
        {
            bool result = false;
            if ( n == 0 )
            {
                SoundManager.PlaySE( SoundManager.eSeResource.Decide );
                result = true;
            }
            else
            {
                SoundManager.PlaySE( SoundManager.eSeResource.Cancel );
            }

            // The result callback runs only after the close finishes and the logout message has
            // been hidden again.
            twoSelectionDialog.Close( () =>
            {
                logoutMessageObj.SetActive( false );
                if ( resultCallBack != null ) resultCallBack( result );
            } );
        } );
    }

    /// <summary>
    /// ログイン失敗ダイアログを表示
    /// </summary>
    void ShowFailedLoginDialog()
    {
        notLoginWindow.Open( ( int n ) =>
        {
            SoundManager.PlaySE( SoundManager.eSeResource.Decide );
            notLoginWindow.Close( () =>
            {
                if ( onResult != null ) onResult( Result.Failed);
            } );
        } );
    }


    /// <summary>
    /// 文字列をAES暗号化
    /// </summary>
    static string EncryptString(string sourceString, string password)
    {
        //RijndaelManagedオブジェクトを作成
        RijndaelManaged rijndael = new RijndaelManaged();

        byte[] key, iv;
        // Key and IV both come from the password alone, so the same password gives the same pair
        // each time; DecryptString relies on this to reverse EncryptString.
        GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
        rijndael.Key = key;
        rijndael.IV = iv;

        //文字列をバイト型配列に変換する
        byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(sourceString);

        //対称暗号化オブジェクトの作成
        ICryptoTransform encryptor = rijndael.CreateEncryptor();

        //バイト型配列を暗号化する
        byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
        encryptor.Dispose();

        //暗号化されたバイト型配列---Base64形式の文字列
        return System.Convert.ToBase64String(encBytes);
    }

    /// <summary>
    /// 文字列をAES復号化
    /// </summary>
    static string DecryptString(string sourceString, string password)
    {
        //RijndaelManagedオブジェクトを作成
        RijndaelManaged rijndael = new RijndaelManaged();

        byte[] key, iv;
        GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
        rijndael.Key = key;
        rijndael.IV = iv;

        //暗号化された文字列をバイト型配列に戻す
        byte[] encBytes = System.Convert.FromBase64String(sourceString);

        //対称暗号化オブジェクトを作成する
        ICryptoTransform decryptor = rijndael.CreateDecryptor();

        //バイト型配列を復号化する
        //復号化に失敗すると例外CryptographicExceptionが発生
        byte[] strBytes = decryptor.TransformFinalBlock(encBytes, 0, encBytes.Length);
        decryptor.Dispose();

        //復号化された文字列を返す
        return System.Text.Encoding.UTF8.GetString(strBytes);
    }

    static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
    {
        byte[] salt = System.Text.Encoding.UTF8.GetBytes("saltは必ず8バイト以上");
        Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt);
        deriveBytes.IterationCount = 1000;

        // Key and IV are read one after the other from a single derived stream. With Rijndael's
        // default 256-bit key and 128-bit block, this yields 32 key bytes followed by the next 16
        // bytes as the IV.
        key = deriveBytes.GetBytes(keySize / 8);
        iv = deriveBytes.GetBytes(blockSize / 8);
    }
}
