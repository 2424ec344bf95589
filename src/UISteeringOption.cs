using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One toggle per steering option; the saved option is the index of the toggle that is on.
/// </summary>
public class UISteeringOption : MonoBehaviour {
	private const string PREFS_STEERING = "player_steering";

	public Toggle[] options;

	public void Init() {
		int saved = PrefsHelper.GetInt(PREFS_STEERING, 0);
		for (int i = 0; i < options.Length; i++) {
			options[i].isOn = (i == saved);
		}
	}

	public void Save() {
		for (int i = 0; i < options.Length; i++) {
			if (options[i].isOn) {
				PrefsHelper.SetInt(PREFS_STEERING, i);
				return;
			}
		}
	}
}
