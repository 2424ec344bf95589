/*
 * Vehicle shop screen. It listens to the rotator and shows the price and buy button for a locked
 * vehicle, or the next button for an unlocked one. It moves to neighbouring scenes by build index.
 * Buying checks the money, unlocks the vehicle, deducts its cost, plays the cash sound and asks
 * the rotator to show the current item again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicleSelectMenu : MonoBehaviour 
{
	public UnlockableItemsRotator rotator;
	
	public Text lblCost;
	public GameObject panelCost;

	public GameObject btnBuy;
	public Text lblMoney;

	public GameObject btnNext;

	UnlockableItem selectedVehicle = null;
	
	void Start ()
	{
		rotator.OnItemSelected += OnUnlockableItemSelected;
		rotator.ShowCurrentItem();
	}
	
	public void OnUnlockableItemSelected(int index, UnlockableItem item)
	{
		selectedVehicle = item;
		UpdateUI("" + selectedVehicle.cost, selectedVehicle.isUnlocked);
	}

	public void OnPurchaseClicked()
	{
		int money = PrefsHelper.GetMoney();

		// A price equal to the balance counts as affordable and leaves 0.
		if(money < selectedVehicle.cost)
		{
			UIMessage.Show("Not enough money!");
		}
		else
		{
			selectedVehicle.Unlock();
			PrefsHelper.DeductMoney(selectedVehicle.cost);
			UIMessage.Show("Item purchased!");
			UpdateMoney();
			rotator.ShowCurrentItem();
		}
	}

	public void OnNextClicked()
	{
		UILoading.Show("loading...");
		// Next and previous load the scenes at build index ±1 after the same 0.2 s delay used to
		// draw the loading panel.
		StartCoroutine(LoadLevelDelayed(SceneManager.GetActiveScene().buildIndex + 1));
	}

	public void OnPreviousClicked()
	{
		UILoading.Show("loading...");
		StartCoroutine(LoadLevelDelayed(SceneManager.GetActiveScene().buildIndex - 1));
	}

	IEnumerator LoadLevelDelayed(int scene)
	{
		yield return new WaitForSeconds(0.2f);
		SceneManager.LoadScene(scene);
	}

	public void OnPurchaseDialogCloseClicked()
	{
		// The ternary binds as unlocked ? "-" : ("" + cost), so unlocked vehicles show "-" as
		// their price.
		UpdateUI(selectedVehicle.isUnlocked ? "-" : "" + selectedVehicle.cost , selectedVehicle.isUnlocked);
	}
	
	void UpdateUI(string currentVehicleCost, bool vehicleUnlocked)
	{
		lblCost.text = currentVehicleCost;
		panelCost.SetActive(!vehicleUnlocked);
		
		btnBuy.SetActive(!vehicleUnlocked);
		btnNext.SetActive(vehicleUnlocked);

		lblMoney.text = "" + PrefsHelper.GetMoney();
	}

	public void UpdateMoney()
	{
		lblMoney.text = "" + PrefsHelper.GetMoney();
		
		// This needs a SoundEffects in the scene, otherwise sfx is null and this throws.
		SoundEffects sfx = FindObjectOfType<SoundEffects>();
		sfx.Play(sfx.cashIn);
	}

	public void OnMoreGamesClicked()
	{
		NativeHandler.ToURL(WebConfigurator.WebConfigurator.Instance.MoreGamesStoreUrl);
	}

	public void OnPurchaseCompleted()
	{
		UpdateMoney();
	}

	void Update () {
		// Escape goes back one scene, M adds 10000 coins and D deletes every PlayerPrefs key.
		if(Input.GetKeyDown(KeyCode.Escape)){
			OnPreviousClicked();
		}
		if(Input.GetKeyDown(KeyCode.M)){
			PrefsHelper.AddMoney(10000);
		}
		if(Input.GetKeyDown(KeyCode.D)){
			PlayerPrefs.DeleteAll();
		}
	}
}
