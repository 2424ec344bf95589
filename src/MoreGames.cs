/*
 * Hides the more-games button when WebConfigurator has no store URL; otherwise a click opens that
 * URL through NativeHandler. The URL is checked only once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreGames : MonoBehaviour {

	void Start () {
		if(WebConfigurator.WebConfigurator.Instance.MoreGamesStoreUrl == null) {
			gameObject.SetActive (false);
		}
		else
		{
			GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
		}
	}

	public void OnClick()
	{
		NativeHandler.ToURL(WebConfigurator.WebConfigurator.Instance.MoreGamesStoreUrl);
	}
}
