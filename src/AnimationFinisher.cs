/*
 * Deactivates the GameObject it is attached to whenever DisableMe is invoked.
 */
using UnityEngine;

public class AnimationFinisher : MonoBehaviour {

    public void DisableMe()
    {
        gameObject.SetActive(false);
    }
}
