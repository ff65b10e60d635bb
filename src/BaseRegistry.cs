/*
 * Caches one created value per key, in a dictionary for lookup and in a list for ordered
 * enumeration; derived singletons supply Create.
 */
using System.Collections.Generic;

public abstract class BaseRegistry<TSingleton, TKey, TValue> : SingletonMonoBehaviour<TSingleton>
            where TSingleton : class
{
    protected Dictionary<TKey, TValue> dictCache = new Dictionary<TKey, TValue>();
    protected List<TValue> listCache = new List<TValue>();

    protected abstract TValue Create(TKey key);

    protected BaseRegistry()
    {
    }

    public void Add(TKey key)
    {
        TValue value = Create(key);
        // A duplicate key throws here, after Create has run and before the list is touched, so
        // re-adding the same keys needs a Clear first.
        dictCache.Add(key, value);
        listCache.Add(value);
    }

    public TValue Get(TKey key)
    {
        return dictCache[key];
    }

    public List<TValue> GetAll()
    {
        // Returns the live list, not a copy.
        return listCache;
    }

    public virtual void Clear()
    {
        dictCache.Clear();
        listCache.Clear();
    }
}
