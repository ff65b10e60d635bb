using UnityEngine;

/// <summary>
/// One live component per type. Instance is the component that woke, else the first active one
/// found in the scene, else null; it is never created on demand.
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : class
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if ((instance as Object) == null)
            {
                instance = Object.FindObjectOfType(typeof(T)) as T;
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this as T;
        OnAwake();
    }

    private void OnDestroy()
    {
        OnDestruction();
        if (ReferenceEquals(instance, this))
        {
            instance = null;
        }
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnDestruction()
    {
    }
}
