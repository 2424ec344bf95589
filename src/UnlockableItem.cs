using UnityEngine;

/// <summary>
/// A vehicle that costs money to unlock; a free one is always unlocked.
/// </summary>
public class UnlockableItem : MonoBehaviour {

	public string id;
	public int cost;

	public bool isUnlocked {
		get { return cost == 0 || PrefsHelper.GetBool("unlocked_" + id, false); }
	}

	public void Unlock() {
		PrefsHelper.SetBool("unlocked_" + id, true);
	}
}
