/*
 * Makes the loading panel reachable from anywhere through static fields that Awake fills from the
 * inspector. Show and Close throw until some instance has woken.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoading : MonoBehaviour
{
	public static GameObject loadingPanel;
	public static Text loadingText;

	public GameObject loadingGameObject;

	private void Awake()
	{
		loadingPanel = loadingGameObject;
		loadingText = loadingPanel.GetComponentInChildren<Text>();
	}

	public static void Show(string message = "loading...")
	{
		loadingText.text = message;
		loadingPanel.gameObject.SetActive(true);
	}

	public static void Close()
	{
		loadingPanel.gameObject.SetActive(false);
	}
}
