/*
 * Holds the remote ad configuration that JsonUtility overwrites from the server reply; Create
 * supplies defaults, and any field absent from the JSON keeps them.
 */
namespace WebConfigurator
{
    [System.Serializable]
    public class WebConfiguration
    {
        public static bool IS_LOADED = false;
        public static int AD_DISABLED = 0;
        public static int AD_ADMOB = 1;
        public static int AD_FACEBOOK = 2;
        public static int AD_IXMELIX = 3;
        public static int AD_UNITY = 4;

        public int menuBreak;
        public int gameEnterBreak;
        public int gameBreak;
        public int gameExitBreak;
        public int menuExitBreak;

        public string bannerAd;
        public string bannerAdStoreId;

        public string interstitialAd;
        public string interstitialAdStoreId;

        public string moreGamesStoreId;

        public int currentVersion;

        public string videoUrl;

        public static WebConfiguration Create()
        {
            WebConfiguration obj = new WebConfiguration();

            // Resets the static IS_LOADED flag each time a configuration is created.
            IS_LOADED = false;

            // Example: with JSON {"gameBreak":0}, gameBreak becomes 0 while gameEnterBreak keeps
            // AD_ADMOB (1) and menuBreak keeps AD_DISABLED (0).
            obj.menuBreak = AD_DISABLED;
            obj.gameEnterBreak = AD_ADMOB;
            obj.gameBreak = AD_ADMOB;
            obj.gameExitBreak = AD_ADMOB;
            obj.menuExitBreak = AD_DISABLED;

            obj.currentVersion = 0;

            return obj;
        }
    }
}
