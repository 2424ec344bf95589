/*
 * Drives the main menu: panels, music, money label, starting play and quitting. Start points the
 * interstitial's close callback at Exit, so OnExitClicked either shows the ad and quits when it
 * closes, or quits at once if no ad is ready. Music on/off lives in the "player_music" pref and is
 * applied to any MusicController found. Escape closes the first open panel in a fixed order and
 * quits only when none is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WebConfigurator;

public class MainMenuController : MonoBehaviour {

	public GameObject settings;
	public UISteeringOption steeringOptions;
	public Toggle musicToggle;
	public GiftsPanel giftsPanel;
	public GameObject moreGamesBubble;
	public GameObject shopPanel;
	public GameObject exitInterstitial;
	public GameObject restorePurchasesButton;
	public Text lblMoney;

	void Awake()
	{
		restorePurchasesButton.SetActive(false);
	}

	void Start () {
		// WaitForSeconds uses scaled time, so the delayed scene load would never finish at
		// timeScale 0.
		Time.timeScale = 1;
		// The int overload excludes 100, so 50 of the 100 values (0–49) show the bubble, a 50%
		// chance.
		bool show = Random.Range(0, 100) < 50;
		moreGamesBubble.SetActive(show);
		UpdateMoney();

		if(PrefsHelper.GetBool("player_music", false))
		{
			MusicController musicPlayer = FindObjectOfType<MusicController>();
			if(musicPlayer != null)
			{
				musicPlayer.PlayMenuMusic();
			}
		}
		else
		{
			MusicController musicPlayer = FindObjectOfType<MusicController>();
			if(musicPlayer != null)
			{
				musicPlayer.Stop();
			}
		}

		InterstitialAd.Instance.onInterstitialClosed = Exit;
	}

	void Update()
	{
		if(Input.GetKeyDown (KeyCode.Escape)) {
			if(settings.activeSelf){
				OnSettingsCloseClicked();
			}
			else if(giftsPanel.gameObject.activeSelf){
				giftsPanel.Close();
			}
			else if(shopPanel.activeSelf){
				shopPanel.SetActive(false);
			}
			else if(exitInterstitial.activeSelf){
				exitInterstitial.SetActive(false);
			}
			else {
				OnExitClicked();
			}
		}
	}

	public void OnPlayClicked()
	{
		UILoading.Show("loading...");
		StartCoroutine(LoadLevelDelayed());
	}

	public void OnWebClicked()
	{
		Application.OpenURL("http://ixmelix.example?os=android");
	}

	public void OnMoreGamesClicked()
	{
		moreGamesBubble.SetActive(false);
		NativeHandler.ToURL(WebConfigurator.WebConfigurator.Instance.MoreGamesStoreUrl);
	}

	public void OnSettingsClicked()
	{
		if(settings != null)
		{
			if(steeringOptions != null)
			{
				steeringOptions.Init();
			}
			if(musicToggle != null)
			{
				// The default here is IS_MUSIC_ON, while Start reads the same pref with a literal
				// false; they agree while IS_MUSIC_ON stays false.
				musicToggle.isOn = PrefsHelper.GetBool("player_music", IS_MUSIC_ON);
			}
			settings.SetActive(true);
			// The panel is shown first, then its alpha is nudged one small step toward fully shown.
			settings.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(settings.GetComponent<CanvasGroup>().alpha, 1, Time.deltaTime * 1.1f);
		}
	}

	public void OnSettingsCloseClicked()
	{
		settings.SetActive(false);
		steeringOptions.Save();
	}

	public void OnExitClicked()
	{
		if(InterstitialAd.Instance.IsReady())
		{
			InterstitialAd.Instance.ShowAd();
		}
		else
		{
			Exit();
		}
	}

	public void Exit()
	{
		Application.Quit();
	}

	public void OnMusicToggleClicked()
	{
		Log.i("toggle clicked");
		PrefsHelper.SetBool("player_music", musicToggle.isOn);
		
		MusicController player = FindObjectOfType<MusicController>();
		if(player != null)
		{
			if(musicToggle.isOn)
			{
				player.PlayMenuMusic();
			}
			else
			{
				player.Stop();
			}
		}
	}

	public void UpdateMoney()
	{
		lblMoney.text = "" + PrefsHelper.GetMoney();
	}

	public void OnGiftsClicked()
	{
		giftsPanel.Show();
	}

	IEnumerator LoadLevelDelayed()
	{
		// The short wait lets the loading panel shown by OnPlayClicked draw before the blocking
		// load of build index 1.
		yield return new WaitForSeconds(0.2f);
		SceneManager.LoadScene(1);
	}

	public static bool IS_MUSIC_ON = false;

	public void OnTest()
	{
	}
}
