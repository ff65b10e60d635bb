/*
 * Wraps a menu button and its label: Init sets the text and adds a click listener, while Disable
 * and Activate only toggle interactability and keep the listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UiMenuButton : MonoBehaviour
{
	public Button Button;
	public Text Name;

	public void Init(string name, UnityAction action)
	{
		Name.text = name;
		Button.onClick.AddListener(action);
	}

	public void Disable()
	{
		Button.interactable = false;
	}

	public void Activate()
	{
		Button.interactable = true;
	}
}
