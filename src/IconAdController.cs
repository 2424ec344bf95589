/*
 * Shows a tappable icon ad once its file and URL are available. It checks at start and again
 * whenever the web configuration reports a loaded banner, which repoints IconAd at that banner's
 * store URL and file name. Tapping opens the store URL tagged with its source.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class IconAdController : MonoBehaviour {

	public Image iconImage;

	void Awake() {
		Button b = iconImage.gameObject.AddComponent<Button>();
		b.onClick.AddListener(()=> {
			OnBannerClicked();
		});
	}
		
	void OnEnable() {
		// The handler is attached only while enabled, so banner loads during disabled periods are
		// missed; Start's readiness check covers an ad that was already present.
		WebConfigurator.WebConfigurator.onBannerAdLoaded += OnBannerAdLoaded;
	}

	void OnDisable() {
		WebConfigurator.WebConfigurator.onBannerAdLoaded -= OnBannerAdLoaded;
	}

	// The icon ad is the banner that the web configuration loaded.
	void OnBannerAdLoaded() {
		IconAd.URL = WebConfigurator.WebConfigurator.Instance.BannerStoreUrl;
		IconAd.IMAGE_NAME = Path.GetFileName(WebConfigurator.WebConfigurator.Instance.BannerImagePath);
		OnIconAdReady();
	}

	// Use this for initialization
	void Start () {
		iconImage.gameObject.SetActive(false);
		if (IconAd.IsReady()) {
			OnIconAdReady();
		}
	}

	public void OnIconAdReady() {
		// Unity reports a destroyed component as equal to null, so this stops a late event from
		// touching a destroyed image.
		if (this == null)
			return;
		
		// Hides the icon first so it stays hidden when the ad is not ready.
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
		Application.OpenURL(AdsUtils.CreateStoreUrl(IconAd.URL, "iconAd"));
	}
}
