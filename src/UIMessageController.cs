/*
 * Shows a message that stays opaque, fades out and then deactivates. Show or OnEnable sets READY.
 * The next Update sets alpha to 1 and a hold value of 0.5, which decays toward 0. Below 0.01 the
 * alpha decays the same way, and below 0.01 it becomes STOPPED.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class UIMessageController : MonoBehaviour {
    private CanvasGroup canvasGroup;
	public Text text;
	public float animationSpeed = 1f;
	private float stillTime = 1f;
	private enum State { READY, RUNNING, STOPPED}
	private State state = State.STOPPED;

	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
	}

	void OnEnable()
	{
		state = State.READY;
	}

    public void Show(string message) {
		text.text = message;
		gameObject.SetActive(true);
		state = State.READY;
    }

    void Update () {
		if(state == State.STOPPED)
		{
			gameObject.SetActive(false);
			return;
		}
		
		if(state == State.READY)
		{
			canvasGroup.alpha = 1;
			stillTime = canvasGroup.alpha / 2;
			state = State.RUNNING;
		}

		// Lerping by dt*speed cuts the value by that fraction each frame. At 60 fps and speed 1,
		// 0.5 reaches 0.01 in about 233 frames (≈3.9 s), and the fade then takes about 4.6 s.
		stillTime = Mathf.Lerp(stillTime, 0, Time.deltaTime * animationSpeed);
		
		if(stillTime > 0.01f)
		{
			return;
		}

        canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 0, Time.deltaTime * animationSpeed);
        if (canvasGroup.alpha < 0.01f)
        {
            canvasGroup.alpha = 0;
			stillTime = canvasGroup.alpha / 2;
			state = State.STOPPED;
        }
    }
}
