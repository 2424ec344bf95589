// The game's three scenes as Unity loads them: objects, components, inspector fields and the buttons'
// persistent listeners. Build index 0 is the menu, 1 the garage, 2 the race.
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Video;
using WebConfigurator;

/// <summary>
/// Each builder runs inside Engine's scene load, where script activation waits until the builder
/// returns, so every inspector field set below is in place before the scripts' Awake and OnEnable
/// run.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Keys are build indices; assigning replaces any earlier builder, so registering twice does no
    /// harm.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes[0] = Menu;
        Engine.Scenes[1] = Garage;
        Engine.Scenes[2] = Race;
    }

    /// <summary>
    /// A null parent makes a root object, and the next scene load destroys roots unless
    /// DontDestroyOnLoad marked them.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Text Label(GameObject parent, string name, string text)
    {
        var label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The Button shares the Text's object, so the screen shows the label beside the name; with no
    /// onClick the button starts without a listener.
    /// </summary>
    static Button Btn(GameObject parent, string name, string label, Action onClick = null)
    {
        var button = Label(parent, name, label).gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The toggle's text is its own name, so the Music toggle shows as 'Music: Music' with [x] or [
    /// ] after it.
    /// </summary>
    static Toggle Check(GameObject parent, string name)
    {
        return Label(parent, name, name).gameObject.AddComponent<Toggle>();
    }

    static GameObject Canvas()
    {
        var canvas = Obj("Canvas", null);
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    static void Menu()
    {
        // The class shares its namespace's name, so it is written in full.
        Add<WebConfigurator.WebConfigurator>(null, "WebConfigurator");
        // MusicController requires an AudioSource, so AddComponent adds one first and GetComponent
        // finds it; the clip is set before Awake, which the load defers.
        Add<MusicController>(null, "Music").GetComponent<AudioSource>().clip = new AudioClip { name = "menu" };
        var controller = Add<InterstitialAdController>(null, "InterstitialAdController");
        // The prefab is an inactive root, so it is neither shown nor found by GameObject.Find; its
        // Close object hangs under its Image child.
        controller.interstitialAdPrefab = Obj("InterstitialPanel", null, false);
        Obj("Close", Add<Image>(controller.interstitialAdPrefab, "Image").gameObject);

        var canvas = Canvas();
        // Four scripts share this one object named game; it has no Text, so the screen lists it by
        // name alone.
        var game = Obj("game", canvas);
        var menu = game.AddComponent<MainMenuController>();
        var rewarded = game.AddComponent<RewardedAdController>();
        var purchaser = game.AddComponent<Purchaser>();
        game.AddComponent<MenuBreakCaller>();

        menu.lblMoney = Label(canvas, "Money", "");
        Btn(canvas, "Play", "Play", menu.OnPlayClicked);
        Btn(canvas, "Web", "Web", menu.OnWebClicked);
        Btn(canvas, "Settings", "Settings", menu.OnSettingsClicked);
        Btn(canvas, "Gifts", "Gifts", menu.OnGiftsClicked);
        Btn(canvas, "Exit", "Exit", menu.OnExitClicked);
        menu.moreGamesBubble = Btn(canvas, "MoreGamesBubble", "New game!", menu.OnMoreGamesClicked).gameObject;
        menu.moreGamesBubble.AddComponent<AnimationFinisher>();
        Btn(canvas, "MoreGames", "More games").gameObject.AddComponent<MoreGames>();
        menu.restorePurchasesButton = Btn(canvas, "RestorePurchases", "Restore").gameObject;
        rewarded.money = 100;
        rewarded.rewardedAdButton = Btn(canvas, "RewardedAd", "");
        var youtube = Btn(canvas, "Youtube", "").gameObject.AddComponent<YoutubeRewardController>();
        youtube.reward = 300;
        youtube.rewardLabel = "+300 for watching!";

        // The settings panel starts inactive, so its scripts, UISteeringOption among them, don't
        // wake until it is first shown.
        menu.settings = Obj("SettingsPanel", canvas, false);
        menu.settings.AddComponent<CanvasGroup>();
        menu.steeringOptions = Add<UISteeringOption>(menu.settings, "Steering");
        // The array order is the saved value, 0 for Buttons and 1 for Tilt, since UISteeringOption
        // stores the index of the toggle that is on.
        menu.steeringOptions.options = new[] { Check(menu.steeringOptions.gameObject, "Buttons"), Check(menu.steeringOptions.gameObject, "Tilt") };
        menu.musicToggle = Check(menu.settings, "Music");
        // OnMusicToggleClicked takes no argument, so the toggle's new state is dropped here.
        menu.musicToggle.onValueChanged += isOn => menu.OnMusicToggleClicked();
        Btn(menu.settings, "Close", "Close", menu.OnSettingsCloseClicked);

        var gifts = menu.giftsPanel = Add<GiftsPanel>(canvas, "GiftsPanel", false);
        gifts.btnSubscribe = Btn(gifts.gameObject, "Subscribe", "Subscribe +1000", () => gifts.RewardYoutubeSubscription(1000));
        Btn(gifts.gameObject, "Video", "Watch +500", () => gifts.RewardYoutube(500));
        Btn(gifts.gameObject, "Close", "Close", gifts.Close);

        menu.shopPanel = Shop(canvas, purchaser);
        // Must follow Shop, which sets purchaser.btnIAP; before it the field would be unset and
        // GetComponent would fail.
        Add<IAPDisabler>(canvas, "IAPDisabler").iap = purchaser.btnIAP.GetComponent<Button>();

        var interstitial = Add<InterstitialAd>(canvas, "InterstitialAd");
        menu.exitInterstitial = Obj("ExitInterstitial", interstitial.gameObject, false);
        // The interstitial's panel and the menu's exit interstitial are the same object, stored
        // once as a GameObject and once as its Transform.
        interstitial.panelInterstitial = menu.exitInterstitial.transform;
        // The inner Btn makes AdImage, a button with an Image; the outer one puts an X button
        // under it, at Canvas/InterstitialAd/ExitInterstitial/AdImage/Close.
        Btn(Btn(menu.exitInterstitial, "AdImage", "").gameObject.AddComponent<Image>().gameObject, "Close", "X");

        var banner = Obj("BannerAd", canvas);
        var bannerImage = Obj("BannerImage", banner);
        bannerImage.AddComponent<Image>();
        bannerImage.AddComponent<Button>();
        bannerImage.AddComponent<BannerImage>();
        var bannerVideo = Obj("BannerVideo", banner);
        bannerVideo.AddComponent<VideoPlayer>();
        bannerVideo.AddComponent<RawImage>();
        bannerVideo.AddComponent<Button>();
        bannerVideo.AddComponent<BannerVideo>();
        banner.AddComponent<BannerAd>();

        var icon = Add<IconAdController>(canvas, "IconAd");
        icon.iconImage = Add<Image>(icon.gameObject, "Icon");

        var update = Add<UpdateController>(canvas, "UpdateController");
        update.updatePanel = Obj("UpdatePanel", update.gameObject, false);
        update.updateButton = Btn(update.updatePanel, "Update", "Update");
        update.closeButton = Btn(update.updatePanel, "Close", "Close");

        var exitPanel = Add<ExitPanel>(canvas, "ExitPanel", false);
        exitPanel.adImage = Btn(exitPanel.gameObject, "AdImage", "").gameObject.AddComponent<Image>();
        exitPanel.btnExit = Btn(exitPanel.gameObject, "Exit", "Exit");
        exitPanel.btnClose = Btn(exitPanel.gameObject, "Close", "Close");

        var messagePanel = Add<MessagePanel>(canvas, "MessagePanel", false);
        messagePanel.lblMessage = Label(messagePanel.gameObject, "Message", "");
        messagePanel.btnClose = Btn(messagePanel.gameObject, "Close", "Close");
        var loadingPanel = Add<LoadingPanel>(canvas, "LoadingPanel", false);
        loadingPanel.lblLoading = Label(loadingPanel.gameObject, "Text", "");
        Loading(canvas);
    }

    static void Garage()
    {
        Add<Camera>(null, "Main Camera");
        Add<SoundEffects>(null, "SoundEffects").cashIn = new AudioClip { name = "cash" };
        var rotator = Add<UnlockableItemsRotator>(null, "Vehicles");
        // Array order is the rotator's index: moto1 costs 0, so UnlockableItem counts it unlocked
        // with no saved flag, while moto2 needs 5000 and an 'unlocked_moto2' pref.
        rotator.items = new[] { Vehicle(rotator, "moto1", 0), Vehicle(rotator, "moto2", 5000) };
        Add<VehicleSelection>(null, "VehicleSelection");

        var canvas = Canvas();
        var game = Obj("game", canvas);
        var menu = game.AddComponent<VehicleSelectMenu>();
        var purchaser = game.AddComponent<Purchaser>();
        var upgrades = game.AddComponent<UpgradesController>();
        menu.rotator = upgrades.rotator = rotator;

        // Both arrows wrap: with two items, previous from index 0 gives (0 + 2 - 1) % 2 = 1, and
        // next from 1 gives 0.
        Btn(canvas, "PreviousVehicle", "<", rotator.ShowPreviousItem);
        Btn(canvas, "NextVehicle", ">", rotator.ShowNextItem);
        menu.panelCost = Obj("Cost", canvas);
        menu.lblCost = Label(menu.panelCost, "Value", "");
        menu.btnBuy = Btn(canvas, "Buy", "Buy", menu.OnPurchaseClicked).gameObject;
        menu.btnNext = Btn(canvas, "Next", "Race", menu.OnNextClicked).gameObject;
        Btn(canvas, "Back", "Back", menu.OnPreviousClicked);
        Btn(canvas, "MoreGames", "More games", menu.OnMoreGamesClicked);
        menu.lblMoney = Label(canvas, "Money", "");

        upgrades.upgradePanel = Obj("Upgrades", canvas);
        // One UpgradeItem per enum value, named after the value's text, so each sits directly
        // under Canvas/Upgrades.
        foreach (UpgradeItem.Upgrade type in Enum.GetValues(typeof(UpgradeItem.Upgrade)))
        {
            var item = Add<UpgradeItem>(upgrades.upgradePanel, type.ToString());
            item.type = type;
            Label(Add<Scrollbar>(item.gameObject, "Level").gameObject, "Name", "");
            Btn(item.gameObject, "Upgrade", "");
        }

        // The returned panel is dropped, since nothing in the garage keeps it apart from the
        // purchaser.
        Shop(canvas, purchaser);
        Loading(canvas);
    }

    /// <summary>
    /// The race has only its input controls, one per UIInputControl.Type value, each named after
    /// its value.
    /// </summary>
    static void Race()
    {
        var canvas = Canvas();
        foreach (UIInputControl.Type type in Enum.GetValues(typeof(UIInputControl.Type)))
            Add<UIInputControl>(canvas, type.ToString()).type = type;
    }

    static UnlockableItem Vehicle(UnlockableItemsRotator rotator, string id, int cost)
    {
        // Each vehicle is a child of the rotator named by its id, the same id that forms its
        // unlock key.
        var vehicle = Add<UnlockableItem>(rotator.gameObject, id);
        vehicle.id = id;
        vehicle.cost = cost;
        return vehicle;
    }

    static GameObject Shop(GameObject canvas, Purchaser purchaser)
    {
        purchaser.btnIAP = Btn(canvas, "IAP", "Shop").gameObject;
        purchaser.ShopPanel = Obj("Shop", canvas, false);
        var dialog = Obj("Dialog", purchaser.ShopPanel);
        // Several objects are named Close, so hosts reach each by its full path; a bare name finds
        // the first active match in creation order.
        Btn(dialog, "Close", "Close");
        var items = Obj("Items", dialog);
        Btn(items, "Restore", "Restore");
        var status = Label(dialog, "Status", "");
        Obj("OK", status.gameObject);
        Obj("NOK", status.gameObject);

        var coins = Add<ShopItemCoins>(items, "Coins");
        coins.productId = "coins_10000";
        coins.description = "10000 coins";
        coins.coins = 10000;
        var noAds = Add<ShopItemAds>(items, "NoAds");
        noAds.productId = "no_ads";
        noAds.description = "No ads";
        noAds.productType = ProductType.NonConsumable;
        Obj("Done", noAds.gameObject);
        // The order is coins, then no ads; the loop below gives each item an empty Cost and
        // Description label.
        purchaser.shopItems = new ShopItem[] { coins, noAds };
        foreach (var item in purchaser.shopItems)
        {
            Label(item.gameObject, "Cost", "");
            Label(item.gameObject, "Description", "");
        }
        return purchaser.ShopPanel;
    }

    static void Loading(GameObject canvas)
    {
        var loading = Add<UILoading>(canvas, "UILoading");
        loading.loadingGameObject = Obj("Loading", loading.gameObject, false);
        Label(loading.loadingGameObject, "Text", "");
        // The toast starts inactive; UIMessage.Show still finds it because it searches inactive
        // objects too.
        var toast = Add<UIMessageController>(canvas, "Message", false);
        toast.text = Label(toast.gameObject, "Text", "");
    }
}
