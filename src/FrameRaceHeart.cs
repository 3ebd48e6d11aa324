/*
 * A floating heart effect. On Start it tweens its transform up by height and fades its sprite to
 * transparent, both over dur seconds. FixedUpdate destroys it once dur has passed, first removing
 * it from the owning frame's heart list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FrameRaceHeart : MonoBehaviour {
    [SerializeField]
    FrameRace myFrame;
    public Transform myTrf;
    public SpriteRenderer myRen;

    public Tween GoTween;
    public Tween FadeTween;

    public float dur = 1f;
    float timer = 0f;
    public float height = 8f;

    void Start () {
        GoTween = myTrf.DOLocalMoveY(height, dur).SetRelative().SetEase(Ease.Linear);
        FadeTween = myRen.DOFade(0, dur).SetEase(Ease.Linear);

    }

    void FixedUpdate()
    {
        timer += Time.fixedDeltaTime;
        if (timer >= dur)
            dest();
    }

    public void dest()
    {
        myFrame.heartLists.Remove(this);
        Destroy(this.gameObject);
    }
}
