/*
 * These tests cover the garage scene (index 1), reached from the menu by tapping Play: browsing
 * vehicles and remembering the choice, buying locked vehicles, the upgrade levels and their
 * prices, navigation to the race (index 2) or back to the menu, and the race controls. The "key M"
 * command adds money and "key D" clears the saved progress, as the assertions show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    static void Garage()
    {
        Launch();
        // The half-second wait lets the loading screen finish before the garage is queried.
        Run("tap Canvas/Play", "wait 0.5");
    }

    [Fact]
    public void BrowsingShowsEachVehiclesCostAndLockAndRemembersIt()
    {
        Garage();
        Assert.True(Shown("Vehicles/moto1") && Shown("Canvas/Next") && Shown("Canvas/Upgrades"));
        Assert.False(Shown("Canvas/Cost") || Shown("Canvas/Buy"));
        // The second vehicle is locked, so its cost and Buy replace Next and Upgrades. Moving to
        // it also records it as the selected vehicle.
        Run("tap Canvas/NextVehicle");
        Assert.False(Shown("Vehicles/moto1") || Shown("Canvas/Next") || Shown("Canvas/Upgrades"));
        Assert.True(Shown("Vehicles/moto2") && Shown("Canvas/Buy"));
        Assert.Equal("5000", TextOf("Canvas/Cost/Value"));
        Assert.Equal((1, "moto2"), (VehicleSelection.SELECTED_VEHICLE_INDEX, VehicleSelection.SELECTED_VEHICLE_ID));
        // Returning through the menu shows moto2 again, so the selection is kept across scenes.
        Run("tap Canvas/Back", "wait 0.5", "tap Canvas/Play", "wait 0.5");
        Assert.True(Shown("Vehicles/moto2"));
        Run("tap Canvas/PreviousVehicle", "tap Canvas/PreviousVehicle");
        Assert.Equal((1, "moto2"), (VehicleSelection.SELECTED_VEHICLE_INDEX, VehicleSelection.SELECTED_VEHICLE_ID));
    }

    [Fact]
    public void BuyingAVehicleNeedsItsCostAndUnlocksIt()
    {
        Garage();
        Run("tap Canvas/NextVehicle", "tap Canvas/Buy");
        Assert.Equal("Not enough money!", TextOf("Canvas/Message/Text"));
        // Before M the 5000 purchase fails. After M, money goes from 10000 to 5000.
        Run("key M", "tap Canvas/Buy");
        Assert.Equal("Item purchased!", TextOf("Canvas/Message/Text"));
        Assert.Equal("5000", TextOf("Canvas/Money"));
        Assert.Contains("sound: cash", Engine.Lines);
        Assert.True(Shown("Canvas/Next") && Shown("Canvas/Upgrades"));
        Assert.False(Shown("Canvas/Buy"));

        var toast = GameObject.Find("Canvas/Message").GetComponent<CanvasGroup>();
        Run("wait 5");
        // At 5 s the toast is mid-fade, and by 10 s it has been removed.
        Assert.InRange(toast.alpha, 0.01f, 0.99f);
        Run("wait 5");
        Assert.False(Shown("Canvas/Message"));

        Run("key D");
        Assert.Equal(0, PrefsHelper.GetMoney());
        // After D, money reads 0, and reloading the garage offers moto2 for sale again.
        LoadScene(1);
        Assert.True(Shown("Canvas/Buy"));
    }

    [Fact]
    public void UpgradesRiseToFiveForEachVehicleAndType()
    {
        Garage();
        const string power = "Canvas/Upgrades/POWER/";
        // Power starts at level 1, and the four upgrades cost 2000, 3000, 4000 and 5000. After M
        // gives 10000, two upgrades leave 5000, and the next one shows $4000.
        Run("key M", "tap " + power + "Upgrade", "tap " + power + "Upgrade");
        Assert.Equal("$4000", TextOf(power + "Upgrade"));
        Assert.Equal(5000, PrefsHelper.GetMoney());
        // Level 3 of 5 fills the bar to 0.6.
        Assert.Equal(0.6f, GameObject.Find(power + "Level").GetComponent<Scrollbar>().size, 3);
        Run("tap " + power + "Upgrade", "tap " + power + "Upgrade");
        // The third upgrade leaves 1000, which does not cover the 5000 fourth upgrade.
        Assert.Equal("No money for upgrade!", TextOf("Canvas/Message/Text"));
        Run("key M", "tap " + power + "Upgrade");
        // After M (11000), the last upgrade leaves 6000 at level 5 and hides its button. Sending
        // the message directly still reaches the handler, which refuses the upgrade.
        Assert.False(Shown(power + "Upgrade"));
        GameObject.Find("Canvas/Upgrades/POWER").SendMessage("OnUpgradeClicked");
        Assert.Equal("All upgrades done!", TextOf("Canvas/Message/Text"));
        Assert.Equal(6000, PrefsHelper.GetMoney());
        // Levels are kept per type and per vehicle: speed and moto2's power are still at level 1.
        Assert.Equal("$2000", TextOf("Canvas/Upgrades/SPEED/Upgrade"));
        Assert.Equal((5, 1), (UpgradeItem.GetLevel(UpgradeItem.Upgrade.POWER, "moto1"), UpgradeItem.GetLevel(UpgradeItem.Upgrade.POWER, "moto2")));
    }

    [Fact]
    public void NextRacesAndBackOrEscapeReturnToTheMenu()
    {
        Garage();
        Run("tap Canvas/MoreGames");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.ixmelix.racer.motofighter3d", LastUrl);
        Run("tap Canvas/Next");
        Assert.Equal("loading...", TextOf("Canvas/UILoading/Loading/Text"));
        Run("wait 0.5");
        // Next loads the race scene after the loading screen.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        LoadScene(1);
        Run("key Escape");
        Assert.True(Shown("Canvas/UILoading/Loading"));
        Run("wait 0.5");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RaceControlsSetTheInputWhilePressed()
    {
        // Host.Start without Launch skips the configuration wait, and the race scene is loaded
        // directly.
        Host.Start();
        LoadScene(2);
        string[] controls = { "THROTTLE", "BRAKE", "HANDBRAKE", "LEFT", "RIGHT" };
        // The five input values are printed into one string, with the two steering booleans
        // written as 1 or 0.
        System.Func<string> input = () => $"{UIInput.INPUTThrottle}{UIInput.INPUTBrake}{UIInput.INPUTHandbrake}{(UIInput.INPUTLeft ? 1 : 0)}{(UIInput.INPUTRight ? 1 : 0)}";
        Run(controls.Select(c => "enter Canvas/" + c).ToArray());
        Assert.Equal("11111", input());
        Run("exit Canvas/THROTTLE", "exit Canvas/LEFT");
        // Releasing THROTTLE and LEFT clears only those two inputs: 11111 becomes 01101.
        Assert.Equal("01101", input());
    }
}
