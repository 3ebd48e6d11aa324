/*
 * A pooled falling particle. Each time it is enabled, it reads SakuraManager.toGenInfoIndex to
 * choose its sprite, an optional animator with a random trigger, and a random colour, and it rolls
 * a horizontal speed. It then drifts for fixedTImer seconds, fades out over fadeTime, and hands
 * itself back to the manager's pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Sakura : MonoBehaviour
{
    public float XSpeed;
    public float YSpeed;

    [SerializeField]
    private SakuraManager mySM;

    [SerializeField]
    private Transform myTrf;

    [SerializeField]
    private Animator myAnim;

    [SerializeField]
    private SpriteRenderer myRen;

    private float xspeed;
    private float remainTimer;

    public float XRandomValue = 20;
    [SerializeField]
    private float fixedTImer = 10;
    /// <summary>
    /// A single cached yield instruction is reused on every physics step.
    /// </summary>
    WaitForFixedUpdate fu = new WaitForFixedUpdate();

    [SerializeField]
    private float fadeTime = 1;

    private void OnEnable()
    {
        // The index is read at enable time, so the manager must set toGenInfoIndex before
        // activating the object.
        var tmpIndex = mySM.toGenInfoIndex;
        //스프라이트 설정
        myRen.sprite = mySM.fallingDatas[tmpIndex].basicSprite;
        //애니메이션 컨트롤러 설정이 있다면
        if (mySM.fallingDatas[tmpIndex].isHaveAnim)
        {
            myAnim.enabled = true;
            myAnim.runtimeAnimatorController = mySM.fallingDatas[tmpIndex].animController;
            var RanIndex = Random.Range(0, mySM.fallingDatas[tmpIndex].AnimTriggers.Length);
            myAnim.SetTrigger(mySM.fallingDatas[tmpIndex].AnimTriggers[RanIndex]);
        }
        else
        {
            myAnim.enabled = false;
        }
        //색깔 설정
        var RanColorIndex = Random.Range(0, mySM.fallingDatas[tmpIndex].Colors.Length);
        myRen.color = mySM.fallingDatas[tmpIndex].Colors[RanColorIndex];

        // For example, XSpeed 30 with the default spread of 20 gives a speed between 10 and 50.
        xspeed = Random.Range(XSpeed - XRandomValue, XSpeed + XRandomValue);
        StartCoroutine(falling());
    }

    IEnumerator falling()
    {
        // Resetting the timer here gives a reused object its full lifetime again.
        remainTimer = 0;
        while (true)
        {
            // Each second the particle moves left by xspeed and down by YSpeed.
            myTrf.position += new Vector3(-xspeed, -YSpeed) * Time.fixedDeltaTime;
            remainTimer += Time.fixedDeltaTime;
            if (remainTimer >= fixedTImer)
            {
                // The falling loop ends, so the particle stops moving while it fades.
                StartCoroutine(fadeStart());
                yield break;
            }
            yield return fu;
        }
    }
    IEnumerator fadeStart()
    {
        Tween Fade = myRen.DOFade(0, fadeTime);
        yield return Fade.WaitForCompletion();
        mySM.sleepPool(this.gameObject);
        yield break;
    }
}
