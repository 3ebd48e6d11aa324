/*
 * SetOnFadeMode pins this object to the camera at local (0,0,5) so it travels with the view, and
 * SetOffFadeMode releases it in place. SetInPlayer puts the player at the elevator plus
 * plusElevatorPosition and sets the main camera a further plusMovePosition beyond that.
 */
using UnityEngine;

public class SnowFadeOnOffer : MonoBehaviour
{
    [SerializeField]
    private Vector3 plusElevatorPosition;

    [SerializeField]
    private Vector3 plusMovePosition;

    public void SetOnFadeMode()
    {
        this.transform.parent = GameManager.GetInstance.CameraTrf;
        this.transform.localPosition = new Vector3(0, 0, 5);
    }

    public void SetOffFadeMode()
    {
        this.transform.parent = null;
    }

    public void GoTitle()
    {
        TestManager.GetInstance.LeftDebug(); 
    }

    public void SetInPlayer(Transform Elevator)
    {
        GameManager.GetInstance.Player.transform.position = Elevator.position + plusElevatorPosition;
        var CamPosi = Elevator.position + plusElevatorPosition + plusMovePosition;
        // The camera z is forced to -10 whatever the elevator's depth.
        CamPosi.z = -10;
        Camera.main.transform.position = CamPosi;
    }
}
