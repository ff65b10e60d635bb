using System;
using System.Collections.Generic;

/// <summary>
/// A dictionary whose indexer adds a missing key on set.
/// </summary>
[Serializable]
public class SerialDic<TKey, TValue> : Dictionary<TKey, TValue>
{
}
