/*
 * Static entry points for alerts, ads, text sharing, opening a URL, rankings, game-center login
 * and score or achievement reporting; each hands its work to the matching CallJava method and adds
 * no logic of its own.
 */
using UnityEngine;

public class Native : MonoBehaviour {

    public static void simpleAlert(string message) {
        // The short form passes empty strings for target and callbackFunc.
        simpleAlert(message, string.Empty, string.Empty);
    }

    public static void simpleAlert(string message, string target, string callbackFunc) {
        CallJava.simpleAlert(message, target, callbackFunc);
    }

    public static void showAd(string adType, string apiKey, int spotID) {
        CallJava.showAd(adType, apiKey, spotID);
    }

    public static void shareText(string message) {
        shareText(message, string.Empty, string.Empty);
    }

    public static void shareText(string message, string target, string callbackFunc) {
        CallJava.shareText(message);
    }

    public static void openUrl(string path) {
        CallJava.openUrl(path);
    }

    public static void showRanking() {
        CallJava.showRanking();
    }

    public static void gameCenterLogin() {
        CallJava.gameCenterLogin();
    }

    /// <summary>
    /// Returns whatever CallJava.isGameCenterLogin reports; nothing is cached here.
    /// </summary>
    public static bool isGameCenterLogin() {
        return CallJava.isGameCenterLogin();
    }

    public static void sendIntScore(string leaderBoardID, int score) {
        CallJava.sendIntScore(leaderBoardID, score);
    }

    public static void sendAchievement(string achievementID, float per) {
        CallJava.sendAchievement(achievementID, per);
    }
}
