/*
 * A footprint that fades from myColor to transparent over RemainTime after each enable. A
 * physics-step timer of the same length then returns it to the generator's pool.
 */
using UnityEngine;
using DG.Tweening;

public class SnowFootstep : MonoBehaviour
{
    [SerializeField]
    private SnowFootStepGenerator myGenerator;

    [SerializeField]
    private SpriteRenderer myRen;

    private float Timer;
    [SerializeField]
    private float RemainTime = 1;
    [SerializeField]
    private Color myColor = new Color(1, 1, 1, 1);

    public Ease fadeEasyType = Ease.InQuad;
    private void OnEnable()
    {
        // The timer and colour are reset on every enable, so a reused footprint starts fully
        // visible.
        Timer = 0;
        myRen.color = myColor;
        myRen.DOFade(0, RemainTime).SetEase(fadeEasyType);
    }

    void FixedUpdate()
    {
        Timer += Time.fixedDeltaTime;
        if (Timer >= RemainTime)
        {
            // sleepPool deactivates the object, which stops FixedUpdate and prevents it from being
            // returned twice.
            myGenerator.sleepPool(this.gameObject);
        }
    }

}
