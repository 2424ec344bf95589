/*
 * On purchase, adds the configured coins to stored money and notifies the game object.
 */
using UnityEngine;

public class ShopItemCoins : ShopItem
{
    public int coins = 0;

    public override void ApplyPurchase()
    {
        PrefsHelper.AddMoney(coins);

		GameObject.Find("game").SendMessage("OnPurchaseCompleted");
	}
}
