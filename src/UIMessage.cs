using UnityEngine;

public class UIMessage {

	/// <summary>
	/// Shows a toast through the scene's UIMessageController, which may be hidden between toasts.
	/// </summary>
	public static void Show(string message) {
		Object.FindObjectOfType<UIMessageController>(true).Show(message);
	}
}
