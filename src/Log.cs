/*
 * Passes a message to Unity's log as a plain entry or a warning.
 */
using UnityEngine;

public class Log {

	public static void i(string message) {
		Debug.Log(message);
	}

	public static void w(string message) {
		Debug.LogWarning(message);
	}
}
