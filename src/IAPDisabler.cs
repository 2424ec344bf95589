using UnityEngine;
using UnityEngine.UI;

public class IAPDisabler : MonoBehaviour {

	public Button iap;

	void Awake()
	{
		// When ads are disabled, relabels the purchase button instead of hiding it.
		if(ShopItemAds.AdsDisabled())
		{
			iap.GetComponentInChildren<Text>().text = "More coins?";
		}
	}
}
