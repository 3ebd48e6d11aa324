// Stand-in for PlayMakerGlobals (PlayMaker): the one set of global variables, declared by the
// host. A fresh, empty set replaces it when the host resets.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerGlobals
{
    static PlayMakerGlobals instance;

    static PlayMakerGlobals()
    {
        Host.Resetting += () => instance = null;
    }

    public FsmVariables Variables = new FsmVariables();

    public static PlayMakerGlobals Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayMakerGlobals();
            }
            return instance;
        }
    }
}
