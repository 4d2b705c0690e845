// Stand-in for UnityEngine.Events: UnityEvent and UnityAction. A listener's exception is logged and
// ends only that call, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneEvent();
        protected static void Call(Action call)
        {
            try { call(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Only listeners added in code are kept; unlike Unity, there are no Inspector-set
        /// persistent calls and no RemoveListener.
        /// </summary>
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction c in calls.ToList()) Call(() => c()); }
        internal override UnityEventBase CloneEvent() => (UnityEventBase)Activator.CreateInstance(GetType());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToList()) Call(() => c(arg0)); }
        internal override UnityEventBase CloneEvent() => (UnityEventBase)Activator.CreateInstance(GetType());
    }
}
