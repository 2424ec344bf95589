/*
 * A one-shot sound player that reparents itself under the first Camera found and sets its world
 * position to the origin, not its local one. Play overlaps clips on the shared AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffects : MonoBehaviour {
    
	public AudioClip cashIn;
	AudioSource audioSfxPlayer;

	void Awake()
	{
		audioSfxPlayer = GetComponent<AudioSource>();
	}

	void Start()
	{
		Transform cameraTransform = FindObjectOfType<Camera>().transform;
		transform.parent = cameraTransform;
		transform.position = Vector3.zero;
	}

	public void Play(AudioClip clip)
	{
		audioSfxPlayer.PlayOneShot(clip);
	}
}
