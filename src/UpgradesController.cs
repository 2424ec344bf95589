/*
 * When the rotator selects a vehicle, hides the upgrade panel for a locked vehicle and otherwise
 * refreshes each UpgradeItem with the vehicle id. Items are gathered once in Awake, and
 * FindObjectsOfType skips inactive objects, so rows inactive at that moment are never refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UpgradesController : MonoBehaviour
{
	public UnlockableItemsRotator rotator;
	public GameObject upgradePanel;

	[HideInInspector]
	public UpgradeItem[] upgradeItems;

	void Awake()
	{
		rotator.OnItemSelected += OnUnlockableItemSelected;

		upgradeItems = FindObjectsOfType<UpgradeItem>();
	}

	public void OnUnlockableItemSelected(int index, UnlockableItem item)
	{
		if(!item.isUnlocked)
		{
			upgradePanel.SetActive(false);
			return;
		}
		
		upgradePanel.SetActive(true);

		foreach(UpgradeItem upgradeItem in upgradeItems)
		{
			upgradeItem.Refresh(item.id);
		}
	}
}
