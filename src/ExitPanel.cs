/*
 * Exit confirmation panel that shows the current interstitial ad image, opens that ad's store link
 * when the image is tapped, and either hides itself or quits the app.
 */
using UnityEngine;
using UnityEngine.UI;
using WebConfigurator;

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

		// The ad image must already carry a Button component, because Start adds none.
		adImage.GetComponent<Button>().onClick.AddListener(()=>{
			OnAdClicked();
		});
	}

	public bool IsReady() {
		return InterstitialAd.Instance.IsReady();
	}

	public void Show() {
		gameObject.SetActive(true);
		// Destroys the previous sprite's texture before replacing it, so repeated Show calls do
		// not keep old ad textures in memory.
		if(adImage.sprite != null) {
			Destroy(adImage.sprite.texture);
		}
		adImage.sprite = InterstitialAd.CreateSprite();
	}

	public void OnAdClicked() {
		Application.OpenURL(AdsUtils.CreateStoreUrl(WebConfigurator.WebConfigurator.Instance.InterstitialStoreUrl, "exitPanel"));
	}

	public void Close() {
		this.gameObject.SetActive(false);
	}

	public void Exit() {
		Application.Quit();
	}
}
