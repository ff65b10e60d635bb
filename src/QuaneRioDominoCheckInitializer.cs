/*
 * Keeps the PendingObjects inactive until QuaneRioDominoInitializer reports Initialized, then
 * activates them. If initialization has already happened, this object destroys itself and leaves
 * the objects as they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuaneRioDominoCheckInitializer : MonoBehaviour
{
	public List<GameObject> PendingObjects;

	private void Awake()
	{
		if (SingletonMonoBehaviour<QuaneRioDominoInitializer>.Instance.Initialized)
		{
			Destroy(gameObject);
		} 
		else
		{
			EnablePendingObjects(false);
			StartCoroutine(InitializeLibraries());
		}
	}

	private IEnumerator InitializeLibraries()
	{
		SingletonMonoBehaviour<QuaneRioDominoInitializer>.Instance.Initialize();
		// Initialized becomes true only after remote config is ready, so this check is repeated
		// every frame until then.
		yield return new WaitUntil(() => SingletonMonoBehaviour<QuaneRioDominoInitializer>.Instance.Initialized);
		EnablePendingObjects(true);
	}

	private void EnablePendingObjects(bool enable)
	{
		foreach (GameObject go in PendingObjects)
		{
			go.SetActive(enable);
		}
	}
}
