// Stand-in for UnityEngine.Events (Unity engine): UnityEvent keeps a list of listeners and calls
// them in the order they were added.

using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            // A listener may add or remove listeners; this call runs the ones present at the start.
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
