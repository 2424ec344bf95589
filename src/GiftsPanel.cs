/*
 * Grants coins for leaving the app through an external link and coming back. A reward method
 * stores the coin amount, arms rewardingActive and opens the URL. The next OnApplicationFocus that
 * gains focus credits the coins, updates the MainMenuController money label and disarms the
 * reward. The subscription reward is saved as a pref, so its button stays disabled afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftsPanel : MonoBehaviour {
	private static string PREFS_YOUTUBE_SUPSCRIPTION = "youtube_supscription_awarded";

	public Button btnSubscribe;

	private int rewardCoins = 0;
	private bool rewardingActive = false;

	public void Show()
	{
		gameObject.SetActive(true);
		RefreshPanelUI();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	void RefreshPanelUI()
	{
		if(PrefsHelper.GetBool(PREFS_YOUTUBE_SUPSCRIPTION, false))
		{
			btnSubscribe.interactable = false;
		}
		else
		{
			btnSubscribe.interactable = true;
		}
	}

	public void RewardYoutubeSubscription(int coins)
	{
		Log.i("opening a reward: " + coins);
		rewardingActive = true;
		rewardCoins = coins;
		PrefsHelper.SetBool(PREFS_YOUTUBE_SUPSCRIPTION, true);
		Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID?sub_confirmation=1");
	}

	public void RewardYoutube(int coins)
	{
		Log.i("opening a reward: " + coins);
		// With a null or empty VideoUrl nothing is armed, so returning to the app grants no coins.
		rewardingActive = !string.IsNullOrEmpty(WebConfigurator.WebConfigurator.Instance.VideoUrl);
		rewardCoins = coins;
		Application.OpenURL(WebConfigurator.WebConfigurator.Instance.VideoUrl);
	}

	void OnApplicationFocus(bool focusStatus)
	{
		Log.i("getting focus");
		if(focusStatus && rewardingActive)
		{
			ConsumeReward();
			rewardingActive = false;
			RefreshPanelUI();
		}
	}

	void ConsumeReward()
	{
		Log.i("consuming a reward: " + rewardCoins);
		PrefsHelper.AddMoney(rewardCoins);

		// This needs a MainMenuController in the scene, otherwise the call throws after the money
		// has been added.
		FindObjectOfType<MainMenuController>().UpdateMoney();

		rewardCoins = 0;
	}

}
