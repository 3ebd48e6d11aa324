/*
 * Moves a sprite character either by direct steps or by timed move commands, and keeps its walk
 * animation and idle sprite matched to its facing. MoveCommandListener and MoveByC pick a facing,
 * set isActing, then run MoveCommandEXE. Each frame, MoveCommandEXE moves the body through Move
 * and moves a spawned illusionCollider copy by the same step without the block checks. The run
 * ends when that copy passes the target on the checked axis or BreakMove is set. ActingOff or
 * ActingOff2 then stops the animator, shows MyIdle and clears isActing. Idles must hold four
 * sprites ordered Left, Right, Front, Back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ActionListener : MonoBehaviour
{
    public bool cameraFollow = false;
    public GameObject childo;
    public KinematicController myKC;

    /// <summary>
    /// Facing used to pick the walk clip and idle sprite; the enum order matches the Idles indices
    /// 0 to 3.
    /// </summary>
    public enum Dir
    {
        Left,
        Right,
        Front,
        Back
    }

    public Dir myDir = Dir.Left;

    public Animator myAni = null;

    public Sprite[] Idles;

    public Sprite MyIdle;

    public SpriteRenderer myRen;

    public float moveSpeed = 0;

    public bool isActing = false;

    public GameObject Rimshi;

    /// <summary>
    /// When set during a move command, the running MoveCommandEXE stops on its next frame and
    /// resets this to false.
    /// </summary>
    public bool BreakMove = false;

    void Start()
    {
        myAni = GetComponent<Animator>();
        myRen = GetComponent<SpriteRenderer>();
    }

    public void Tester()
    {
        StartCoroutine(TesterC());
    }

    /// <summary>
    /// Walks in a square forever: right, up, left, down, switching after each second of accumulated
    /// frame time; it never ends on its own.
    /// </summary>
    private IEnumerator TesterC()
    {
        int dir = 0;
        float Timer = 0;

        while (true)
        {
            if (dir == 0)
            {
                Move(new Vector2(1, 0), moveSpeed);
            }
            else if (dir == 1)
            {
                Move(new Vector2(0, 1), moveSpeed);
            }
            else if (dir == 2)
            {
                Move(new Vector2(-1, 0), moveSpeed);
            }
            else if (dir == 3)
            {
                Move(new Vector2(0, -1), moveSpeed);
            }
            Timer += Time.deltaTime;
            // The timer resets to 0 rather than subtracting 1, so the leftover part of the frame
            // that crossed the second is dropped.
            if (Timer >= 1)
            {
                Timer = 0;
                if (dir == 0)
                {
                    dir = 1;
                }
                else if (dir == 1)
                {
                    dir = 2;
                }
                else if (dir == 2)
                {
                    dir = 3;
                }
                else if (dir == 3)
                {
                    dir = 0;
                }
            }
            yield return null;
        }
    }

    void OnEnable()
    {
        // Registration is skipped when no ObjectManager instance exists yet.
        if (ObjectManager.GetInstance)
            ObjectManager.GetInstance.AddActionListener(this);
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Moves the Rigidbody2D one frame's worth along the normalized direction, dropping each axis
    /// part that the KinematicController reports blocked. Example: move (3,4) becomes (0.6,0.8);
    /// with BlockB set, y is zeroed to give (0.6,0), so the body slides along the wall at 0.6 of
    /// speed.
    /// </summary>
    public void Move(Vector2 move, float speed)
    {
        // Normalizing makes the step length depend only on speed, not on the input length.
        move = Vector3.Normalize(move);
        if (myKC)
        {
            if (myKC.BlockL && move.x < 0)
            {
                move.x = 0;
            }

            if (myKC.BlockR && move.x > 0)
            {
                move.x = 0;
            }

            // Front means negative y and Back means positive y, matching Vector2ToDir.
            if (myKC.BlockF && move.y < 0)
            {
                move.y = 0;
            }

            if (myKC.BlockB && move.y > 0)
            {
                move.y = 0;
            }
        }

        GetComponent<Rigidbody2D>().MovePosition(
            GetComponent<Rigidbody2D>().position + move * speed * Time.deltaTime);
    }

    private void AnimationCon(Vector2 move)
    {
        ChangeDirByVector2(move);
    }


    /// <summary>
    /// Sets facing from the vector, starts that walk clip and stores the matching idle sprite for
    /// when the move ends; the renderer sprite itself is not changed here.
    /// </summary>
    private void ChangeDirByVector2(Vector2 move)
    {
        myDir = Vector2ToDir(move);

        if (myDir == Dir.Left)
        {
            myAni.Play("LeftWalk");
            MyIdle = Idles[0];
        }
        else if (myDir == Dir.Right)
        {
            myAni.Play("RightWalk");
            MyIdle = Idles[1];
        }
        else if (myDir == Dir.Front)
        {
            myAni.Play("FrontWalk");
            MyIdle = Idles[2];
        }
        else if (myDir == Dir.Back)
        {
            myAni.Play("BackWalk");
            MyIdle = Idles[3];
        }
    }

    /// <summary>
    /// DirSamer필요함
    /// </summary>
    /// <param name="DirS"></param>
    public void ChangeDirByString(string DirS)
    {
        // Unlike ChangeDirByVector2, this also shows the idle sprite at once and calls
        // PlayerAction.DirSamer when present; a string matching no direction leaves facing
        // unchanged but still reapplies the current MyIdle.
        if (DirS == "Left")
        {
            myDir = Dir.Left;
            myAni.Play("LeftWalk");
            MyIdle = Idles[0];
        }
        else if (DirS == "Right")
        {
            myDir = Dir.Right;
            myAni.Play("RightWalk");
            MyIdle = Idles[1];
        }
        else if (DirS == "Front")
        {
            myDir = Dir.Front;
            myAni.Play("FrontWalk");
            MyIdle = Idles[2];
        }
        else if (DirS == "Back")
        {
            myDir = Dir.Back;
            myAni.Play("BackWalk");
            MyIdle = Idles[3];
        }

        myRen.sprite = MyIdle;
        if (GetComponent<PlayerAction>())
            GetComponent<PlayerAction>().DirSamer();
    }

    /// <summary>
    /// Maps the angle in degrees (0 to 360, counterclockwise from +x) to quarters centred on the
    /// axes. Example: (0,1) gives 90, which is Back; (1,-1) gives 315, which is Right; a zero
    /// vector gives 0, which is Right.
    /// </summary>
    private Dir Vector2ToDir(Vector2 from)
    {
        float myAngle = this.myAngle(from);

        if (myAngle >= 45 && myAngle < 135)
        {
            return Dir.Back;
        }
        else if (myAngle >= 135 && myAngle < 225)
        {
            return Dir.Left;
        }
        else if (myAngle >= 225 && myAngle < 315)
        {
            return Dir.Front;
        }

        return Dir.Right;
    }

    private float myAngle(Vector2 from)
    {
        // Vector2.Angle is unsigned (0 to 180), so for negative y the angle is mirrored into 180
        // to 360. Example: (0,-1) gives 360-90=270, which is Front.
        if (from.y < 0)
            return 360.0f - Vector2.Angle(from, new Vector2(1, 0));
        else
            return Vector2.Angle(from, new Vector2(1, 0));
    }

    public void Test()
    {
        // Sends a leftward move of 10000 units at the default speed with automatic animation.
        MoveCommandListener(new Vector2(-10000, 0), 0, "Auto");
    }

    public void MoveCommandListener(Vector2 PlusMove, float speed = 0, string AniSelection = "Auto")
    {
        // A speed of 0 means the component's moveSpeed is used.
        if (speed == 0)
        {
            speed = moveSpeed;
        }

        // With "None" and the animator already on, ChangeDirByString("None") below matches no
        // direction and only reapplies MyIdle.
        if (AniSelection != "None")
        {
            myAni.enabled = true;
        }

        if (myAni.enabled)
        {
            if (AniSelection == "Auto")
            {
                AnimationCon(PlusMove);
            }
            else
            {
                ChangeDirByString(AniSelection);
            }
        }

        if (GetComponent<PlayerAction>())
            GetComponent<PlayerAction>().DirSamer();

        isActing = true;

        // The target is absolute: current position plus PlusMove, with the normalized PlusMove as
        // the direction. This returns at once; MoveByC is the form that can be waited on.
        StartCoroutine(MoveCommandEXE((Vector2)(transform.position) + PlusMove, speed,
            Vector3.Normalize(PlusMove)));
    }

    private IEnumerator MoveCommandEXE(Vector2 DTposition, float speed, Vector2 Dir)
    {
        // PV holds the sign of travel on the checked axis so one comparison works both ways.
        // Example: from x=5 to x=2, PV.x is -1, and the test -x > -2 fires once x drops below 2.
        Vector2 PV = new Vector2(1, 1);
        bool Xover = false;
        GameObject Rimshi =
            Instantiate(ObjectManager.GetInstance.illusionCollider, transform.position, transform.rotation) as
                GameObject;
        // Only a target that differs in x alone has its x checked; any target with a y change,
        // diagonals included, has its y checked.
        if (DTposition.x == transform.position.x)
        {
            //y를 체크해야함
            Xover = false;
        }
        else if (DTposition.y == transform.position.y)
        {
            //x를 체크해야함
            Xover = true;
        }

        if (Xover)
        {
            if (transform.position.x - DTposition.x > 0)
            {
                PV.x = -1;
            }
            else if (transform.position.x - DTposition.x < 0)
            {
                PV.x = 1;
            }
        }
        else
        {
            if (transform.position.y - DTposition.y > 0)
            {
                PV.y = -1;
            }
            else if (transform.position.y - DTposition.y < 0)
            {
                PV.y = 1;
            }
        }

        // For a zero-length move, the copy is destroyed and acting ends without running a frame.
        if (transform.position == (Vector3)DTposition)
        {
            ActingOff(Rimshi);
            yield break;
        }
        else
        {
            float Timer = 0;
            while (true)
            {
                if (BreakMove)
                {
                    // The copy is destroyed here, so the exit uses ActingOff2, which does not
                    // touch it.
                    if (Rimshi)
                        Destroy(Rimshi);
                    BreakMove = false;
                    ActingOff2();
                    yield break;
                }

                Timer += Time.deltaTime;

                Move(Dir, speed);
                // The copy gets the full step each frame; the body may be held back by blocks, so
                // the copy can reach the target first and leave the body short.
                Rimshi.GetComponent<Rigidbody2D>()
                    .MovePosition(Rimshi.GetComponent<Rigidbody2D>().position + Dir * speed * Time.deltaTime);
                if (cameraFollow)
                {
                    // The camera follows on x and y, with z fixed at -10.
                    Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y, -10);
                }

                if (Xover)
                {
                    if (Rimshi.transform.position.x * PV.x > DTposition.x * PV.x)
                    {
                        // The body snaps to DTposition only if it still sits exactly on the copy.
                        if (Rimshi.transform.position == transform.position)
                        {
                            transform.position = DTposition;
                        }

                        ActingOff(Rimshi);
                        yield break;
                    }
                }
                else
                {
                    if (Rimshi.transform.position.y * PV.y > DTposition.y * PV.y)
                    {
                        if (Rimshi.transform.position == transform.position)
                        {
                            transform.position = DTposition;
                        }

                        ActingOff(Rimshi);
                        yield break;
                    }
                }

                // childo is moved to the body only on frames that do not end the move.
                if (childo)
                {
                    childo.transform.position = transform.position;
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// Same setup as MoveCommandListener, but it yields on MoveCommandEXE, so a calling coroutine
    /// resumes only once the move stops.
    /// </summary>
    public IEnumerator MoveByC(Vector2 PlusMove, float speed = 0, string AniSelection = "Auto")
    {
        if (speed == 0)
        {
            speed = moveSpeed;
        }

        if (AniSelection != "None")
        {
            myAni.enabled = true;
        }

        if (myAni.enabled)
        {
            if (AniSelection == "Auto")
            {
                AnimationCon(PlusMove);
            }
            else
            {
                ChangeDirByString(AniSelection);
            }
        }

        if (GetComponent<PlayerAction>())
            GetComponent<PlayerAction>().DirSamer();

        isActing = true;

        yield return StartCoroutine(MoveCommandEXE((Vector2)(transform.position) + PlusMove, speed,
            Vector3.Normalize(PlusMove)));
    }

    /// <summary>
    /// 충돌자 오브젝트를 제거하는 함수
    /// </summary>
    private void ActingOff(GameObject Rimshi)
    {
        // Ends a move: destroys the given copy and turns the animator off so the idle sprite set
        // next stays shown.
        Destroy(Rimshi);
        myAni.enabled = false;
        myRen.sprite = MyIdle;
        isActing = false;
    }

    /// <summary>
    /// 충돌자 오브젝트는 이미 없는 상태에서 액팅을 멈추는 함
    /// </summary>
    private void ActingOff2()
    {
        myAni.enabled = false;
        myRen.sprite = MyIdle;
        isActing = false;
    }

    public void Restart()
    {
        print("머냐고");
    }

    public void StepSoundPlay()
    {
        // Sends a "Step" event to the sound manager's public FSM.
        SoundManager.GetInstance.PublicSoundFSM.SendEvent("Step");
    }
}
