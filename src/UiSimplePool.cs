using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances of Prefab handed out until ReturnToPoolAll hides and frees them all.
/// </summary>
public class UiSimplePool : MonoBehaviour
{
    public GameObject Prefab;

    private readonly List<GameObject> instances = new List<GameObject>();
    private int used;

    /// <summary>
    /// A free instance under parent, still inactive: the caller activates it.
    /// </summary>
    public GameObject GetInstance(Transform parent)
    {
        if (used == instances.Count)
        {
            var created = Instantiate(Prefab, parent);
            created.SetActive(false);
            instances.Add(created);
        }
        var instance = instances[used++];
        if (instance.transform.parent != parent)
        {
            instance.transform.SetParent(parent, false);
        }
        return instance;
    }

    public void ReturnToPoolAll()
    {
        foreach (var instance in instances)
        {
            instance.SetActive(false);
        }
        used = 0;
    }
}
