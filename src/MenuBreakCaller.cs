/*
 * Registers OnMenuBreakCallback with NativeHandler.OnMenuBreak when the scene starts.
 */
using UnityEngine;

public class MenuBreakCaller : MonoBehaviour {

	void Start () {
		NativeHandler.OnMenuBreak(OnMenuBreakCallback);
	}

	public void OnMenuBreakCallback()
	{

	}
}
