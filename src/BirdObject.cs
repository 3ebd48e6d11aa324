/*
 * A flying target that wanders inside its frame's edges until bullets bring it down. Start
 * launches RandomMove, which moves the bird along a random unit direction for 1 to 2 seconds,
 * bounces it off edgeL, edgeR, edgeD and edgeU, then restarts itself. A trigger hit from a
 * "Bullet" object spawns the frame's shot effect and calls Damaged. When HP runs out, Die reports
 * the bird to the frame through birdDecrease, stops the flight, and runs Fall and RotateSprite
 * together until Fall destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdObject : MonoBehaviour
{
    /// <summary>
    /// Two hits kill: each Damaged call lowers it by one, and Die runs once it reaches zero.
    /// </summary>
    private int HP = 2;

    #region SerializeFields

    [SerializeField]
    private FrameGameBird myFrame;

    [SerializeField]
    private Sprite fallSprite;

    #endregion

    #region Coroutine Variables
    private Coroutine flying;
    #endregion

    #region Original Variables

    public bool isDie;

    #endregion

    [SerializeField]
    private float moveSpeed = 10f;

    int num = 0;
    public float rotateTime = 1f;

    void Start()
    {
        flying = StartCoroutine(RandomMove());
    }

    private void Die()
    {
        myFrame.birdDecrease(this.gameObject);
        // RandomMove restarts itself and stores each new run in flying, so this handle always
        // points at the current leg of flight.
        StopCoroutine(flying);
        StartCoroutine(Fall());
        StartCoroutine(RotateSprite());
    }

    public void Damaged()
    {
        // Once isDie is set, later hits do nothing, so Die and birdDecrease run only once per
        // bird.
        if (!isDie)
        {
            HP--;

            if (HP <= 0)
            {
                isDie = true;
                Die();
            }
        }
    }

    IEnumerator RandomMove()
    {
        Vector3 GoingPosition = RandomPosi();
        float MoveTime = Random.Range(1f, 2f);
        float Timer = 0;

        Vector3 FixedMovePosition = GoingPosition;

        while (true)
        {
            // An axis flips only while the bird is past an edge and still heading outward, so it
            // is not flipped back every frame while it is still outside. Only the x flips change
            // the facing.
            if (myFrame.myValues.edgeL > this.transform.localPosition.x && FixedMovePosition.x < 0)
            {
                FixedMovePosition.x = -FixedMovePosition.x;
                rotByRandomPosi(FixedMovePosition);
            }
            if (myFrame.myValues.edgeR < this.transform.localPosition.x && FixedMovePosition.x > 0)
            {
                FixedMovePosition.x = -FixedMovePosition.x;
                rotByRandomPosi(FixedMovePosition);
            }
            if (myFrame.myValues.edgeD > this.transform.localPosition.y && FixedMovePosition.y < 0)
            {
                FixedMovePosition.y = -FixedMovePosition.y;
            }
            if (myFrame.myValues.edgeU < this.transform.localPosition.y && FixedMovePosition.y > 0)
            {
                FixedMovePosition.y = -FixedMovePosition.y;
            }
            Timer += Time.deltaTime;
            this.transform.localPosition += moveSpeed * FixedMovePosition * Time.deltaTime;
            // After 1 to 2 seconds a fresh run picks a new direction, and its handle replaces
            // flying so Die can stop it.
            if (Timer >= MoveTime)
            {
                flying = StartCoroutine(RandomMove());
                yield break;
            }
            yield return null;
        }
    }

    IEnumerator Fall()
    {

        while (true)
        {
            // Drops 100 local units per second in physics steps, and the object is destroyed once
            // its local y goes below -72.
            this.transform.localPosition -= new Vector3(0, 100, 0) * Time.fixedDeltaTime;
            if (this.transform.localPosition.y < -72)
            {
                Destroy(this.gameObject);
            }
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator RotateSprite()
    {
        // The Animator is switched off first so it cannot overwrite fallSprite. The loop then
        // turns the bird 180 degrees about Y every rotateTime seconds, flipping it back and forth.
        this.GetComponent<Animator>().enabled = false;
        this.GetComponent<SpriteRenderer>().sprite = fallSprite;
        while (true)
        {
            this.transform.localEulerAngles += new Vector3(0, 180, 0);
            yield return new WaitForSeconds(rotateTime);
        }
    }

    public void rotByRandomPosi(Vector3 ran)
    {
        // Facing follows only the sign of x: a rightward direction gets rotation 0, and a leftward
        // or purely vertical one gets 180.
        if (ran.x > 0)
        {
            this.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            this.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
    }

    public Vector3 RandomPosi()
    {
        int degree = Random.Range(0, 360);
        // The cosine and sine of one value lie on the unit circle, so the vector already has
        // length 1 before it is normalized.
        float randomX = Mathf.Cos(degree);
        float randomY = Mathf.Sin(degree);

        Vector3 ran = new Vector3(randomX, randomY, 0);
        ran = ran.normalized;

        rotByRandomPosi(ran);

        return ran;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!isDie)
        {
            if (col.tag.Equals("Bullet"))
            {
                // The effect is created at the bullet's position but parented to the bird, so it
                // moves with the bird.
                var explosionObj = Instantiate(myFrame.myValues.shotEffect, col.transform.position,
                    Quaternion.identity, this.transform) as GameObject;
                explosionObj.SetActive(true);
                Destroy(col.gameObject);
                Damaged();
            }
        }
    }
}
