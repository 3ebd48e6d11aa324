/*
 * Drives the ending sequence through public calls. OnAni plays the player's "FrontWalk" at
 * WalkSpeed. The follow pair keeps the camera on the player every frame. MoveForever tweens
 * walkingSpeed up to EndWalkSpeed and slides the player downward while the camera tracks.
 * SetWalkingSpeedDown tweens that speed to 0, and AllEnd fades FadeImg in. Start must run first so
 * playerTrf and cameraTrf are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class EndingCut : MonoBehaviour
{
    private Transform cameraTrf;
    private Transform playerTrf;
    private Animator playerAni;
    private Vector3 tmpV3;
    private Coroutine followPlayerCT;
    private Coroutine moveForever;

    public float WalkSpeed = 0.75f;
    public float walkingSpeedIncreaseDur = 3f;
    public float EndWalkSpeed = 64;
    private float walkingSpeed;
    public float whiteFadeDur;

    void Start ()
    {
        playerTrf = GameManager.GetInstance.Player.transform;
        cameraTrf = GameManager.GetInstance.CameraTrf; 
    }

    public void OnAni()
    {
        playerAni = GameManager.GetInstance.Player.GetComponent<PlayerAction>().myAni;
        playerAni.enabled = true;
        playerAni.Play("FrontWalk");
        playerAni.speed = WalkSpeed;
    }

    #region FollowPlayer

    public void followPlayerOn()
    {
        followPlayerCT = StartCoroutine(followPlayer());
    }

    public void followPlayerOff()
    {
        StopCoroutine(followPlayerCT);
    }

    public void CameraFollowPlayer()
    {
        tmpV3 = playerTrf.position;
        // The camera keeps its own z and copies only the player's x and y, so its depth is
        // unchanged.
        tmpV3.z = cameraTrf.position.z;
        cameraTrf.position = tmpV3;
    }

    IEnumerator followPlayer()
    {
        while (true)
        {
            CameraFollowPlayer();
            yield return null;
        }
    }

    #endregion

    #region MoveForever

    public void CTMoveForeverOn()
    {
        moveForever = StartCoroutine(MoveForever());
    }

    public void CTMoveForeverOff()
    {
        StopCoroutine(moveForever);
    }

    IEnumerator MoveForever()
    {
        Vector3 plusValue = Vector3.zero;

        // The tween starts from walkingSpeed's current value, which is 0 on the first run. With
        // the defaults, the speed reaches 64 units per second after 3 seconds.
        DOTween.To(() => walkingSpeed, x => walkingSpeed = x, EndWalkSpeed, walkingSpeedIncreaseDur);
        while (true)
        {
            
            plusValue.y = walkingSpeed * Time.deltaTime;
            // Subtracting positive y moves the player down the screen each frame, by the current
            // speed times the frame time.
            playerTrf.position -= plusValue;
            CameraFollowPlayer();
            yield return null;
        }
    }

    public void SetWalkingSpeedDown(float downTime)
    {
        // This tween also drives walkingSpeed, so the player eases to a stop over downTime while
        // MoveForever keeps running.
        DOTween.To(() => walkingSpeed, x => walkingSpeed = x, 0, downTime);
    }
    #endregion

    public void AllEnd()
    {
        StartCoroutine(DoEnd());
    }

    IEnumerator DoEnd()
    {
        // The fade runs linearly to full opacity over whiteFadeDur. The coroutine ends right after
        // starting it and does not wait for it to finish.
        GameManager.GetInstance.FadeImg.DOFade(1, whiteFadeDur).SetEase(Ease.Linear);
        yield break;
    }
}
