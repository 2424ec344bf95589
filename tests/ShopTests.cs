/*
 * Drives the shop through the UI by tapping object paths, then checks status text, balance, sound
 * log and the saved no-ads flag. A purchase succeeds only when ApproveNextPayment is called before
 * the tap; otherwise it fails.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Ends with a slash so an item name can be appended directly.
    /// </summary>
    const string Items = "Canvas/Shop/Dialog/Items/";

    [Fact]
    public void ShopSellsCoinsInTheGarage()
    {
        Launch();
        Run("tap Canvas/Play", "wait 0.5", "tap Canvas/IAP");
        Assert.Equal("select an option", TextOf("Canvas/Shop/Dialog/Status"));
        Assert.Equal("10000 coins", TextOf(Items + "Coins/Description"));
        Assert.Equal("0.99 USD", TextOf(Items + "Coins/Cost"));
        // Approval must precede the tap; the third test taps without it and gets a failure.
        UnityPurchasing.ApproveNextPayment();
        Run("tap " + Items + "Coins");
        Assert.Equal("Purchase completed!", TextOf("Canvas/Shop/Dialog/Status"));
        Assert.True(Shown("Canvas/Shop/Dialog/Status/OK"));
        // The balance starts at 0, so one coin pack leaves exactly 10000.
        Assert.Equal("10000", TextOf("Canvas/Money"));
        Assert.Contains("sound: cash", Engine.Lines);
        Run("tap Canvas/Shop/Dialog/Close");
        Assert.False(Shown("Canvas/Shop"));
    }

    [Fact]
    public void NoAdsPurchaseTurnsItsItemOffAndRelabelsTheShop()
    {
        Launch();
        Run("tap Canvas/IAP");
        UnityPurchasing.ApproveNextPayment();
        Run("tap " + Items + "NoAds");
        Assert.True(ShopItemAds.AdsDisabled());
        Assert.False(GameObject.Find(Items + "NoAds").GetComponent<Button>().enabled);
        Assert.True(Shown(Items + "NoAds/Done"));
        Assert.Equal("Shop", TextOf("Canvas/IAP"));
        // After a scene reload the button label reads "More coins?" while the no-ads flag stays
        // set.
        LoadScene(0);
        Assert.Equal("More coins?", TextOf("Canvas/IAP"));
    }

    [Fact]
    public void UnpaidUnknownAndRestoreAreRefused()
    {
        Launch();
        Run("tap Canvas/IAP", "tap " + Items + "Coins");
        Assert.Equal("Purchase failed!", TextOf("Canvas/Shop/Dialog/Status"));
        Assert.True(Shown("Canvas/Shop/Dialog/Status/NOK"));
        // A failed payment leaves the balance unchanged at 0.
        Assert.Equal(0, PrefsHelper.GetMoney());
        // Called directly with an id that no shop item uses, bypassing the buttons.
        Object.FindObjectOfType<Purchaser>().Buy("unknown");
        Assert.Equal("Item not available!", TextOf("Canvas/Shop/Dialog/Status"));
        // With nothing bought, restoring reports failure.
        Run("tap " + Items + "Restore");
        Assert.Equal("Not restored!", TextOf("Canvas/Shop/Dialog/Status"));
    }
}
