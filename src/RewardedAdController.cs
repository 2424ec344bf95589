/*
 * Shows a reward button with its money amount only while a rewarded ad is ready. Clicking asks the
 * native side to show the ad and hides the button. Completion adds the money and refreshes the
 * main menu's money display.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(MainMenuController))]
public class RewardedAdController : MonoBehaviour {

	public Button rewardedAdButton;
	public int money;

	/// <summary>
	/// Static, so readiness is shared by every instance and survives scene reloads.
	/// </summary>
	static bool rewardedAdReady = false;

	void Start () {
		if (rewardedAdButton == null) {
			Log.w("rewarded button not set!");
			return;
		}

		rewardedAdButton.transform.GetComponentInChildren<Text>().text = "+$"+money;
		rewardedAdButton.onClick.AddListener (() => {
			OnRewardedAdClicked();
		});

		rewardedAdButton.gameObject.SetActive(rewardedAdReady);
	}


	public void OnRewardedAdClicked() {
		// Cleared before the ad is shown, so the button stays hidden until the next ready call.
		rewardedAdReady = false;
		NativeHandler.ShowRewardedAd ();
		rewardedAdButton.gameObject.SetActive(rewardedAdReady);
	}

	public void OnRewardedAdReady() {
		rewardedAdReady = true;
		rewardedAdButton.gameObject.SetActive(rewardedAdReady);
	}

	public void OnRewardedAdCompleted() {
		rewardedAdReady = false;
		PrefsHelper.AddMoney(money);
		// RequireComponent ensures MainMenuController is present on this object.
		GetComponent<MainMenuController>().UpdateMoney();
		rewardedAdButton.gameObject.SetActive(rewardedAdReady);
	}


}
