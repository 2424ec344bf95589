/*
 * On-screen driving controls publish their state through static UIInput fields. Each control
 * counts as pressed while the pointer is over it, and every frame it writes 1/0 or true/false into
 * the field chosen by its type. Two controls of the same type overwrite each other, and the last
 * Update in a frame wins.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIInputControl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	
	public enum Type { THROTTLE, BRAKE, HANDBRAKE, LEFT, RIGHT }
	private bool isPressed = false;
	
	public Type type;
	
	void Update () {
		switch (type) {
		case Type.THROTTLE:			UIInput.INPUTThrottle		= (isPressed ? 1 : 0);      break;
		case Type.BRAKE:			UIInput.INPUTBrake			= (isPressed ? 1 : 0);      break;
		case Type.HANDBRAKE:		UIInput.INPUTHandbrake		= (isPressed ? 1 : 0);      break;
		case Type.LEFT:				UIInput.INPUTLeft			= isPressed;        break;
		case Type.RIGHT:			UIInput.INPUTRight			= isPressed;        break;
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// Pressed follows the pointer entering and leaving the control, with no click needed.
		isPressed = true;
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		isPressed = false;
	}
}


public class UIInput {
	public static int INPUTBrake, INPUTHandbrake, INPUTThrottle;
	public static float INPUTSteeringWheel;
	public static bool INPUTLeft, INPUTRight;
}
