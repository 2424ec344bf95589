/*
 * One upgrade row (power, speed or brake) for the selected vehicle, with its level stored in prefs
 * under a key built from the vehicle id and type. Refresh loads the level, sizes the bar and
 * prices the next step. A click checks the money, deducts it, saves level+1, updates the menu's
 * money and refreshes again, so Refresh must have set vehicleId first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour 
{
	public static int LEVEL_MAX = 5;
	public static int LEVEL_MIN = 1;
	public static int LEVEL_COST = 1000;

	public enum Upgrade{ POWER, SPEED, BRAKE }
	public Upgrade type;

	[HideInInspector]
	public Scrollbar level;
	[HideInInspector]
	public Button btnUpgrade;
	[HideInInspector]
	public Text levelName;

	string vehicleId;
	int currentLevel = 0;
	int nextLevelCost = 0;

	void Awake()
	{
		// Awake needs children named "Level", "Upgrade" and "Level/Name"; if one is missing, Find
		// returns null and GetComponent throws.
		level = transform.Find("Level").GetComponent<Scrollbar>();
		btnUpgrade = transform.Find("Upgrade").GetComponent<Button>();
		btnUpgrade.onClick.AddListener(() => { OnUpgradeClicked(); });
		levelName = transform.Find("Level/Name").GetComponent<Text>();
		levelName.text = type.ToString();
	}

	void OnUpgradeClicked()
	{
		if(nextLevelCost < 0)
		{
			UIMessage.Show("All upgrades done!");
			return;
		}

		int money = PrefsHelper.GetMoney();

		if (money < nextLevelCost)
		{
			UIMessage.Show("No money for upgrade!");
			return;
		}

		PrefsHelper.DeductMoney(nextLevelCost);

		SetLevel(currentLevel + 1);

		FindObjectOfType<VehicleSelectMenu>().UpdateMoney();

		Refresh(vehicleId);
	}

	public void Refresh(string vehicleId)
	{
		this.vehicleId = vehicleId;

		currentLevel = GetLevel();
		float levelProgress = currentLevel / (float)LEVEL_MAX;
		// Level 2 gives a bar size of 0.4 and a next cost of 3 × 1000 = 3000. At LEVEL_MAX the
		// cost is -1, which hides the button and makes clicks show "All upgrades done!".
		nextLevelCost = (currentLevel == LEVEL_MAX ? -1 : (currentLevel + 1) * LEVEL_COST);

		level.size = levelProgress;

		if(nextLevelCost < 0)
		{
			btnUpgrade.gameObject.SetActive(false);
		}
		else
		{
			btnUpgrade.gameObject.SetActive(true);
			btnUpgrade.GetComponentInChildren<Text>().text = "$" + nextLevelCost;
		}
		
	}

	int GetLevel()
	{
		return PrefsHelper.GetInt("upgrade_v:" + vehicleId + ":t:" + type, LEVEL_MIN);
	}

	void SetLevel(int value)
	{
		PrefsHelper.SetInt("upgrade_v:" + vehicleId + ":t:" + type, value);
	}

	public static int GetLevel(Upgrade type, string vehicleId)
	{
		return PrefsHelper.GetInt("upgrade_v:" + vehicleId + ":t:" + type, LEVEL_MIN);
	}
}
