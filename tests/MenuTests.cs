/*
 * These tests cover the main menu (scene 0): loading the garage, music by saved setting, the
 * randomly shown more-games bubble, the settings toggles and their persistence, the order in which
 * Escape closes panels, link buttons, rewards paid when the app regains focus or the Android side
 * reports a finished ad, the menu-break callback, and the message and loading panels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Music is judged by the AudioSource on the scene's MusicController.
    /// </summary>
    static bool MusicPlaying => Object.FindObjectOfType<MusicController>().GetComponent<AudioSource>().isPlaying;
    static bool IsOn(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Toggle>().isOn;

    /// <summary>
    /// This helper reloads the menu until the bubble appears. It has no limit on attempts and
    /// relies on the bubble showing on some loads.
    /// </summary>
    static void LoadUntilTheBubbleShows()
    {
        while (!Shown("Canvas/MoreGamesBubble")) LoadScene(0);
    }

    [Fact]
    public void PlayShowsLoadingThenTheGarage()
    {
        Host.Start();
        Run("tap Canvas/Play");
        Assert.Equal("loading...", TextOf("Canvas/UILoading/Loading/Text"));
        Run("wait 0.5");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Object.FindObjectOfType<VehicleSelectMenu>());
    }

    [Fact]
    public void StartPlaysMusicBySettingAndShowsTheBubbleOnSomeLoads()
    {
        Launch();
        Assert.False(MusicPlaying);
        PrefsHelper.SetBool("player_music", true);
        // The setting is saved before the reloads, so the first reload already starts the music.
        // Over 30 loads, the bubble must appear at least once and be missing at least once.
        var bubbleShown = Enumerable.Range(0, 30).Select(i => { LoadScene(0); return Shown("Canvas/MoreGamesBubble"); }).ToList();
        Assert.True(MusicPlaying);
        Assert.Contains(true, bubbleShown);
        Assert.Contains(false, bubbleShown);
    }

    [Fact]
    public void SettingsShowAndSaveSteeringAndMusic()
    {
        Launch();
        Run("tap Canvas/Settings");
        Assert.True(IsOn("Canvas/SettingsPanel/Steering/Buttons"));
        Assert.False(IsOn("Canvas/SettingsPanel/Steering/Tilt") || IsOn("Canvas/SettingsPanel/Music"));
        // Each tap flips its toggle: Buttons turns off, and Tilt and Music turn on. Turning Music
        // on starts playback at once.
        Run("tap Canvas/SettingsPanel/Steering/Buttons", "tap Canvas/SettingsPanel/Steering/Tilt", "tap Canvas/SettingsPanel/Music");
        Assert.True(MusicPlaying);
        Run("tap Canvas/SettingsPanel/Close");
        Assert.False(Shown("Canvas/SettingsPanel"));
        // After a reload, the saved choices are still set and the music plays.
        LoadScene(0);
        Assert.True(MusicPlaying);
        Run("tap Canvas/Settings");
        Assert.True(IsOn("Canvas/SettingsPanel/Steering/Tilt") && IsOn("Canvas/SettingsPanel/Music"));
        Assert.False(IsOn("Canvas/SettingsPanel/Steering/Buttons"));
        Run("tap Canvas/SettingsPanel/Music");
        // The default of true means a false result proves that false was saved.
        Assert.False(MusicPlaying || PrefsHelper.GetBool("player_music", true));
    }

    [Fact]
    public void EscapeClosesSettingsGiftsShopAndInterstitialInOrderThenExits()
    {
        Launch();
        // The four panels are opened in this order, so each Escape closes the newest one. After
        // every press, the panels still shown must be exactly the later entries in the list.
        Run("tap Canvas/Exit", "tap Canvas/IAP", "tap Canvas/Gifts", "tap Canvas/Settings");
        string[] panels = { "Canvas/SettingsPanel", "Canvas/GiftsPanel", "Canvas/Shop", "Canvas/InterstitialAd/ExitInterstitial" };
        for (int i = 0; i < panels.Length; i++)
        {
            Run("key Escape");
            Assert.Equal(panels.Skip(i + 1), panels.Where(Shown));
        }
        // With every panel closed, a further Escape brings the exit interstitial up again.
        Run("key Escape");
        Assert.True(Shown("Canvas/InterstitialAd/ExitInterstitial"));
    }

    [Fact]
    public void WebLinkAndMoreGamesOpenTheirUrls()
    {
        Launch();
        // MoreGames is missing at launch and can be tapped after the menu reloads.
        Assert.False(Shown("Canvas/MoreGames"));
        Run("tap Canvas/Web");
        Assert.Equal("http://ixmelix.example?os=android", LastUrl);
        LoadScene(0);
        Run("tap Canvas/MoreGames");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.ixmelix.racer.motofighter3d", LastUrl);
        // Clearing the log lets LastUrl come only from the bubble tap.
        Engine.Lines.Clear();
        LoadUntilTheBubbleShows();
        Run("tap Canvas/MoreGamesBubble");
        Assert.False(Shown("Canvas/MoreGamesBubble"));
        Assert.Equal("https://play.google.com/store/apps/details?id=com.ixmelix.racer.motofighter3d", LastUrl);
    }

    [Fact]
    public void GiftsPayWhenTheAppRegainsFocus()
    {
        Launch();
        Run("tap Canvas/Gifts", "tap Canvas/GiftsPanel/Subscribe", "focus off");
        Assert.Equal("https://www.youtube.com/channel/CHANNEL_ID?sub_confirmation=1", LastUrl);
        Assert.Equal("0", TextOf("Canvas/Money"));
        // The reward is paid on regaining focus, and only once: a second "focus on" adds nothing,
        // and Subscribe becomes non-interactable.
        Run("focus on", "focus on");
        Assert.Equal("1000", TextOf("Canvas/Money"));
        Assert.False(GameObject.Find("Canvas/GiftsPanel/Subscribe").GetComponent<UnityEngine.UI.Button>().interactable);
        Run("tap Canvas/GiftsPanel/Video");
        Assert.Equal("https://www.youtube.com/watch?v=VIDEO_ID", LastUrl);
        Run("focus on");
        // The video reward adds 500 on the next focus.
        Assert.Equal("1500", TextOf("Canvas/Money"));
        LoadScene(0);
        Run("tap Canvas/Gifts", "tap Canvas/GiftsPanel/Subscribe", "focus on");
        // After the reload, Subscribe stays non-interactable, so the tap does nothing and no
        // further reward comes.
        Assert.Equal("1500", TextOf("Canvas/Money"));
    }

    [Fact]
    public void YoutubeRewardPaysOnFocusAndSaysSoASecondLater()
    {
        Launch();
        Run("tap Canvas/Youtube", "focus on");
        Assert.Equal("https://www.youtube.com/watch?v=VIDEO_ID", LastUrl);
        // The 300 reward is credited when focus returns. The message appears only after about a
        // second: it is absent at 0.9 s and present at 1.1 s.
        Assert.Equal(300, PrefsHelper.GetMoney());
        Run("wait 0.9");
        Assert.False(Shown("Canvas/Message"));
        Run("wait 0.2");
        Assert.Equal("+300 for watching!", TextOf("Canvas/Message/Text"));
    }

    [Fact]
    public void RewardedAdShowsWhenReadyAndPaysWhenCompleted()
    {
        Launch();
        Assert.False(Shown("Canvas/RewardedAd"));
        Run("android game OnRewardedAdReady");
        // The button appears only once the Android side reports a ready ad.
        Assert.Equal("+$100", TextOf("Canvas/RewardedAd"));
        Run("tap Canvas/RewardedAd");
        Assert.False(Shown("Canvas/RewardedAd"));
        Assert.Contains("android: com.ixmelix.racer.moto3d.NativeHandler.showRewardedAd()", Engine.Lines);
        // The 100 reward is paid when the Android side reports the ad completed, not when the
        // button is tapped.
        Run("android game OnRewardedAdCompleted");
        Assert.Equal("100", TextOf("Canvas/Money"));
    }

    [Fact]
    public void MenuBreakReachesTheRegisteredCallback()
    {
        Launch();
        // At launch the game registers its break listener with the Android side. The callback
        // added here then runs once per MenuBreak message.
        Assert.Contains("android: com.ixmelix.racer.moto3d.NativeHandler.setMenuBreakListener(NativeHandler, MenuBreak)", Engine.Lines);
        int breaks = 0;
        NativeHandler.OnMenuBreak(() => breaks++);
        Run("android NativeHandler MenuBreak");
        Assert.Equal(1, breaks);
    }

    [Fact]
    public void MessageAndLoadingPanelsShowAndCloseAndAnimationsHide()
    {
        Launch();
        // Passing true reaches panels that are inactive until shown.
        Object.FindObjectOfType<MessagePanel>(true).ShowMessage("Saved!");
        Assert.Equal("Saved!", TextOf("Canvas/MessagePanel/Message"));
        Run("tap Canvas/MessagePanel/Close");
        Assert.False(Shown("Canvas/MessagePanel"));
        var loading = Object.FindObjectOfType<LoadingPanel>(true);
        loading.Show("Wait");
        Assert.Equal("Wait", TextOf("Canvas/LoadingPanel/Text"));
        loading.Close();
        Assert.False(Shown("Canvas/LoadingPanel"));
        LoadUntilTheBubbleShows();
        // The message is sent straight to the bubble's object and hides it.
        GameObject.Find("Canvas/MoreGamesBubble").SendMessage("DisableMe");
        Assert.False(Shown("Canvas/MoreGamesBubble"));
    }
}
