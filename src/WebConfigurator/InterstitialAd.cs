/*
 * Shows a full-panel interstitial from the image WebConfigurator downloaded, opens its store URL
 * when the image is clicked, and calls onInterstitialClosed when it closes. Awake publishes the
 * component as Instance and OnDestroy clears it, so callers reach the current scene's interstitial
 * and see null once it is gone.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace WebConfigurator
{
    public class InterstitialAd : MonoBehaviour
    {
        public delegate void OnInterstitialClosed();

        public static InterstitialAd Instance;

        private const int WIDTH = 480;
        private const int HEIGHT = 320;

        /// <summary>
        /// When true, clicking the ad both opens the store URL and closes the panel.
        /// </summary>
        public bool CloseOnClick = false;

        public OnInterstitialClosed onInterstitialClosed;


        private Image _adImage;
        private Button _adButton;
        private Button _closebutton;

        public Transform panelInterstitial;

        private void Awake()
        {
            _adImage = panelInterstitial.Find("AdImage").GetComponent<Image>();
            _adButton = panelInterstitial.Find("AdImage").GetComponent<Button>();

            // The close button is a child of the ad image, so Find runs on the image's transform.
            _closebutton = _adButton.transform.Find("Close").GetComponent<Button>();

            _adButton.onClick.AddListener(() => OnClick());
            _closebutton.onClick.AddListener(() => Close());

            Instance = this;
        }

        public bool IsReady()
        {
            if (WebConfigurator.Instance == null)
            {
                return false;
            }

            return !string.IsNullOrEmpty(WebConfigurator.Instance.InterstitialImagePath) && !string.IsNullOrEmpty(WebConfigurator.Instance.InterstitialStoreUrl);
        }

        public void ShowAd()
        {
            if (_adImage.sprite != null)
            {
                // Destroys the previous showing's texture so repeated ads do not keep old textures
                // in memory.
                Destroy(_adImage.sprite.texture);
            }

            _adImage.sprite = CreateSprite();
            panelInterstitial.gameObject.SetActive(true);
        }

        void OnClick()
        {
            NativeHandler.ToURL(WebConfigurator.Instance.InterstitialStoreUrl);

            if (CloseOnClick)
            { 
                Close();
            }
        }

        void Close()
        {
            if (onInterstitialClosed != null)
            {
                // The callback runs while the panel is still active; hiding follows.
                onInterstitialClosed();
            }

            panelInterstitial.gameObject.SetActive(false);
        }

        public static Sprite CreateSprite()
        {
            if (File.Exists(WebConfigurator.Instance.InterstitialImagePath))
            {
                byte[] bytes = File.ReadAllBytes(WebConfigurator.Instance.InterstitialImagePath);
                // LoadImage resizes the texture to the file's dimensions; a missing file returns
                // null and the ad shows without a sprite.
                Texture2D tex = new Texture2D(WIDTH, HEIGHT);
                tex.LoadImage(bytes);

                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2());
            }

            return null;
        }

        private void OnDestroy()
        {
            Instance = null;
        }
    }
}
