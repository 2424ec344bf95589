/*
 * Fetches the app's remote configuration and publishes it: a persistent singleton requests the
 * configuration endpoint with the app identifier and version, overwrites a default
 * WebConfiguration with the JSON reply, and copies its values into public fields. It then raises
 * onUpdateAvailable when the server version is newer and starts coroutines that fetch the banner
 * and interstitial files into a local folder, reusing copies younger than CACHE_TIME_DAYS and
 * raising onBannerAdLoaded or onInterstitialAdLoaded when a file is ready. Listeners read paths
 * and store URLs from Instance; the paths stay null until their file is ready.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

namespace WebConfigurator
{
    public class WebConfigurator : MonoBehaviour
    {
        public delegate void OnUpdateAvailable();
        public delegate void OnBannerAdLoaded();
        public delegate void OnInterstitialAdLoaded();

        public static readonly bool DEBUG = false;

        /// <summary>
        /// The single live instance; DontDestroyOnLoad in Awake keeps it across scene loads.
        /// </summary>
        public static WebConfigurator Instance;

        public const string WEB_CONFIGURATION_URL = "http://config-server.example/apps/webconfigurator/android/api_v3.php";
        public const string APP_STORE_BASE_URL = "https://play.google.com/store/apps/details?id=";

        private const string IXMELIX_ADS_BASE_URL = "http://config-server.example/apps/webconfigurator/ads_480x320/";

        public static event OnUpdateAvailable onUpdateAvailable;
        public static event OnBannerAdLoaded onBannerAdLoaded;
        public static event OnInterstitialAdLoaded onInterstitialAdLoaded;

        /// <summary>
        /// Cached ad files older than this many days are deleted and fetched again, for example a
        /// file last written 6 days ago.
        /// </summary>
        public const int CACHE_TIME_DAYS = 5;

        public int menuBreak;
        public int gameEnterBreak;
        public int gameBreak;
        public int gameExitBreak;
        public int menuExitBreak;

        /// <summary>
        /// Filled after the configuration loads; the image paths stay null until the file is saved
        /// or found in the cache, and are set back to null on failure.
        /// </summary>
        public string BannerStoreUrl;
        public string BannerImagePath;

        public string InterstitialStoreUrl;
        public string InterstitialImagePath;

        public string MoreGamesStoreUrl;

        public string VideoUrl;

        /// <summary>
        /// Local folder for ad files; both the download target and the containment check build on
        /// it.
        /// </summary>
        public static string DownloadedAdsBasePath()
        {
            return Application.persistentDataPath + "/ixmelix/";
        }

        private WebConfiguration _configuration;

        /// <summary>
        /// _isLoading blocks a second concurrent request; _isLoaded stays false after a failed
        /// request so a later Reload retries.
        /// </summary>
        private bool _isLoaded = false;
        private bool _isLoading = false;

        private void Awake()
        {
            // A later copy asks the surviving instance to retry a load that has not succeeded yet
            // and then destroys itself, leaving the first instance in place.
            if (Instance != null && Instance != this)
            {
                if (!Instance._isLoaded)
                { 
                    Instance.Reload();
                }

                Destroy(this.gameObject);
                return;
            }
            else
            {
                Instance = this;
            }

            DontDestroyOnLoad(this.gameObject);
        }

        public void Reload()
        {
            Log("reloading...");
            // Start is a coroutine guarded by the loading flags, so a reload during a running
            // request or after success returns at once.
            StartCoroutine(Start());
        }

        IEnumerator Start()
        {
            if (_isLoaded || _isLoading)
            {
                yield break;
            }

            _isLoading = true;

            Log("starting WebConfigurator with package " + GameSettings.identifier);

            _configuration = WebConfiguration.Create();

            // Example: identifier com.example.game and version 7 append ?app=com.example.game&v=7
            // to the endpoint.
            string apiUrl = new StringBuilder(WEB_CONFIGURATION_URL)
                .Append("?app=")
                .Append(GameSettings.identifier)
                .Append("&v=")
                .Append(GameSettings.version)
                .ToString();

            Log("calling API: " + apiUrl);

            WWW www = new WWW(apiUrl);

            yield return www;

            // Cleared in both outcomes; on error _isLoaded remains false, which lets Reload try
            // again.
            _isLoading = false;

            if (www.error == null)
            {
                // ProcessJson must run first because the loaded handler reads _configuration.
                ProcessJson(www.text);
                OnWebconfigurationLoaded();
            }
            else
            {
                Debug.LogError("WWW error: " + www.error);
                OnWebconfigurationError();
            }
        }

        private void ProcessJson(string json)
        {
            Log("processing json -->" + json);

            // Overwrites only the fields present in the JSON; the others keep the defaults from
            // WebConfiguration.Create.
            JsonUtility.FromJsonOverwrite(json, _configuration);
            _isLoaded = true;
        }

        private void OnWebconfigurationLoaded()
        {
            Log("web configuration loaded");

            menuBreak = _configuration.menuBreak;
            gameEnterBreak = _configuration.gameEnterBreak;
            gameBreak = _configuration.gameBreak;
            gameExitBreak = _configuration.gameExitBreak;
            menuExitBreak = _configuration.menuExitBreak;


            Log("comparing game version. my="+GameSettings.version+", current="+_configuration.currentVersion);

            // Example: server version 5 with app version 4 fires onUpdateAvailable; equal versions
            // fire nothing.
            if (_configuration.currentVersion > GameSettings.version)
            {
                Log("update available. firing event");

                if (onUpdateAvailable != null)
                {
                    onUpdateAvailable();
                }
            }

            //banner

            Log("banner----------------------");

            // Both the file name and the store ID are needed; if either is missing the banner is
            // skipped.
            if (_configuration.bannerAd!=null && _configuration.bannerAdStoreId!=null)
            {
                BannerStoreUrl = APP_STORE_BASE_URL + _configuration.bannerAdStoreId;

                Log("banner found: " + BannerStoreUrl);
                // Banner and interstitial downloads run as separate coroutines and may finish in
                // either order.
                StartCoroutine(DownloadBanner());
            }

            //interstitial

            Log("interstitial----------------------");

            if (_configuration.interstitialAd != null && _configuration.interstitialAdStoreId != null)
            {
                InterstitialStoreUrl = APP_STORE_BASE_URL + _configuration.interstitialAdStoreId;

                Log("interstitial found: " + InterstitialStoreUrl);
                StartCoroutine(DownloadInterstitial());
            }

            //more games

            if (_configuration.moreGamesStoreId != null)
            {
                MoreGamesStoreUrl = APP_STORE_BASE_URL + _configuration.moreGamesStoreId;
                Log("moreGames: " + MoreGamesStoreUrl);
            }

            //video

            if (_configuration.videoUrl != null)
            {
                VideoUrl = _configuration.videoUrl;
                Log("video: " + VideoUrl);
            }
        }

        IEnumerator DownloadBanner()
        {
            // The server-supplied file name is appended both to the download base and to the local
            // folder.
            string adUrl = IXMELIX_ADS_BASE_URL + _configuration.bannerAd;
            string adPath = DownloadedAdsBasePath() + _configuration.bannerAd;

            // Names that resolve outside the ads folder are refused before any file access.
            if (!IsInsideAdsFolder(adPath))
            {
                Debug.LogError("banner not loaded: invalid file name " + _configuration.bannerAd);
                this.BannerImagePath = null;
                yield break;
            }

            Log("checking if a banner already exists");
            // A fresh cached copy is used directly and the event fires without a network request.
            if (IsFileCached(_configuration.bannerAd))
            {
                Log("banner exists. no need to download. "+adPath);

                BannerImagePath = adPath;

                if (BannerImagePath != null)
                {
                    if (onBannerAdLoaded != null)
                    {
                        onBannerAdLoaded();
                    }
                }

                yield break;
            }

            Log("loading banner from: " + adUrl);

            WWW www = new WWW(adUrl);

            yield return www;

            if (www.error == null)
            {
                // The path is published only after the bytes are written, so a failed save leaves
                // listeners with a null path.
                if (SaveTextureToFile(www.bytes, adPath))
                {
                    BannerImagePath = adPath;
                }
                else
                {
                    BannerImagePath = null;
                }

                Log("banner downloaded to: " + BannerImagePath);

                if (BannerImagePath != null)
                {
                    if (onBannerAdLoaded != null)
                    {
                        onBannerAdLoaded();
                    }
                }

            }
            else
            {
                Debug.LogError("banner not loaded: " + www.error);
                this.BannerImagePath = null;
            }
        }

        IEnumerator DownloadInterstitial()
        {
            // Follows the same validate, cache, download and save steps as DownloadBanner, for the
            // interstitial file.
            string adUrl = IXMELIX_ADS_BASE_URL + _configuration.interstitialAd;
            string adPath = DownloadedAdsBasePath() + _configuration.interstitialAd;

            if (!IsInsideAdsFolder(adPath))
            {
                Debug.LogError("interstitial not loaded: invalid file name " + _configuration.interstitialAd);
                this.InterstitialImagePath = null;
                yield break;
            }

            Log("checking if an interstitial already exists");

            if (IsFileCached(_configuration.interstitialAd))
            {
                Log("interstitial exists. no need to download. " + adPath);
                InterstitialImagePath = adPath;

                if (onInterstitialAdLoaded != null)
                {
                    onInterstitialAdLoaded();
                }

                yield break;
            }

            Log("loading interstitial from: " + adUrl);

            WWW www = new WWW(adUrl);

            yield return www;

            if (www.error == null)
            {
                if (SaveTextureToFile(www.bytes, adPath))
                {
                    InterstitialImagePath = adPath;
                }else
                {
                    InterstitialImagePath = null;
                }

                Log("interstitial downloaded to: " + InterstitialImagePath);

                if (InterstitialImagePath != null)
                {
                    if (onInterstitialAdLoaded != null)
                    {
                        onInterstitialAdLoaded();
                    }
                }
            }
            else
            {
                Debug.LogError("interstitial not loaded: " + www.error);
                this.InterstitialImagePath = null;
            }
        }

        private bool SaveTextureToFile(byte[] wwwBytes, string filename)
        {
            try
            {
                Log("saving file: " + filename);

                // Creates the ads folder on first use; the filename passed in is already a full
                // path inside it.
                string path = Application.persistentDataPath + "/ixmelix";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                File.WriteAllBytes(filename, wwwBytes);

                return true;
            }
            catch(Exception e)
            {
                // Any write failure is logged and reported as false, which makes the caller clear
                // the image path.
                Debug.LogError("error while saving file: " + e.Message);
                return false;
            }
        }

        private static bool IsInsideAdsFolder(string path)
        {
            try
            {
                string basePath = Path.GetFullPath(DownloadedAdsBasePath());
                string fullPath = Path.GetFullPath(path);
                // Full paths are compared ordinally: a name like ../x.jpg resolves above the
                // folder and fails the prefix test, and an empty name resolves to the folder
                // itself and fails the length test.
                return fullPath.Length > basePath.Length && fullPath.StartsWith(basePath, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                // Paths that GetFullPath cannot parse count as outside the folder.
                return false;
            }
        }

        private bool IsFileCached(string filename)
        {
            string adPath = DownloadedAdsBasePath() + filename;

            if (File.Exists(adPath))
            {
                FileInfo fi = new FileInfo(adPath);

                // Compared in local time; an expired file is deleted so the caller downloads a new
                // copy.
                if (fi.LastWriteTime < DateTime.Now.AddDays(-CACHE_TIME_DAYS))
                {
                    Log("cache expired: last modified: "+fi.LastWriteTime+", now:"+DateTime.Now);
                    fi.Delete();
                    return false;
                }

                return true;
            }

            return false;
        }

        void OnWebconfigurationError()
        {
            Log("OnWebconfigurationError");
        }

        private void Log(string message)
        {
            // Messages are printed only when DEBUG is true.
            if (DEBUG)
            { 
                Debug.Log("WC: " + message);
            }
        }
    }
}
