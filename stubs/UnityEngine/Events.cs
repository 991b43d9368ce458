// Stand-in for Unity's UnityEngine.Events (UnityAction delegates, UnityEvent): plain listener lists, and
// for UnityEvent<T0> the calls a scene sets, which Instantiate copies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners run in the order added; one added during Invoke runs from the next Invoke.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }

    /// <summary>The calls that a scene sets in the inspector run first; Instantiate copies them (a call to
    /// an object of the copied hierarchy goes to its copy), and not the calls added with AddListener.</summary>
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        internal readonly List<UnityAction<T0>> persistentCalls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        /// <summary>Stand-in only: a call the scene sets in the inspector (the scene builder's hookup).</summary>
        public void AddPersistentListener(UnityAction<T0> call) { persistentCalls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in persistentCalls.Concat(calls).ToArray()) c(arg0); }
    }
}
