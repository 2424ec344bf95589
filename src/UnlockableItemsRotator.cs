using UnityEngine;

/// <summary>
/// Shows one item at a time, starting at the remembered vehicle, and raises OnItemSelected for it.
/// </summary>
public class UnlockableItemsRotator : MonoBehaviour {

	public delegate void ItemSelected(int index, UnlockableItem item);
	public event ItemSelected OnItemSelected;

	public UnlockableItem[] items;

	int currentIndex = VehicleSelection.SELECTED_VEHICLE_INDEX;

	public void ShowCurrentItem() {
		for (int i = 0; i < items.Length; i++) {
			items[i].gameObject.SetActive(i == currentIndex);
		}

		if (OnItemSelected != null) {
			OnItemSelected(currentIndex, items[currentIndex]);
		}
	}

	public void ShowNextItem() {
		currentIndex = (currentIndex + 1) % items.Length;
		ShowCurrentItem();
	}

	public void ShowPreviousItem() {
		currentIndex = (currentIndex + items.Length - 1) % items.Length;
		ShowCurrentItem();
	}
}
