using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work on the main thread: queued actions run first-in first-out on the next Update, and may
/// be queued from any thread. Coroutines are started and stopped through the same queue, so the
/// order of the calls is kept.
/// </summary>
public class FMThreadManager : PersistentSingletonMonoBehaviour<FMThreadManager>
{
    private static readonly Queue<Action> queue = new Queue<Action>();

    public static void RunOnMainThread(Action action)
    {
        if (action == null)
        {
            return;
        }
        lock (queue)
        {
            queue.Enqueue(action);
        }
    }

    public static void RunOnMainThread(IEnumerator routine)
    {
        if (routine != null)
        {
            RunOnMainThread(() => Instance.StartCoroutine(routine));
        }
    }

    public static void StopRunningOnMainThread(IEnumerator routine)
    {
        if (routine != null)
        {
            RunOnMainThread(() => Instance.StopCoroutine(routine));
        }
    }

    /// <summary>
    /// Runs what was queued before this frame's turn; what those actions queue waits for the next.
    /// </summary>
    private void Update()
    {
        Action[] batch;
        lock (queue)
        {
            batch = queue.ToArray();
            queue.Clear();
        }
        foreach (Action action in batch)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Work still queued when the manager goes belongs to the run that ends with it.
    /// </summary>
    protected override void OnDestruction()
    {
        lock (queue)
        {
            queue.Clear();
        }
    }
}
