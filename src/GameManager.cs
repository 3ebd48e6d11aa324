/*
 * Runs scene flow for a persistent singleton: new-game and saved-game entry, scene loads with a
 * loading bar, fades, moving the player between areas, a white flash effect on sprites, and a
 * time-attack stopwatch. Area changes go through IntoLoad, which chains an optional walk-out,
 * FadeOut, player placement, IE_NextLoadLevel and a non-blocking FadeIn. MapChanging and Fading
 * are raised for the length of these transitions so other code and the stopwatch can tell a load
 * is in progress. Map touch is locked through ButtonManager at the start of a transition and
 * unlocked at its end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using DG.Tweening;

public class GameManager : Singleton<GameManager>
{
    // Start is called before the first frame update

    private void Start()
    {
        CameraTrf = Camera.main.transform;

        // Runs once at Start, so Text components added to the scene later keep their own font.
        FontsChange();
    }

    [SerializeField]
    Font UniFront;
    [SerializeField]
    Text[] ChangeFonts;

    void FontsChange()
    {
        for (int i = 0; i < ChangeFonts.Length; i++)
        {
            // Every entry in ChangeFonts receives the same UniFront font; a null entry in the
            // array throws here.
            ChangeFonts[i].font = UniFront;
        }
    }

    [SerializeField]
    Material white;

    public Transform CameraTrf;
    public bool CameraFollow;
    public Vector3 CamreaPositionZ0()
    {
        // Transform.position returns a copy, so zeroing z changes only the returned vector and
        // never moves the camera.
        Vector3 tmp = CameraTrf.position;
        tmp.z = 0;

        return tmp;
    }
    public Vector3 GetCameraPosition()
    {
        return CameraTrf.position;
    }

    public ForPlayMaker nowForPlaymaker;
    public GameObject Player;

    public string acticeSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }
    public bool FirstMapLoad()
    {
        return firstMapLoad;
    }

    public Slider _LoadingBar;
    public GameObject Fade;
    public Image FadeImg;

    public bool firstMapLoad = false;
    public bool MapChanging = false;

    public string BeforeSceneName;

    public void LoadSceneData()
    {
        // Set before the load starts so code reading FirstMapLoad during the transition already
        // sees true.
        firstMapLoad = true;

        Vector3 _Pos = PlayMakerGlobals.Instance.Variables.FindFsmVector3("SavePosition").Value;
        string _sceneName = PlayMakerGlobals.Instance.Variables.FindFsmString("SaveSceneName").Value;

        // The saved Vector3 is narrowed to a Vector2, dropping z, and a zero walk-out vector means
        // IntoLoad skips the walk-out move.
        ChangePlayerArea(new Vector2(0, 0), _Pos, _sceneName, null);
        ButtonManager.GetInstance.RemoveLockReason("Intro");
    }

    public void NewStart()
    {
        // The "firstStart" lock is added here but not removed in this method, while the "Intro"
        // lock is removed right after FirstLoad is started.
        ButtonManager.GetInstance.AddLockReason("firstStart");

        ObjectManager.GetInstance.OutOfIntro = true;

        firstMapLoad = true;

        StartCoroutine(FirstLoad());
        ButtonManager.GetInstance.RemoveLockReason("Intro");
    }

    // 게임을 새로하는게 아니라 다음 레벨을 불러올떈 이거사용
    public void NextLoadLevel(string _NextLoadLevel)
    {
        StartCoroutine(IE_NextLoadLevel(_NextLoadLevel));
    }

    IEnumerator IE_NextLoadLevel(string _NextLoadLevel, bool seeLoadingBar = true)
    {
        // The scene starts loading before the bar is shown, so progress may already be above zero
        // on the first update.
        AsyncOperation async = SceneManager.LoadSceneAsync(_NextLoadLevel);

        if (seeLoadingBar)
        {
            _LoadingBar.gameObject.SetActive(true);
        }

        while (!async.isDone)
        {
            // Progress is copied into the slider every frame even when seeLoadingBar is false; the
            // bar then just stays hidden.
            _LoadingBar.value = async.progress;
            yield return null;
        }

        _LoadingBar.value = 1;
        // Waits one frame with the bar at full before hiding it, so a completed bar is drawn at
        // least once.
        yield return 0;

        _LoadingBar.gameObject.SetActive(false);
    }

    public void GoTitle()
    {
        StartCoroutine(GoToTitle());
    }

    public IEnumerator GoToTitle()
    {
        FadeImg.gameObject.SetActive(true);
        FadeImg.color = new Color(1, 1, 1, 0);
        // DOTween fades the overlay from transparent white to opaque white over one second before
        // the title scene is loaded synchronously.
        Tween screenFade = FadeImg.DOFade(1, 1f);

        yield return screenFade.WaitForCompletion();

        SceneManager.LoadScene("Debug_GoIntro");
    }

    public IEnumerator FadeIn(float timeS)
    {
        Fading = true;

        SpriteRenderer fadeSR = Fade.GetComponent<SpriteRenderer>();

        // Only the alpha of the sprite's current colour is changed, so FadeImg also takes on the
        // sprite's RGB.
        Color tmp = Fade.GetComponent<SpriteRenderer>().color;

        tmp.a = 1;
        fadeSR.color = tmp;

        float Timer = timeS;

        while (true)
        {
            Timer -= Time.deltaTime;

            // Alpha falls linearly from 1; with timeS 0.5, after 0.25 seconds alpha is 0.5, and
            // the loop ends once it goes below zero.
            tmp.a = Timer / timeS;
            FadeImg.color = tmp;
            fadeSR.color = tmp;

            if (tmp.a < 0)
            {
                tmp.a = 0;

                FadeImg.color = tmp;
                fadeSR.color = tmp;

                Fading = false;

                // Only FadeIn hides the UI overlay; FadeOut leaves it active and opaque so the
                // screen stays covered until a later FadeIn.
                FadeImg.gameObject.SetActive(false);

                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public bool Fading;
    public IEnumerator FadeOut(float timeS)
    {
        FadeImg.gameObject.SetActive(true);
        Fading = true;

        SpriteRenderer fadeSR = Fade.GetComponent<SpriteRenderer>();

        Color tmp = Fade.GetComponent<SpriteRenderer>().color;

        tmp.a = 0;
        fadeSR.color = tmp;
        FadeImg.color = tmp;

        float Timer = 0;

        while (true)
        {
            // Timer grows by the frame's share of timeS; with timeS 0.5 and a 0.02-second frame it
            // gains 0.04, about 26 frames to pass 1.
            Timer += Time.deltaTime / timeS;

            tmp.a = Timer;
            fadeSR.color = tmp;
            FadeImg.color = tmp;

            if (tmp.a > 1)
            {

                // The overshoot above 1 is clamped so the overlay ends exactly opaque.
                tmp.a = 1;
                fadeSR.color = tmp;
                FadeImg.color = tmp;

                Fading = false;

                yield break;
            }
            yield return 0;
        }
    }

    public bool debugModeOn;

    public void ChangePlayerArea(Vector2 movePosition, Vector2 targetPosi, string SceneName = "", GameObject ReferObj = null, string Dir = "")
    {
        // 만약 인덱스가 있으면 , 인덱스의 world를 넣어준다
        if (ReferObj != null)
        {
            // A reference object overrides the passed target position with its world position,
            // drawn as a Vector2.
            targetPosi = ReferObj.transform.position;
        }

        StartCoroutine(IntoLoad(movePosition, targetPosi, SceneName,Dir));
    }

    public IEnumerator ChangePlayerAreaC( Vector2 movePosition, Vector2 targetPosi, string SceneName = "", GameObject ReferObj = null)
    {
        // 만약 인덱스가 있으면 , 인덱스의 world를 넣어준다
        if (ReferObj != null)
        {
            targetPosi = ReferObj.transform.position;
        }

        // Unlike ChangePlayerArea, this version lets callers wait for the whole transition, but
        // always passes no facing direction.
        yield return StartCoroutine(IntoLoad(movePosition, targetPosi, SceneName,string.Empty));
    }

    [System.Serializable]
    public struct StartingInfo
    {
        public Vector3 StartCameraPosition;
        public Vector3 StartPlayerPosition;

        public string startingSceneName;
    }
    [SerializeField]
    StartingInfo startingInfo;

    IEnumerator FirstLoad()
    {
        MapChanging = true;

        // Mirrors the start of IntoLoad but without a fade, and always loads the scene named
        // FirstRoom with the loading bar hidden.
        ButtonManager.GetInstance.LockMapTouch();

        if (!ObjectManager.GetInstance.itemMenuPannel.activeSelf)
        {
            ObjectManager.GetInstance.SetItemMenuActive(true);
        }
        // 플레이어 활성화
        if (!Player.activeSelf)
        {
            Player.SetActive(true);
        }
        // The player is placed at the serialized start position before the scene load begins.
        Player.transform.position = startingInfo.StartPlayerPosition;

        CameraFollow = true;

        yield return StartCoroutine(IE_NextLoadLevel("FirstRoom", false));

        yield return null;
        MapChanging = false;
    }

    IEnumerator IntoLoad(Vector2 OutputPosition, Vector2 targetPosi, string SceneName, string Dir = "")
    {
        MapChanging = true;

        ButtonManager.GetInstance.LockMapTouch();

        ActionListener PA = Player.GetComponent<ActionListener>();
        // A zero vector means no walk-out; any other vector starts the move without waiting, so it
        // plays while the screen fades.
        if (OutputPosition != new Vector2(0, 0))
        {
            // 밖으로 나가는 동선
            PA.StartCoroutine(PA.MoveByC(OutputPosition, 64, "Auto"));
        }

        // The screen is fully covered before the player is moved, so the jump to targetPosi is
        // hidden.
        yield return StartCoroutine(FadeOut(0.5f));

        if (!ObjectManager.GetInstance.itemMenuPannel.activeSelf)
        {
            ObjectManager.GetInstance.SetItemMenuActive(true);
        }

        // 플레이어 활성화
        if (!Player.activeSelf)
        {
            Player.SetActive(true);
        }
        Player.transform.position = targetPosi;

        // 플레이어가 움직이고 있을 시 끊어준다
        if (PA.isActing)
        {
            // Sets a flag on the player's action component so an unfinished walk-out, or any other
            // move, does not continue past the transition.
            PA.BreakMove = true;
        }
        // An empty scene name moves the player within the current scene without loading anything.
        if (SceneName != string.Empty)
        {
            yield return StartCoroutine(IE_NextLoadLevel(SceneName));
        }
        // The camera snaps to the player at z -10 only if following was already on; CameraFollow
        // is then switched on for every later transition.
        if (CameraFollow)
        {
            var tmp = Player.transform.position;
            tmp.z = -10;
            Camera.main.transform.position = tmp;
        }
        CameraFollow = true;

        MapChanging = false;
        // Input is unlocked before the active-scene check and before the fade in, so touch may be
        // possible while the screen is still white.
        ButtonManager.GetInstance.UnLockMapTouch();

        Player.GetComponent<PlayerAction>().isCol = false;

        if (SceneName != string.Empty)
        {
            // Polls once per frame until the active scene's name equals SceneName, printing the
            // current name while it differs.
            while (true)
            {
                if (SceneManager.GetActiveScene().name != SceneName)
                {
                    print(SceneManager.GetActiveScene().name);
                    yield return null;
                }
                else
                {
                    break;
                }
            }
        }

        if (Dir != string.Empty)
        {
            Player.GetComponent<ActionListener>().ChangeDirByString(Dir);
        }
        // Started without yield, so IntoLoad finishes and MapChanging is already false while the
        // 0.5-second fade in still runs.
        StartCoroutine(FadeIn(0.5f));
    }

    // 허약자 생겼을 시에 하얀색 상태이상 ㅋㅋ
    public void blankEXE(SpriteRenderer sr, blankValue[] blank)
    {
        StartCoroutine(blankC(sr, blank));
    }
    public IEnumerator blankC(SpriteRenderer sr, blankValue[] blank)
    {
        // The GameObject is kept separately so the Unity null check below detects a destroyed
        // renderer between steps.
        GameObject srO = sr.gameObject;

        Material tmpMaterial = sr.material;
        Color tmpColor = sr.color;
        // The original material and colour are stored first and restored only if the object
        // survives every step.
        sr.material = white;

        for (int i = 0; i < blank.Length; i++)
        {
            if (!srO)
            {
                yield break;
            }

            // Each blankValue sets the colour for its time in seconds; for example two entries of
            // 0.1 seconds flash for 0.2 seconds in total.
            sr.color = blank[i].color;
            yield return new WaitForSeconds(blank[i].time);
        }

        if (!srO)
        {
            yield break;
        }

        sr.color = tmpColor;
        sr.material = tmpMaterial;
    }

    public void SetCameraPosition10(Vector3 targetPosition)
    {
        // The given z is replaced by -10 before the camera is moved.
        targetPosition.z = -10;

        CameraTrf.position = targetPosition;
    }

    public void setCameraPosition(Vector3 targetPosition)
    {
        CameraTrf.position = targetPosition;
    }

    #region TimeAttackMode

    public void setIsTimeAttackMode(bool value)
    {
        // Turning the mode on also disables auto-save; turning it off leaves isAutoSave as it is.
        if (value == true)
            ObjectManager.GetInstance.isAutoSave = false;

        isTimeAttackMode = value;
    }
    public bool getIsTimeAttackMode()
    {
        return this.isTimeAttackMode;
    }


    [SerializeField]
    private Text timeAttackText;
    [SerializeField]
    private bool isTimeAttackMode;
    float timeAttackStartTime;
    float timeAttackTimer;
    float loadingTime;
    Coroutine timeAttackCor;
    public void SetTimeAttackMode()
    {
        isTimeAttackMode = true;
        // Real time since startup is used so the stopwatch measures wall-clock time rather than
        // scaled game time.
        timeAttackStartTime = Time.realtimeSinceStartup;
        loadingTime = 0; // 로딩 시간을 저장할 변수 초기화

        // 시간을 계산하기 위한 간단한 코루틴 실행
        timeAttackCor = StartCoroutine(TimeAttackModing());
    }

    public void TimeAttackModeOff()
    {
        // The coroutine is stopped and the elapsed time reported as a score only while the mode
        // flag is set.
        if (isTimeAttackMode)
        {
            StopCoroutine(timeAttackCor);
            TestManager.GetInstance.AddScore(timeAttackTimer);
        }
    }


    string tmpF;
    IEnumerator TimeAttackModing()
    {
        TestManager myTestManager = TestManager.GetInstance;
        timeAttackText.gameObject.SetActive(true);

        while (true)
        {
            if (MapChanging)
            {
                // Frame time spent while MapChanging is true is summed and subtracted from the
                // stopwatch.
                loadingTime += Time.deltaTime; // 로딩 시간 기록
            }

            // 현재 시간을 구하고 초기 값과 로딩 시간을 뺀 결과를 스탑워치에 저장
            timeAttackTimer = Time.realtimeSinceStartup - timeAttackStartTime - loadingTime;


            // 소수점 둘째자리까지 표시하는 문자열로 변환
            tmpF = myTestManager.FloatToTime(timeAttackTimer);

            // 결과 표시
            timeAttackText.text = tmpF;

            yield return 0;
        }
    }

    #endregion TimeAttackMode
}
