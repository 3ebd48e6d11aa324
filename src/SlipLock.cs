/*
 * Holds eight public boolean flags and no behaviour of its own.
 */
using UnityEngine;

public class SlipLock : MonoBehaviour
{
    public bool LeftUp, LeftDown, RightUp, RightDown;
    public bool BackLeft, BackRight, FrontLeft, FrontRight;
    
}
