/*
 * Blanks every menu button label on Start after saving the texts, then retypes one label a
 * character at a time when one of the three OnAnimateButtonMode methods runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UiMenuEllavio : MonoBehaviour
{
	public UiMenuButton[] Buttons;
	public float TimeBetweenLetters = 0.2f;

	private string[] buttonTexts;

	private void Start()
	{
		// Texts are saved by index, so buttonTexts[n] belongs to Buttons[n]; the three animate
		// methods need at least three buttons.
		buttonTexts = Array.ConvertAll(Buttons, (UiMenuButton i) => i.Name.text);
		foreach (UiMenuButton uiMenuButton in Buttons)
		{
			uiMenuButton.Name.text = string.Empty;
		}
	}

	private void OnAnimateButtonMode1()
	{
		StartCoroutine(AnimateTextRoutine(Buttons[0].Name, buttonTexts[0]));
	}

	private void OnAnimateButtonMode2()
	{
		StartCoroutine(AnimateTextRoutine(Buttons[1].Name, buttonTexts[1]));
	}

	private void OnAnimateButtonMode3()
	{
		StartCoroutine(AnimateTextRoutine(Buttons[2].Name, buttonTexts[2]));
	}

	private IEnumerator AnimateTextRoutine(Text textField, string text)
	{
		// Characters are appended to the current text, so the field must start empty, as Start
		// leaves it; a five-letter label at 0.2 s per letter takes about one second.
		foreach (char i in text)
		{
			textField.text += i;
			yield return new WaitForSeconds(TimeBetweenLetters);
		}
	}
}
