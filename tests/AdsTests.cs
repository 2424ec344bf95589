/*
 * These tests launch the game against the local config server and check how its configuration
 * drives the ads: the cached image and video files, the banner, icon, interstitial and exit
 * panels, the store links they open with their referrers, the update offer, and how long cached
 * ads are kept. Some tests rewrite or delete ServedConfig before Launch. GameTest's constructor
 * copies the original back before the next test, so no edit carries over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using Xunit;
using Config = WebConfigurator.WebConfigurator;

public class AdsTests : GameTest
{
    /// <summary>
    /// Medium is the percent-encoded end of the referrer parameter. For example,
    /// "&amp;referrer=utm_source%3DiconAd" + Medium decodes to
    /// utm_source=iconAd&amp;utm_medium=com.ixmelix.racer.moto3d.
    /// </summary>
    const string Store = "https://play.google.com/store/apps/details?id=";
    const string Medium = "%26utm_medium%3Dcom.ixmelix.racer.moto3d";
    /// <summary>
    /// Reading ServedFolder here runs GameTest's static setup first, so the served banner already
    /// exists in the temporary folder. It is read once and used as the expected bytes for every
    /// cached or displayed image.
    /// </summary>
    static readonly byte[] servedJpg = File.ReadAllBytes(Path.Combine(ServedFolder, "apps/webconfigurator/ads_480x320/banner.jpg"));

    [Fact]
    public void ConfigurationIsAppliedAndAnUpdateOffered()
    {
        int interstitialsLoaded = 0;
        // The handler must be attached before Launch to count the load that happens during launch.
        // GameTest restores the static fields before each test, which drops this handler again.
        Config.onInterstitialAdLoaded += () => interstitialsLoaded++;
        Launch();
        Assert.Equal(1, interstitialsLoaded);
        var config = Config.Instance;
        // The trailing space requires the logged request URL to end right after v=37, so no
        // further query parameters are allowed.
        Assert.Contains(ServerLog, line => line.Contains("GET http://config-server.example/apps/webconfigurator/android/api_v3.php?app=com.ixmelix.racer.moto3d&v=37 "));
        Assert.Equal(new[] { 1, 3, 1, 2, 3 }, new[] { config.menuBreak, config.gameEnterBreak, config.gameBreak, config.gameExitBreak, config.menuExitBreak });
        Assert.Equal(Store + "com.ixmelix.racer.motofighter3d", config.MoreGamesStoreUrl);
        Assert.Equal("https://www.youtube.com/watch?v=VIDEO_ID", config.VideoUrl);
        // Both cached files must equal the served banner byte for byte, and they are saved under
        // AdsFolder.
        Assert.Equal(servedJpg, File.ReadAllBytes(AdsFolder + "banner.jpg"));
        Assert.Equal(servedJpg, File.ReadAllBytes(AdsFolder + "interstitial.jpg"));

        // The update button opens the store page for this game's own id.
        Run("tap Canvas/UpdateController/UpdatePanel/Update");
        Assert.Equal(Store + "com.ixmelix.racer.moto3d", LastUrl);
        Run("tap Canvas/UpdateController/UpdatePanel/Close");
        Assert.False(Shown("Canvas/UpdateController/UpdatePanel"));
    }

    [Theory]
    [InlineData("banner.jpg", "BannerImage", "BannerVideo")]
    [InlineData("banner.mp4", "BannerVideo", "BannerImage")]
    public void BannerShowsAsImageOrVideoAndOpensItsStorePage(string file, string shown, string hidden)
    {
        // Every occurrence of banner.jpg in the served configuration is replaced, so the game
        // fetches the .jpg or the .mp4 file and chooses the image or the video widget from the
        // file type.
        File.WriteAllText(ServedConfig, File.ReadAllText(ServedConfig).Replace("banner.jpg", file));
        Launch();
        Assert.False(Shown("Canvas/BannerAd/" + hidden));
        // An image is checked by its sprite's texture bytes. A video is checked by the player's
        // url, which must point at the downloaded copy in AdsFolder.
        if (file.EndsWith(".jpg")) Assert.Equal(servedJpg, GameObject.Find("Canvas/BannerAd/BannerImage").GetComponent<Image>().sprite.texture.data);
        else Assert.Equal(AdsFolder + file, GameObject.Find("Canvas/BannerAd/BannerVideo").GetComponent<VideoPlayer>().url);
        Run("tap Canvas/BannerAd/" + shown);
        // Either banner widget opens the same plain store link, with no referrer.
        Assert.Equal(Store + "com.example.bannergame", LastUrl);
    }

    [Fact]
    public void IconAdIsTheBannerAndOpensTheStoreWithItsSource()
    {
        Launch();
        Assert.Equal(servedJpg, GameObject.Find("Canvas/IconAd/Icon").GetComponent<Image>().sprite.texture.data);
        Run("tap Canvas/IconAd/Icon");
        // The icon shows the same bytes as the banner. Unlike the banner, its link carries a
        // referrer with utm_source=iconAd.
        Assert.Equal(Store + "com.example.bannergame&referrer=utm_source%3DiconAd" + Medium, LastUrl);
    }

    [Fact]
    public void MenuExitShowsTheInterstitialAndQuitsWhenItCloses()
    {
        Launch();
        // Tapping the exit interstitial's image opens its store page without quitting. Only its
        // Close button requests the quit.
        Run("tap Canvas/Exit", "tap Canvas/InterstitialAd/ExitInterstitial/AdImage");
        Assert.Equal(Store + "com.example.interstitialgame", LastUrl);
        Assert.False(Engine.QuitRequested);
        Run("tap Canvas/InterstitialAd/ExitInterstitial/AdImage/Close");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void InterstitialAskedByTheAndroidSideAnswersItWhenClosed()
    {
        Launch();
        Run("android InterstitialAdController Show", "tap Canvas/InterstitialPanel(Clone)/Image");
        // After an image tap, the cloned panel is gone as well as the store page being opened.
        Assert.Equal(Store + "com.example.interstitialgame&referrer=utm_source%3DinterstitialAd" + Medium, LastUrl);
        Assert.False(Shown("Canvas/InterstitialPanel(Clone)"));
        Run("android InterstitialAdController Show", "tap Canvas/InterstitialPanel(Clone)/Image/Close");
        Assert.False(Shown("Canvas/InterstitialPanel(Clone)"));
        // Each of the two ways of closing (the image tap and Close) sends one callback to the
        // Android side, giving two sendCallback lines.
        Assert.Equal(2, Engine.Lines.Count(line => line == "android: com.ixmelix.racer.moto3d.NativeHandler.sendCallback()"));
    }

    [Fact]
    public void ExitPanelOpensTheStoreOncePerTapClosesAndExits()
    {
        Launch();
        // Passing true finds the panel while it is still inactive.
        var panel = UnityEngine.Object.FindObjectOfType<ExitPanel>(true);
        panel.Show();
        Run("tap Canvas/ExitPanel/Close");
        panel.Show();
        Run("tap Canvas/ExitPanel/AdImage");
        // The first showing was closed without a tap, and the second got one tap. Assert.Single
        // therefore demands exactly one url line, with the exitPanel referrer.
        Assert.Single(Engine.Lines, "url: " + Store + "com.example.interstitialgame&referrer=utm_source%3DexitPanel" + Medium);
        Run("tap Canvas/ExitPanel/Exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void CachedAdsAreKeptFiveDays()
    {
        // The files are seeded before Launch. The 4-day-old banner keeps its "young" text and is
        // not refetched. The 6-day-old interstitial is replaced by the served bytes, so the cutoff
        // lies between four and six days.
        Directory.CreateDirectory(AdsFolder);
        File.WriteAllText(AdsFolder + "banner.jpg", "young");
        File.WriteAllText(AdsFolder + "interstitial.jpg", "old");
        File.SetLastWriteTime(AdsFolder + "banner.jpg", DateTime.Now.AddDays(-4));
        File.SetLastWriteTime(AdsFolder + "interstitial.jpg", DateTime.Now.AddDays(-6));
        Launch();
        Assert.Equal("young", File.ReadAllText(AdsFolder + "banner.jpg"));
        Assert.Equal(servedJpg, File.ReadAllBytes(AdsFolder + "interstitial.jpg"));
    }

    [Fact]
    public void AdNameOutsideTheAdsFolderIsRefused()
    {
        // Only the quoted name is replaced, so the banner entry alone becomes a path leading one
        // folder above AdsFolder.
        File.WriteAllText(ServedConfig, File.ReadAllText(ServedConfig).Replace("\"banner.jpg\"", "\"../banner.jpg\""));
        Launch();
        Assert.Contains("error: banner not loaded: invalid file name ../banner.jpg", Engine.Lines);
        // The refused name writes nothing to persistentDataPath, and both the banner and the icon
        // built from it stay hidden.
        Assert.False(File.Exists(Application.persistentDataPath + "/banner.jpg"));
        Assert.False(Shown("Canvas/BannerAd/BannerImage"));
        Assert.False(Shown("Canvas/IconAd/Icon"));
    }

    [Fact]
    public void FailedFetchLeavesEveryAdOff()
    {
        // With no configuration served, the fetch fails with 404. No ad and no update offer
        // appear, and Exit quits at once without an interstitial.
        File.Delete(ServedConfig);
        Launch();
        Assert.Contains(Engine.Lines, line => line.StartsWith("error: WWW error: 404"));
        Assert.False(Shown("Canvas/BannerAd/BannerImage") || Shown("Canvas/BannerAd/BannerVideo") || Shown("Canvas/IconAd/Icon"));
        Assert.False(Shown("Canvas/UpdateController/UpdatePanel"));
        Run("tap Canvas/Exit");
        Assert.True(Engine.QuitRequested);
    }
}
