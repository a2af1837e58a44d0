using System;
using UnityEngine;

/// <summary>
/// Thin static wrapper over JNI calls into the host activity; setup must run once before any other
/// method, since every call uses the cached instance and method IDs.
/// </summary>
public class CallJava
{
    private static IntPtr activityInstance;
    private static IntPtr ptr_simpleAlert;
    private static IntPtr ptr_showAd;
    private static IntPtr ptr_shareText;
    private static IntPtr ptr_openUrl;
    private static IntPtr ptr_showRanking;
    private static IntPtr ptr_gameCenterLogin;
    private static IntPtr ptr_isGameCenterLogin;
    private static IntPtr ptr_sendIntScore;
    private static IntPtr ptr_sendAchievement;

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< 	設定
    //!< Setup：Function that does initiation setting of the function 
    //!< </summary>
    // -----------------------------------------------------------------------------
    public static void setup()
    {
        IntPtr plugin = AndroidJNI.FindClass("jp/galbenor/ekigolf/EkiGolfActivity");
        IntPtr fieldID = AndroidJNI.GetStaticFieldID(plugin, "me", "Ljp/galbenor/ekigolf/EkiGolfActivity;");
        IntPtr instance = AndroidJNI.GetStaticObjectField(plugin, fieldID);

        // A global ref is taken because the local ref from GetStaticObjectField is only valid in
        // the current JNI frame; the cached instance must outlive this call.
        activityInstance = AndroidJNI.NewGlobalRef(instance);
        // Each signature string must match the Java method exactly, or GetMethodID fails and the
        // later call through that ID does not reach the method.
        ptr_simpleAlert = AndroidJNI.GetMethodID(plugin, "simpleAlert", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
        ptr_showAd = AndroidJNI.GetMethodID(plugin, "showAd", "(Ljava/lang/String;Ljava/lang/String;I)V");
        ptr_shareText = AndroidJNI.GetMethodID(plugin, "shareText", "(Ljava/lang/String;)V");
        ptr_openUrl = AndroidJNI.GetMethodID(plugin, "openUrl", "(Ljava/lang/String;)V");
        ptr_showRanking = AndroidJNI.GetMethodID(plugin, "showRanking", "()V");
        ptr_gameCenterLogin = AndroidJNI.GetMethodID(plugin, "gameCenterLogin", "()V");
        ptr_isGameCenterLogin = AndroidJNI.GetMethodID(plugin, "isGameCenterLogin", "()Z");
        ptr_sendIntScore = AndroidJNI.GetMethodID(plugin, "sendIntScore", "(Ljava/lang/String;I)V");
        ptr_sendAchievement = AndroidJNI.GetMethodID(plugin, "sendAchievement", "(Ljava/lang/String;F)V");
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< シンプルアラートを表示
    //!< Display simple alert：Function that displays a simple alert
    //!< </summary>
    // -----------------------------------------------------------------------------
    public static void simpleAlert(string message)
    {
        // Empty target and callback names are passed as empty Java strings, not null.
        simpleAlert(message, string.Empty, string.Empty);
    }
    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< シンプルアラートを表示
    //!< 
    //!< Display simple alert：Function that displays a simple alert
    //!< </summary>
    //!< <param name="message">メッセージ。 message：Message</param>
    //!< <param name="target">通知先オブジェクト名。 target：Notified object name</param>
    //!< <param name="callbackFunc">コールバック関数名。 callbackFunc：Name of callback function</param>
    // -----------------------------------------------------------------------------
    public static void simpleAlert(string message, string target, string callbackFunc)
    {
        Debug.Log("call simpleAlert(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] parameters = new jvalue[3];
        // NewStringUTF creates a local ref per call. The game's thread stays attached and never
        // returns a JNI frame, so each one is deleted after the call.
        parameters[0].l = AndroidJNI.NewStringUTF(message);
        parameters[1].l = AndroidJNI.NewStringUTF(target);
        parameters[2].l = AndroidJNI.NewStringUTF(callbackFunc);
        AndroidJNI.CallVoidMethod(activityInstance, ptr_simpleAlert, parameters);
        AndroidJNI.DeleteLocalRef(parameters[0].l);
        AndroidJNI.DeleteLocalRef(parameters[1].l);
        AndroidJNI.DeleteLocalRef(parameters[2].l);
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< 広告の表示。
    //!< Display an advertisement：Function to display an advertisement.
    //!< </summary>
    //!< <param name="adType">広告種別</param>
    //!< <param name="apiKey">広告apikey</param>
    //!< <param name="spotID">広告スポットID</param>
    // -----------------------------------------------------------------------------
    public static void showAd(string adType, string apiKey, int spotID)
    {
        Debug.Log("call showAd(Ljava/lang/String;Ljava/lang/String;I)V");
        jvalue[] parameters = new jvalue[3];
        parameters[0].l = AndroidJNI.NewStringUTF(adType);
        parameters[1].l = AndroidJNI.NewStringUTF(apiKey);
        // The spot ID goes in the int slot of jvalue, matching the "I" in the signature.
        parameters[2].i = spotID;
        AndroidJNI.CallVoidMethod(activityInstance, ptr_showAd, parameters);
        AndroidJNI.DeleteLocalRef(parameters[0].l);
        AndroidJNI.DeleteLocalRef(parameters[1].l);
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< 共有ダイアログを表示
    //!< Display the shared dialog：Function to display a shared dialog
    //!< </summary>
    //!< <param name="message">メッセージ。 message：Message</param>
    // -----------------------------------------------------------------------------
    public static void shareText(string message)
    {
        Debug.Log("call shareText(Ljava/lang/String;)V");
        jvalue[] parameters = new jvalue[1];
        parameters[0].l = AndroidJNI.NewStringUTF(message);
        AndroidJNI.CallVoidMethod(activityInstance, ptr_shareText, parameters);
        AndroidJNI.DeleteLocalRef(parameters[0].l);
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< ウェブブラウザを起動。
    //!< Start up the web browser：Function to start up the web browser.
    //!< </summary>
    // -----------------------------------------------------------------------------
    public static void openUrl(string path)
    {
        Debug.Log("call openUrl(Ljava/lang/String;)V");
        jvalue[] parameters = new jvalue[1];
        parameters[0].l = AndroidJNI.NewStringUTF(path);
        AndroidJNI.CallVoidMethod(activityInstance, ptr_openUrl, parameters);
        AndroidJNI.DeleteLocalRef(parameters[0].l);
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< Google-Playのランキングを表示
    //!< Display the Google-Play ranking：Function to display the Google-Play ranking.
    //!< </summary>
    // -----------------------------------------------------------------------------
    public static void showRanking()
    {
        Debug.Log("call showRanking()V");
        // A zero-length array is still passed because CallVoidMethod takes an argument array even
        // for no-argument methods.
        jvalue[] parameters = new jvalue[0];
        AndroidJNI.CallVoidMethod(activityInstance, ptr_showRanking, parameters);
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< Google-Playのログイン
    //!< Login to Google-Play：Function to log in to Google-Play
    //!< </summary>
    // -----------------------------------------------------------------------------
    public static void gameCenterLogin()
    {
        Debug.Log("call gameCenterLogin()V");
        jvalue[] parameters = new jvalue[0];
        AndroidJNI.CallVoidMethod(activityInstance, ptr_gameCenterLogin, parameters);
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< Google-Playへのログイン済みかチェック
    //!< Not logged in check of Google-Play：Function to check if you are logged in to Google-Play
    //!< </summary>
    // -----------------------------------------------------------------------------
    public static bool isGameCenterLogin()
    {
        Debug.Log("isGameCenterLogin()Z");
        jvalue[] parameters = new jvalue[0];
        // Returns the Java boolean directly; valid only after setup has cached the ID.
        return AndroidJNI.CallBooleanMethod(activityInstance, ptr_isGameCenterLogin, parameters);
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< スコアーを送信
    //!< Send your scores：Function to send your scores
    //!< </summary>
    //!< <param name="leaderBoardID">ランキングID。 leaderBoardID：ranking ID</param>
    //!< <param name="score">スコアー。 score：Score</param>
    // -----------------------------------------------------------------------------
    public static void sendIntScore(string leaderBoardID, int score)
    {
        Debug.Log("sendIntScore(Ljava/lang/String;I)V score:" + score);
        jvalue[] parameters = new jvalue[2];
        parameters[0].l = AndroidJNI.NewStringUTF(leaderBoardID);
        // Score is sent as a 32-bit int, matching the "I" in the signature.
        parameters[1].i = score;
        AndroidJNI.CallVoidMethod(activityInstance, ptr_sendIntScore, parameters);
        AndroidJNI.DeleteLocalRef(parameters[0].l);
    }

    // -----------------------------------------------------------------------------
    //!< <summary>
    //!< 達成状況を送る
    //!< Send your achievement status：Function to send your achievement status
    //!< </summary>
    //!< <param name="achievementID">達成ID。 achievementID：Achievement ID</param>
    //!< <param name="per">進行度。 per：Advancement</param>
    // -----------------------------------------------------------------------------
    public static void sendAchievement(string achievementID, float per)
    {
        Debug.Log("sendAchievement(Ljava/lang/String;F)V");
        jvalue[] parameters = new jvalue[2];
        parameters[0].l = AndroidJNI.NewStringUTF(achievementID);
        // Progress goes in the float slot, matching the "F" in the signature; its range is
        // whatever the Java side accepts.
        parameters[1].f = per;
        AndroidJNI.CallVoidMethod(activityInstance, ptr_sendAchievement, parameters);
        AndroidJNI.DeleteLocalRef(parameters[0].l);
    }

};
