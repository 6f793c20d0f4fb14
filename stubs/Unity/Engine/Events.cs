// Stand-in for UnityEngine.Events: UnityEvent keeps persistent (editor-wired) and runtime listeners and calls both.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    [Serializable]
    public abstract partial class UnityEventBase
    {
        internal readonly List<(Delegate call, UnityEventCallState state)> _persistent = new List<(Delegate, UnityEventCallState)>();
        private protected readonly List<Delegate> _runtime = new List<Delegate>();

        public int GetPersistentEventCount() => _persistent.Count;
        public Object GetPersistentTarget(int index) => _persistent[index].call.Target as Object;
        public string GetPersistentMethodName(int index) => _persistent[index].call.Method.Name;
        public void SetPersistentListenerState(int index, UnityEventCallState state) => _persistent[index] = (_persistent[index].call, state);
        public void RemoveAllListeners() => _runtime.Clear();

        internal void AddPersistent(Delegate call) => _persistent.Add((call, UnityEventCallState.RuntimeOnly));
        internal void RemovePersistent(int index) => _persistent.RemoveAt(index);

        /// <summary>The listeners to call, persistent ones first; called directly, so a listener's own exception comes through.</summary>
        private protected List<T> Calls<T>() where T : Delegate
        {
            // Listeners in the EditorAndRuntime and RuntimeOnly states are called alike in this
            // stub, whatever isPlaying says; in Unity, RuntimeOnly listeners are skipped outside
            // play mode.
            return _persistent.Where(p => p.state != UnityEventCallState.Off).Select(p => p.call).Concat(_runtime).Cast<T>().ToList();
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => _runtime.Add(call);
        public void RemoveListener(UnityAction call) => _runtime.Remove(call);
        public void Invoke() => Calls<UnityAction>().ForEach(call => call());
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => _runtime.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _runtime.Remove(call);
        public void Invoke(T0 arg0) => Calls<UnityAction<T0>>().ForEach(call => call(arg0));
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>How an editor wires a persistent listener, as the inspector does when a creator picks one.</summary>
    public static partial class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.AddPersistent(call);
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => unityEvent.AddPersistent(call);
    }
}
