/*
 * Opens the game's Lobi community page on Android. It uses the installed community app when a
 * launch intent for its package is found, and falls back to the browser through
 * Application.OpenURL. Both routes pass the same game id and back scheme.
 */
using UnityEngine;


/// <summary>
/// Lobi連携クラス。
/// Android既存環境のブリッジ
/// </summary>
public static class LobiBridge
{

    //---------------------------------------------
    //	Field
    //---------------------------------------------
    public const string LOBI_GAMEPAGE_ID = "YOUR_LOBI_GAME_ID";

    //---------------------------------------------
    //	API
    //---------------------------------------------
    /// <summary>
    /// アプリ内に埋め込まれたの公式Lobiアプリを開く
    /// </summary>
    public static void OpenOfficialCommunity()
    {
        OpenOfficialCommunity_android();
        Debug.Log("Lobiに遷移します。");
    }

    /// <summary>
    /// CloseボタンでGameActivityに戻る。
    /// </summary>
    private static void OpenOfficialCommunity_android()
    {
        // The using blocks dispose the Java proxies for the player class, current activity and
        // package manager when the method returns.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {
            AndroidJavaObject intent = null;
            try
            {
                // Any Java exception from this lookup is swallowed and leaves intent null, which
                // is handled the same as the app not being installed.
                intent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.kayac.nakamap");
            }
            catch (System.Exception)
            {
            }

            // 公式Lobiが無いので直接ブラウザを開きにいく。
            if(null == intent)
            {
            var backScheme = "swegirlsmech";
            // %3A is the percent-encoded colon, so the back scheme arrives as swegirlsmech
            // followed by a colon.
            var url = string.Format("https://web.lobi.co/game/{0}?backScheme={1}%3A", LOBI_GAMEPAGE_ID, backScheme);
            UnityEngine.Application.OpenURL(url);
            return;
            }
            // The launch intent serves only as an install check, so it is disposed and a separate
            // VIEW intent is built instead.
            intent.Dispose();

            // 公式Lobiがあるので、公式Lobiアプリに、からGameActivityに戻れるように公式Lobiアプリを起動する。
            using (var newIntent = new AndroidJavaObject ("android.content.Intent", new object[] {})) 
            using (AndroidJavaClass uri = new AndroidJavaClass ("android.net.Uri")) {
            string backScheme = "swegirlsmech";
            string lobiUrl = string.Format("lobi://game_community?gameId={0}&backScheme={1}%3A", LOBI_GAMEPAGE_ID, backScheme);
            newIntent.Call<AndroidJavaObject> ("setAction", "android.intent.action.VIEW");
            // The lobi URI carries the same game id and encoded back scheme as the web URL, and
            // the current activity starts it.
            newIntent.Call<AndroidJavaObject> ("setData", uri.CallStatic<AndroidJavaObject>("parse", lobiUrl));
                currentActivity.Call ("startActivity", newIntent);
            }
        }
    }
}
