/*
 * Spawns pooled Sakura particles at random spots around the camera. setManagerOn caches the camera
 * and sizes the spawn box from its orthographic view. It then starts DoGenSakura, which calls
 * SetSakura3 every TimeGap seconds. Particles come from sleepPoolList or are newly instantiated,
 * and each Sakura returns itself through sleepPool after fading. Start calls setManagerOn with the
 * main camera, and each extra call starts one more spawn loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SakuraManager : MonoBehaviour
{
    #region SpriteAndColor
    [System.Serializable]
    public struct fallingObjectInfo
    {
        public Sprite basicSprite;
        public bool isHaveAnim;
        public RuntimeAnimatorController animController;
        public Color[] Colors;
        public string[] AnimTriggers;
    }

    public fallingObjectInfo[] fallingDatas;
    /// <summary>
    /// This class never assigns the index, so whatever value it holds when a Sakura is enabled
    /// picks that particle's fallingDatas entry.
    /// </summary>
    public int toGenInfoIndex;
    #endregion

    [SerializeField]
    private float TimeGap;

    #region SakuraPrefabVaribles

    [System.Serializable]
    public struct SakuraGenRange
    {
        public float X;
        public float Yplus;
        public float Yminus;
        public float Xplus;
        public float Xminus;
        public float Y;

    }
    [SerializeField]
    public SakuraGenRange sakuraGenRange;

    public GameObject sakuraPrefab;
    #endregion

    #region CameraVaribles

    private Vector2 CameraBoxXY;
    private Vector2 CameraSize;

    private Vector2 genBox;

    #endregion

    #region Clone
    private Camera myCam;
    #endregion

    #region setNize
    //카메라 바운더리 안에서 움직이면서 눈내리는 코딩
    public float moveSpeed = 50;
    public float moveTime = 3;
    #endregion

    float boxFixer = 1.5f;

    void Start()
    {
        setManagerOn(Camera.main.gameObject);
    }

    public void setManagerOn(GameObject targetCamera)
    {
        myCam = targetCamera.GetComponent<Camera>();
        SetBox();
        SetRange();
        StartCoroutine(DoGenSakura());

    }

    void SetBox()
    {
        // orthographicSize is half the view height, so CameraSize is the half-extent. For example,
        // 1920x1080 at size 5 gives (8.89, 5), and genBox becomes (13.33, 7.5).
        var cameraWidthDividerHeight = (float)myCam.pixelWidth / myCam.pixelHeight;
        CameraSize = new Vector2(myCam.orthographicSize * cameraWidthDividerHeight, myCam.orthographicSize);
        genBox = CameraSize * boxFixer;
    }

    void SetRange()
    {
        // Y is 4 units above the top edge, and x runs from the left edge to three half-widths
        // right. All values are measured from the origin, not from the camera's position.
        sakuraGenRange.Y = CameraSize.y + 4;
        sakuraGenRange.Xminus = -CameraSize.x;
        sakuraGenRange.Xplus = CameraSize.x * 3;
    }

    void FixedUpdate()
    {
        // CameraBoxXY is this object's position minus the view half-extent, recomputed each
        // physics step.
        CameraBoxXY = new Vector2(this.transform.position.x, this.transform.position.y) - CameraSize;
    }

    IEnumerator DoGenSakura()
    {
        // TimeGap is read once here, so later changes do not affect a running loop.
        WaitForSeconds gap = new WaitForSeconds(TimeGap);

        while (true)
        {
            SetSakura3();
            yield return gap;
        }
    }

    IEnumerator moveCam()
    {
        // Each component is drawn from -1 to 1, so the drift speed varies up to about 1.41 times
        // moveSpeed. A new direction is drawn every moveTime seconds.
        var X = Random.Range(-1f, 1f);
        var Y = Random.Range(-1f, 1f);
        Vector3 movePosi = new Vector3(X, Y, 0);
        float moveTimer = 0;
        while (true)
        {
            this.transform.position += movePosi * moveSpeed * Time.fixedDeltaTime;
            moveTimer += Time.fixedDeltaTime;
            if (moveTimer >= moveTime)
            {
                X = Random.Range(-1f, 1f);
                Y = Random.Range(-1f, 1f);
                movePosi = new Vector3(X, Y, 0);
                moveTimer = 0;
            }
            yield return new WaitForFixedUpdate();
        }
    }
    public void SetSakura()
    {
        var RandomPosiY = Random.Range(sakuraGenRange.Yminus, sakuraGenRange.Yplus);

        // This creates a new instance and bypasses the pool.
        var SkrPrf = GameObject.Instantiate(sakuraPrefab);
        SkrPrf.transform.position = new Vector3(sakuraGenRange.X, RandomPosiY);
    }

    public void SetSakura2()
    {
        var RandomPosiY = Random.Range(sakuraGenRange.Xminus, sakuraGenRange.Xplus);
        GameObject SkrPrf = GetAcitvePool();
        SkrPrf.transform.position = new Vector3(RandomPosiY, sakuraGenRange.Y);
        SkrPrf.SetActive(true);
    }

    public void SetSakura3()
    {
        // The box is 1.5 times the half-extent on each side, so some spawns land outside the
        // visible area.
        var Xposi = Random.Range(-genBox.x, genBox.x);
        var Yposi = Random.Range(-genBox.y, genBox.y);
        GameObject SkrPrf = GetAcitvePool();
        // The particle is parented to the camera so the offset is set in camera space, 10 units in
        // front of it. It is then unparented, keeping its world position, so it falls without
        // following the camera.
        SkrPrf.transform.parent = myCam.transform;
        SkrPrf.transform.localPosition = new Vector3(Xposi, Yposi, 10);
        SkrPrf.transform.parent = null;
        SkrPrf.SetActive(true);

    }

    List<GameObject> sleepPoolList = new List<GameObject>();

    /// <summary>
    /// Reuses sleeping objects first-in first-out and instantiates when none are free. The pool
    /// grows as needed and never shrinks.
    /// </summary>
    public GameObject GetAcitvePool()
    {
        //이용할 수 있는 오브젝트가 없음
        if (sleepPoolList.Count == 0)
        {
            //오브젝트를 생성함
            var tmp = GameObject.Instantiate(sakuraPrefab);
            return tmp;
        }
        else //이용할 수 있는게 잇음
        {
            var actPrf = sleepPoolList[0];
            sleepPoolList.RemoveAt(0);
            return actPrf;
        }
    }

    //풀에 넣아 잠자게 하는 코드
    public void sleepPool(GameObject poolObj)
    {
        poolObj.SetActive(false);
        sleepPoolList.Add(poolObj);
    }

}
