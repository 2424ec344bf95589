/*
 * Keeps the latest selected vehicle's index and id in static fields that outlive scene loads, fed
 * by the first UnlockableItemsRotator found on Start. The id stays null until a selection arrives.
 */
using UnityEngine;

public class VehicleSelection : MonoBehaviour {
	
	public static int SELECTED_VEHICLE_INDEX = 0;
	public static string SELECTED_VEHICLE_ID;

	void Start () {
		UnlockableItemsRotator itemsRotator = FindObjectOfType<UnlockableItemsRotator>();
		itemsRotator.OnItemSelected += OnVehicleSelected;
	}

	public void OnVehicleSelected(int index, UnlockableItem item)
	{
		SELECTED_VEHICLE_INDEX = index;
		SELECTED_VEHICLE_ID = item.id;
	}
}
