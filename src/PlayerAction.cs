using UnityEngine;

/// <summary>
/// The player's ActionListener.
/// </summary>
public class PlayerAction : ActionListener
{
    public bool isCol;   // 충돌중, 맵 이동 후 GameManager가 끈다

    /// <summary>
    /// Called after every change of direction: the shown sprite becomes the idle of that
    /// direction.
    /// </summary>
    public void DirSamer()
    {
        myRen.sprite = MyIdle;
    }
}
