// Stand-in for UnityEngine.Animator (Unity engine): no clips are played; it records the state last
// played and the triggers set, for the scripts and tests to read back.

using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private RuntimeAnimatorController controller;

        public float speed { get; set; } = 1f;

        // The state name last passed to Play (null until then or after the controller changes).
        public string CurrentState;

        // Every trigger set, in order.
        public List<string> Triggers = new List<string>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                // A new controller starts from its default state.
                if (value != controller)
                {
                    CurrentState = null;
                }
                controller = value;
            }
        }

        public void Play(string stateName)
        {
            CurrentState = stateName;
        }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }
    }
}
