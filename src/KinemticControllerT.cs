/*
 * Passes each trigger exit to MyController, which schedules removal of that object's contact
 * entry.
 */
using UnityEngine;

public class KinemticControllerT : MonoBehaviour
{
    public KinematicController MyController;

    private void OnTriggerExit2D(Collider2D col)
    {
        MyController.BDobjRemover(col.gameObject);
    }
}
