/*
 * Builds an interstitial ad panel from a prefab under the first Canvas found and fills it with the
 * interstitial sprite. Tapping the image opens the interstitial store URL and then closes the
 * panel. Closing destroys the sprite's texture and the panel, then notifies the native side
 * through NativeHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using WebConfigurator;

public class InterstitialAdController : MonoBehaviour {

	public GameObject interstitialAdPrefab;

	private GameObject interstitialPanel;
	private Image adImage;
	private Button close;

	public bool IsReady() {
		return InterstitialAd.Instance.IsReady();
	}

	public void Show() {
		Canvas c = FindObjectOfType<Canvas>();
		interstitialPanel = Instantiate(interstitialAdPrefab);
		// Passing false keeps the prefab's local layout instead of its world position.
		interstitialPanel.transform.SetParent(c.gameObject.transform, false);

		// The prefab needs a child named Image that has a child named Close, or Find returns null.
		adImage = interstitialPanel.transform.Find("Image").GetComponent<Image>();
		adImage.gameObject.AddComponent<Button>().onClick.AddListener(()=> {
			OnAdClicked();
		});

		close = adImage.transform.Find("Close").gameObject.AddComponent<Button>();
		close.onClick.AddListener (() => {
			OnCloseClicked();
		});

		adImage.sprite = InterstitialAd.CreateSprite();

		interstitialPanel.SetActive(true);
	}

	void OnAdClicked() {
		Log.i("opening: "+AdsUtils.CreateStoreUrl(WebConfigurator.WebConfigurator.Instance.InterstitialStoreUrl, "interstitialAd"));
		Application.OpenURL(AdsUtils.CreateStoreUrl(WebConfigurator.WebConfigurator.Instance.InterstitialStoreUrl, "interstitialAd"));
		OnCloseClicked();
	}

	void OnCloseClicked() {
		if(adImage.sprite != null) {
			Destroy (adImage.sprite.texture);
		}
		Destroy (interstitialPanel);
		NativeHandler.SendCallback ();
	}
}
