/*
 * Holds the four utility panels; Awake collects them so HideAll can call Hide on each, which does
 * nothing for a panel already hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiUtilityPanels : MonoBehaviour
{
	public UiUtilityPanel SettingsPanel;
	public UiUtilityPanel ScoresPanel;
	public UiUtilityPanel TutorialPanel;
	public UiUtilityPanel PolicyPanel;

	private List<UiUtilityPanel> cachedPanels = new List<UiUtilityPanel>();

	public void HideAll()
	{
		foreach (UiUtilityPanel cachedPanel in cachedPanels)
		{
			cachedPanel.Hide();
		}
	}

	void Awake()
	{
		cachedPanels.Add(SettingsPanel);
		cachedPanels.Add(ScoresPanel);
		cachedPanels.Add(TutorialPanel);
		// All four fields must be assigned, because HideAll calls Hide on every entry.
		cachedPanels.Add(PolicyPanel);
	}
}
