/*
 * Unlocking only hides the door's sprite, and its other components stay untouched.
 */
using UnityEngine;

public class LockedDoor : MonoBehaviour
{
    public void UnLock()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }
}
