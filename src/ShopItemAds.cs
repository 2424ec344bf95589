/*
 * A shop item whose purchase sets a persisted ads_disabled flag; the entry then disables its
 * button and shows a Done mark, both on purchase and on any later Awake that finds the flag set,
 * and it notifies the object named game.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemAds : ShopItem
{
    public const string PREFS_ADS = "ads_disabled";

    private GameObject doneMark;

    private void Awake()
    {
        doneMark = transform.Find("Done").gameObject;
        doneMark.SetActive(false);

        if (AdsDisabled()) {
            GetComponent<Button>().enabled = false;
            doneMark.SetActive(true);
        }
    }

    public override void ApplyPurchase()
    {
        PrefsHelper.SetBool(PREFS_ADS, true);

        Button button = GetComponent<Button>();
        if (button != null)
            button.enabled = false;

        if (doneMark != null)
            doneMark.SetActive(true);

        GameObject.Find("game").SendMessage("OnPurchaseCompleted");
	}

    public static bool AdsDisabled()
    {
        return PrefsHelper.GetBool(PREFS_ADS, false);
    }
}
