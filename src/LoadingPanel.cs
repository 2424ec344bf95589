/*
 * Shows and hides its own game object as a loading overlay; the string overload sets the
 * lblLoading text before showing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    public Text lblLoading;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Show(string message)
    {
        this.lblLoading.text = message;
        gameObject.SetActive(true);
    }
}
