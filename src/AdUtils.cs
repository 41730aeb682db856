/*
 * Forwards game requests for ads, sessions, pausing and quitting to static methods of a Java class
 * on Android through Unity's AndroidJavaClass bridge. Each method builds a new AndroidJavaClass
 * for the same class name and calls the static Java method whose name matches its own, so no state
 * is kept between calls.
 */
using System;
using UnityEngine;

public class AdUtils {

    /// <summary>
    /// Fully qualified Java class name shared by every bridge call; it must match the Java class
    /// for the calls to resolve.
    /// </summary>
    private static String className = "com.garbenix.utils.AdUtils";

    public static void loadInterstitialAd() {
        AndroidJavaClass jc = new AndroidJavaClass(className);
        jc.CallStatic("loadInterstitialAd");
    }

    public static void loadRewardVideoAd() {
        // Logs the full call stack before the request, recording which code path asked for a
        // rewarded video.
        Debug.Log(new System.Diagnostics.StackTrace().ToString());
        AndroidJavaClass jc = new AndroidJavaClass(className);
        jc.CallStatic("loadRewardVideoAd");
    }

	public static void loadRewardVideoAdSafe() {
		// Logs the call stack the same way as loadRewardVideoAd before calling the Java method of
		// this name.
		Debug.Log(new System.Diagnostics.StackTrace().ToString());
        AndroidJavaClass jc = new AndroidJavaClass(className);
        jc.CallStatic("loadRewardVideoAdSafe");
    }

    public static void quitGame() {
        AndroidJavaClass jc = new AndroidJavaClass(className);
        jc.CallStatic("quitGame");
    }

    public static bool getIsRemoveAd() {
        GameObject.Find("SupersonicEvents");
        AndroidJavaClass jc = new AndroidJavaClass(className);
        // CallStatic<bool> converts the Java method's return value into the C# bool given back
        // here.
        bool result = jc.CallStatic<bool>("getIsRemoveAd");
        return result;
    }

    public static void pauseGame() {
        AndroidJavaClass jc = new AndroidJavaClass(className);
        jc.CallStatic("pauseGame");
    }

    public static void loadRewardVideoAdFinishSession(String gameObject) {
        AndroidJavaClass jc = new AndroidJavaClass(className);
        // The string is passed to Java as the only argument.
        jc.CallStatic("loadRewardVideoAdFinishSession", gameObject);
    }

    public static void loadInterstitialAdBetweenScreens(String screenname) {
        AndroidJavaClass jc = new AndroidJavaClass(className);
        // The screen name is passed to Java as the only argument.
        jc.CallStatic("loadInterstitialAdBetweenScreens", screenname);
    }

    public static void startSession() {
        AndroidJavaClass jc = new AndroidJavaClass(className);
        jc.CallStatic("startSession");
    }

    public static void finishSession() {
        AndroidJavaClass jc = new AndroidJavaClass(className);
        jc.CallStatic("finishSession");
    }

}
