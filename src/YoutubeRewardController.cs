/*
 * Grants a money reward for watching the configured video: a click opens WebConfigurator's
 * VideoUrl and marks the reward pending, and when the app regains focus the reward is added once
 * and its label is shown a second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using WebConfigurator;

public class YoutubeRewardController : MonoBehaviour
{
    public int reward = 0;
    public string rewardLabel;

    private Text lblReward;
    private Button btnYoutube;

    private bool rewardPending = false;

    void Awake()
    {
        lblReward = GetComponentInChildren<Text>();
        lblReward.text = rewardLabel;

        btnYoutube = GetComponent<Button>();
        btnYoutube.onClick.AddListener(() => OnYoutubeClicked());
    }

    public void OnYoutubeClicked()
    {
        // Nothing is pending when VideoUrl is null or empty, so returning to the app then pays
        // nothing.
        rewardPending = !string.IsNullOrEmpty(WebConfigurator.WebConfigurator.Instance.VideoUrl);
        Application.OpenURL(WebConfigurator.WebConfigurator.Instance.VideoUrl);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus && rewardPending)
        {
            PrefsHelper.AddMoney(reward);
            rewardPending = false;

            StartCoroutine(ShowMessageDelayed(1));
        }
    }

    IEnumerator ShowMessageDelayed(float time)
    {
        yield return new WaitForSeconds(time);
        UIMessage.Show(rewardLabel);
    }
}
