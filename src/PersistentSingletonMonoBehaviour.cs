using UnityEngine;

/// <summary>
/// A singleton component that lives for the whole run, made on demand by Create.
/// </summary>
public abstract class PersistentSingletonMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
    /// <summary>
    /// The live instance, or a new one on its own object when there is none.
    /// </summary>
    public static T Create()
    {
        T existing = Instance;
        if (existing != null)
        {
            return existing;
        }
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    protected override void OnAwake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
