/*
 * Plays the downloaded banner video as a silent looping clip and opens the banner's store URL on
 * click.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

namespace WebConfigurator
{
    public class BannerVideo : MonoBehaviour
    {
        private VideoPlayer _videoPlayer;
        private RawImage _image;
        private Button _button;

        private void Awake()
        {
            _videoPlayer = GetComponent<VideoPlayer>();
            // Playback comes from a URL, which ShowAd sets to the local file path, and does not
            // start until ShowAd.
            _videoPlayer.source = VideoSource.Url;
            _videoPlayer.playOnAwake = false;
            _videoPlayer.waitForFirstFrame = false;
            _videoPlayer.isLooping = true;
            _videoPlayer.audioOutputMode = VideoAudioOutputMode.None;

            _image = GetComponent<RawImage>();
            _button = GetComponent<Button>();
            _button.onClick.AddListener(() => OnClick());
        }

        void OnClick()
        {
            NativeHandler.ToURL(WebConfigurator.Instance.BannerStoreUrl);
        }

        public void ShowAd()
        {
            // Activated before Play, since a VideoPlayer on an inactive object does not play.
            gameObject.SetActive(true);

            _videoPlayer.url = WebConfigurator.Instance.BannerImagePath;
            _videoPlayer.Play();
        }
    }
}
