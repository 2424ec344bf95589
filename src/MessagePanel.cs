/*
 * A text panel: ShowMessage sets the label and activates the panel, and the close button, wired in
 * Awake, hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePanel : MonoBehaviour
{
	
	public Button btnClose;
	public Text lblMessage;
	
	void Awake()
	{
		btnClose.onClick.AddListener(() => { OnCloseClicked(); });
	}
	
	public void ShowMessage(string message)
	{
		lblMessage.text = message;

		gameObject.SetActive(true);
	}
	
	public void OnCloseClicked()
	{
		gameObject.SetActive(false);
	}
	
}
