using UnityEngine;
using UnityEngine.UI;

public class IconAdController : MonoBehaviour {

	public Image iconImage;

	void Awake() {
		Button b = iconImage.gameObject.AddComponent<Button>();
		b.onClick.AddListener(()=> {
			OnBannerClicked();
		});
	}
		
	// Use this for initialization
	void Start () {
		iconImage.gameObject.SetActive(false);
		if (IconAd.IsReady()) {
			OnIconAdReady();
		}
	}

	public void OnIconAdReady() {
		// A destroyed MonoBehaviour compares equal to null, so a late ready callback after the
		// scene unloads does nothing.
		if (this == null)
			return;
		
		// Hidden first so a ready call without an image leaves no stale sprite showing.
		iconImage.gameObject.SetActive(false);
		if (IconAd.IsReady()) {
			SetImage();
		}
	}

	public void SetImage() {
		Sprite s = IconAd.CreateSprite();
		iconImage.sprite = s;
		iconImage.gameObject.SetActive(true);
	}

	public void OnBannerClicked() {
		// The "iconAd" tag tells this source apart from "interstitialAd" and "exitPanel" in the
		// store URL.
		Application.OpenURL(AdsUtils.CreateStoreUrl(IconAd.URL, "iconAd"));
	}
}
