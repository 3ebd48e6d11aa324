// The start: plays the Unity engine's part (host) and runs the game from its Intro scene.
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Reset();
    }
}
