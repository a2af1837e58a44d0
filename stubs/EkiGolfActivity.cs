// Stand-in for the game's Android activity, a host program that is not rebuilt: the ads, the
// sign-in, the leaderboard, the achievements, the share sheet, the browser and the alert dialogs
// are the phone's services. CallJava reaches it only through the AndroidJNI stand-in. Each method
// prints one line with its arguments; it is signed out until gameCenterLogin is called.
using UnityEngine;

namespace jp.galbenor.ekigolf
{
    public class EkiGolfActivity
    {
        public static EkiGolfActivity me;
        public bool signedIn;

        public EkiGolfActivity() { me = this; }

        static void Print(string call) { Debug.Log("activity: " + call); }

        public void simpleAlert(string message, string target, string callbackFunc) { Print("simpleAlert(" + message + ", " + target + ", " + callbackFunc + ")"); }
        public void showAd(string adType, string apiKey, int spotID) { Print("showAd(" + adType + ", " + apiKey + ", " + spotID + ")"); }
        public void shareText(string message) { Print("shareText(" + message + ")"); }
        public void openUrl(string path) { Print("openUrl(" + path + ")"); }
        public void showRanking() { Print("showRanking()"); }
        public void gameCenterLogin() { Print("gameCenterLogin()"); signedIn = true; }
        public bool isGameCenterLogin() { Print("isGameCenterLogin() " + signedIn); return signedIn; }
        public void sendIntScore(string leaderBoardID, int score) { Print("sendIntScore(" + leaderBoardID + ", " + score + ")"); }
        public void sendAchievement(string achievementID, float per) { Print("sendAchievement(" + achievementID + ", " + per + ")"); }
    }
}
