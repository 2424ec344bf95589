/*
 * Shows the banner file that WebConfigurator has downloaded: once both the banner path and store
 * URL are set, the path's extension picks the image or video child, which loads and displays it.
 * Start handles a banner that was already loaded, and the onBannerAdLoaded subscription handles
 * one that arrives later.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

namespace WebConfigurator
{
    public class BannerAd : MonoBehaviour
    {
        public enum Type { DISABLED, IMAGE, VIDEO };

        /// <summary>
        /// Initial texture size used by BannerImage; loading the image replaces it with the file's
        /// own size.
        /// </summary>
        public const int WIDTH = 480;
        public const int HEIGHT = 320;

        private BannerImage _bannerImage;
        private BannerVideo _bannerVideo;

        private Type _type;

        private void OnEnable()
        {
            WebConfigurator.onBannerAdLoaded += OnBannerLoaded;
        }

        private void OnDisable()
        {
            WebConfigurator.onBannerAdLoaded -= OnBannerLoaded;
        }

        private void Awake()
        {
            _bannerImage = transform.Find("BannerImage").GetComponent<BannerImage>();
            _bannerVideo = transform.Find("BannerVideo").GetComponent<BannerVideo>();
        }

        void Start()
        {
            _bannerImage.gameObject.SetActive(false);
            _bannerVideo.gameObject.SetActive(false);

            // Covers a banner that finished downloading before this component subscribed to the
            // event.
            OnBannerLoaded();
        }

        private void OnBannerLoaded()
        {
            if (IsReady())
            {
                _type = AdType();

                switch (_type)
                {
                    case Type.DISABLED:
                        break;
                    case Type.IMAGE:
                        _bannerImage.ShowAd();
                        break;
                    case Type.VIDEO:
                        _bannerVideo.ShowAd();
                        break;
                }
            }
        }

        public bool IsReady()
        {
            if (string.IsNullOrEmpty(WebConfigurator.Instance.BannerImagePath))
            {
                return false;
            }

            if (string.IsNullOrEmpty(WebConfigurator.Instance.BannerStoreUrl))
            {
                return false;
            }

            return true;
        }

        public Type AdType()
        {
            // The check is case-sensitive: banner.jpg gives IMAGE, banner.mp4 gives VIDEO, and
            // banner.JPG or banner.png give DISABLED.
            if (WebConfigurator.Instance.BannerImagePath.EndsWith(".jpg"))
            {
                return Type.IMAGE;
            }
            else if (WebConfigurator.Instance.BannerImagePath.EndsWith(".mp4"))
            {
                return Type.VIDEO;
            }

            return Type.DISABLED;
        }
    }
}
