// Stand-in for PlayMakerFSM (PlayMaker): a state machine component. Its graph is an editor asset
// and is not written: SendEvent records the event and runs whatever the host hooked onto that
// event name (the graph's part). Variables live in FsmVariables, declared by the host.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    FsmVariables variables = new FsmVariables();

    /// <summary>
    /// Host only: every event sent to this FSM, in order.
    /// </summary>
    public List<string> SentEvents = new List<string>();

    // Host state: (event name, action) pairs. A copy of the FSM may share the actions.
    List<KeyValuePair<string, Action>> hooks = new List<KeyValuePair<string, Action>>();

    public FsmVariables FsmVariables
    {
        get { return variables; }
    }

    /// <summary>
    /// Host only: runs action each time eventName is sent to this FSM.
    /// </summary>
    public void Hook(string eventName, Action action)
    {
        hooks.Add(new KeyValuePair<string, Action>(eventName, action));
    }

    public void SendEvent(string eventName)
    {
        SentEvents.Add(eventName);
        // A copy, so an action may hook more actions without upsetting this loop.
        foreach (KeyValuePair<string, Action> hook in hooks.ToArray())
        {
            if (hook.Key == eventName)
            {
                hook.Value();
            }
        }
    }
}
