// Stand-in for UnityEngine.Events: listeners added or removed while an event runs count from its
// next Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEventBase<TAction> where TAction : Delegate
    {
        protected readonly List<TAction> _listeners = new List<TAction>();
        public void AddListener(TAction call) => _listeners.Add(call);
        public void RemoveListener(TAction call) => _listeners.Remove(call);
        public void RemoveAllListeners() => _listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToArray()) call(arg0);
        }
    }
}
