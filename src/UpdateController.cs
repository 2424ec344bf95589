/*
 * Shows an update prompt when WebConfigurator reports a newer version; the update button opens the
 * store URL and the close button hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using WebConfigurator;

public class UpdateController : MonoBehaviour
{
    /// <summary>
    /// Static so a report received before this scene loaded still shows the panel in Start.
    /// </summary>
    static bool NEW_VERSION_AVAILABLE = false;

    public GameObject updatePanel;
    public Button updateButton;
    public Button closeButton;

    void OnEnable()
    {
        WebConfigurator.WebConfigurator.onUpdateAvailable += OnUpdateAvailable;
    }

    void OnDisable()
    {
        WebConfigurator.WebConfigurator.onUpdateAvailable -= OnUpdateAvailable;
    }

    void Start()
    {
        updateButton.onClick.AddListener(() => OnUpdateClicked());
        closeButton.onClick.AddListener(() => OnCloseClicked());

        updatePanel.SetActive(NEW_VERSION_AVAILABLE);
    }

    public void OnUpdateClicked()
    {
        Application.OpenURL(GameSettings.storeUrl);
    }

    public void OnCloseClicked()
    {
        updatePanel.SetActive(false);
    }

    public void OnUpdateAvailable()
    {
        NEW_VERSION_AVAILABLE = true;

        if (updatePanel != null)
            updatePanel.SetActive(NEW_VERSION_AVAILABLE);
    }
}
