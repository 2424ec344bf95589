using UnityEngine;
using UnityEngine.UI;

public class ExitPanel : MonoBehaviour {

	public Image adImage;
	public Button btnExit;
	public Button btnClose;

	void Start() {
		btnExit.onClick.AddListener(()=>{
			Exit();
		});

		btnClose.onClick.AddListener(()=>{
			Close();
		});
	}

	public bool IsReady() {
		return InterstitialAd.IsReady();
	}

	public void Show() {
		gameObject.SetActive(true);
		adImage.sprite = InterstitialAd.CreateSprite();
		// Each Show adds another listener, so after n shows one tap opens the store n times.
		adImage.GetComponent<Button>().onClick.AddListener(()=>{
			OnAdClicked();
		});
	}

	public void OnAdClicked() {
		// Uses the web configuration's URL, not InterstitialAd.URL as the interstitial controller
		// does.
		Application.OpenURL(AdsUtils.CreateStoreUrl(WebConfigurator.Configuration().InterstitialAdUrl(), "exitPanel"));
	}

	public void Close() {
		this.gameObject.SetActive(false);
	}

	public void Exit() {
		Application.Quit();
	}
}
