/*
 * A clickable desk door that can play a sound through the region or the shared sound FSM, then
 * shows its open-desk object and disables its own collider. Init restores a saved state without
 * playing the sound.
 */
using UnityEngine;

public class DeskDoor : MonoBehaviour
{
    public GameObject myOpenDesk;

    public bool isOpen;

    public bool isSpecificDoor;

    public bool isHaveSound;
    public string DoorSound;

    private void OnEnable()
    {
    }

    public void Init(bool isopen)
    {
        if(isopen)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    private void OnMouseDown()
    {
        if (isHaveSound)
        {
            if (isSpecificDoor)
            {
                SoundManager.GetInstance.RegionSoundFSM.SendEvent(DoorSound);
            }
            else
            {
                SoundManager.GetInstance.PublicSoundFSM.SendEvent(DoorSound);
            }
        }

        Open();

    }

    public void Open()
    {
        // The guard makes repeated Open or Close calls do nothing, so Init can run on any state.
        if(!isOpen)
        {
            isOpen = true;
            // Without its collider the door gets no further OnMouseDown, so it cannot be clicked
            // again.
            GetComponent<BoxCollider2D>().enabled=false;
            myOpenDesk.SetActive(true);
        }
    }

    public void Close()
    {
        if(isOpen)
        {
            isOpen = false;
            // Re-enabling the collider makes the closed door clickable again.
            GetComponent<BoxCollider2D>().enabled = true;
            myOpenDesk.SetActive(false);

        }

    }
}
