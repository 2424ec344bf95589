/*
 * Displays a downloaded banner image as a clickable sprite that opens the banner's store URL
 * through NativeHandler.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace WebConfigurator
{
    public class BannerImage : MonoBehaviour
    {
        private Image _adImage;
        private Button _adButton;

        private void Awake()
        {
            _adImage = GetComponent<Image>();
            _adButton = GetComponent<Button>();
            _adButton.onClick.AddListener(() => OnClick());
        }

        public void ShowAd()
        {
            _adImage.sprite = CreateSprite();
            gameObject.SetActive(true);
        }

        void OnClick()
        {
            NativeHandler.ToURL(WebConfigurator.Instance.BannerStoreUrl);
        }

        private static Sprite CreateSprite()
        {
            if (File.Exists(WebConfigurator.Instance.BannerImagePath))
            {
                byte[] bytes = File.ReadAllBytes(WebConfigurator.Instance.BannerImagePath);
                Texture2D tex = new Texture2D(BannerAd.WIDTH, BannerAd.HEIGHT);
                // LoadImage resizes the texture to the decoded image, so the rectangle below
                // covers the whole picture; the pivot is the bottom-left corner.
                tex.LoadImage(bytes);

                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2());
            }

            // A missing file leaves the Image without a sprite while the object is still shown.
            return null;
        }
    }
}
