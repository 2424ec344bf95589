using System;
using UnityEngine;

/// <summary>
/// The bridge to the game's Android side. Calls go out through AndroidJavaClass; the Android side
/// answers with a message to the "NativeHandler" object, which this class creates when it needs it.
/// </summary>
public class NativeHandler : MonoBehaviour {

	private const string JAVA_CLASS = "com.ixmelix.racer.moto3d.NativeHandler";

	private static NativeHandler instance;
	private static Action menuBreakCallback;

	public static void ToURL(string url) {
		Application.OpenURL(url);
	}

	public static void ShowRewardedAd() {
		new AndroidJavaClass(JAVA_CLASS).CallStatic("showRewardedAd");
	}

	public static void SendCallback() {
		new AndroidJavaClass(JAVA_CLASS).CallStatic("sendCallback");
	}

	public static void OnMenuBreak(Action callback) {
		menuBreakCallback = callback;

		if (instance == null) {
			instance = new GameObject("NativeHandler").AddComponent<NativeHandler>();
			DontDestroyOnLoad(instance.gameObject);
		}

		new AndroidJavaClass(JAVA_CLASS).CallStatic("setMenuBreakListener", instance.gameObject.name, "MenuBreak");
	}

	void MenuBreak() {
		if (menuBreakCallback != null) {
			menuBreakCallback();
		}
	}
}
