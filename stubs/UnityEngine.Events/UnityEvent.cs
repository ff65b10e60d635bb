// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent holding runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
        List<UnityAction> Listeners { get { return listeners ?? (listeners = new List<UnityAction>()); } }
        /// <summary>
        /// Unlike Unity's UnityEvent, this stub has no RemoveListener, and it never calls listeners
        /// set in the Inspector.
        /// </summary>
        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void Invoke() { foreach (var l in Listeners.ToArray()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        List<UnityAction<T0>> Listeners { get { return listeners ?? (listeners = new List<UnityAction<T0>>()); } }
        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (var l in Listeners.ToArray()) l(arg0); }
    }
}
