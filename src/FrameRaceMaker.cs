/*
 * Runs a grid puzzle: the player places arrow tiles, then a dog piece and a cat piece walk the
 * grid and must each reach their own finish. In SettingMode, a click on a grid cell that holds no
 * trap adds an arrow of the selected direction, or removes the arrow already there. Each direction
 * has its own remaining count. Arrow objects come from a pool, and every change is saved under
 * indexed keys and reloaded on Start. Play locks the setup and starts both pieces. Each correct
 * finish calls CheckEnd, and the second call marks the puzzle cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using FullInspector;
using DG.Tweening;
using TMPro;

public enum FourDir
{
    Up,
    Down,
    Left,
    Right
}

/// <summary>
/// Grid cell coordinates, used as dictionary keys. The default struct equality compares int1 and
/// int2, so cells with the same coordinates match.
/// </summary>
[System.Serializable]
public struct intTWO
{
    public int int1;
    public int int2;

    /// <summary>
    /// Mutates in place, so it must be called on a field or variable, such as a piece's myPosi, not
    /// on a returned copy.
    /// </summary>
    public void plus(intTWO toPlus)
    {
        this.int1 += toPlus.int1;
        this.int2 += toPlus.int2;
    }

    public Vector3 trV3()
    {
        return new Vector3(this.int1, this.int2, 0);
    }
}

[System.Serializable] public class specialTiles : fiValue<Dictionary<intTWO, FrameRaceTrap>> { }
[System.Serializable] public class DirToInt : fiValue<Dictionary<FourDir, int>> { }
public class FrameRace : SLobject {
    public enum RaceGameState
    {
        SettingMode,
        PlayMode,
        ClearMode
    }

    [System.Serializable]
    public struct dirInfo
    {
        public string name;
        public FourDir myDir;
        public Transform dirTrf;
        public Sprite mySprite;
        public intTWO toPlus;
    }

    public dirInfo[] myDirInfo;
    /// <summary>
    /// Maps each direction to the shared index used in myDirInfo, remainArrow and remainArrowText.
    /// </summary>
    public DirToInt dirToInt;
    public specialTiles speTiles;
    public RaceGameState myGameState;

    public float loadGap = 19f;

    public bool isClear = false;
    [SerializeField]
    PlayMakerFSM particleFSM;

    public int Xlength = 8;
    public int Ylength = 7;

    public Vector2 x0y0 = new Vector2(-67, -45);
    /// <summary>
    /// The lower-left corner of cell (0,0), 10 units left of and below the cell's center at x0y0.
    /// </summary>
    public Vector2 EGposi = new Vector2(-77, -55);

    public FourDir ToSetDIr;

    [SerializeField]
    Transform buttonUI;

    [SerializeField]
    FrameRacePiece DogPiece;
    [SerializeField]
    FrameRacePiece CatPiece;

    /// <summary>
    /// Cell-to-arrow map for placed arrows. pushedTile holds the same tiles in placement order, and
    /// pool holds the unused ones.
    /// </summary>
    public Dictionary<intTWO, FrameRaceTile> addContents = new Dictionary<intTWO, FrameRaceTile>();

    public List<FrameRaceTile> pushedTile = new List<FrameRaceTile>();
    public List<FrameRaceTile> pool = new List<FrameRaceTile>();

    /// <summary>
    /// The saved flag makes Start send ClearAlready instead of Clear on later loads.
    /// </summary>
    public void setClear()
    {
        isClear = true;
        this.easySave(isClear, "isClear");
        particleFSM.SendEvent("Clear");
    }
    void Start()
    {
        setDirState(FourDir.Up);
        LoadAll();
        setAllText();

        if(isClear)
        {
            particleFSM.SendEvent("ClearAlready");
        }
    }

    /// <summary>
    /// Stopping resets the pieces, hearts and hidden arrows, so a frame disabled mid-run comes back
    /// in setting mode.
    /// </summary>
    void OnDisable()
    {
        if (myGameState == RaceGameState.PlayMode)
        {
            Stop();
        }
    }

    public void setStartPoint()
    {
        DogPiece.Reset();
        CatPiece.Reset();
        heartListClear();
        SetAllTileAppear();
    }

    /// <summary>
    /// checkCount is reset here, so CheckEnd needs two finishes within a single run.
    /// </summary>
    public void Play()
    {
        checkCount = 0;
        myGameState = RaceGameState.PlayMode;
        CatPiece.go(FourDir.Left);
        DogPiece.go(FourDir.Right);
        Lock();
    }

    public void Stop()
    {
        setStartPoint();
        myGameState = RaceGameState.SettingMode;
        UnLock();
    }

    [SerializeField]
    GameObject PlayButton;

    [SerializeField]
    GameObject StopButton;

    public BoxCollider2D[] LockObjects;

    bool isLock = false;

    /// <summary>
    /// Disables every lock collider and swaps the Play button for the Stop button. UnLock does the
    /// reverse.
    /// </summary>
    public void Lock()
    {
        isLock = true;
        for (int i = 0; i < LockObjects.Length;i++){
            LockObjects[i].enabled = false;
        }
        PlayButton.SetActive(false);
        StopButton.SetActive(true);
    }

    public void UnLock()
    {
        isLock = false;
        for (int i = 0; i < LockObjects.Length; i++)
        {
            LockObjects[i].enabled = true;
        }
        PlayButton.SetActive(true);
        StopButton.SetActive(false);
    }



    void Update()
    {
        switch (myGameState)
        {
            case RaceGameState.SettingMode:
                if (Input.GetMouseButtonDown(0))
                {
                    // Subtracting the frame's position gives the offset that localPToIntTWO
                    // measures against x0y0 and EGposi.
                    Vector3 V3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    V3.z = transform.position.z;
                    V3 -= transform.position;

                    intTWO tmpITW = localPToIntTWO(V3);

                    // Clicks outside the grid, where a coordinate is -1, and clicks on trap cells
                    // are ignored.
                    if (tmpITW.int1 != -1 && tmpITW.int2 != -1 && !speTiles.Value.ContainsKey(tmpITW))
                    {
                        if (addContents.ContainsKey(tmpITW))
                        {
                            RemoveTile(tmpITW);
                        }
                        else // addContents 에 해당 id 가 없는 경우
                        {
                            AddTile(ToSetDIr, tmpITW);
                        }

                    }
                }

                break;

            case RaceGameState.PlayMode:
                break;
            case RaceGameState.ClearMode:

                break;
        }
    }

    #region ArrowPut
    /// <summary>
    /// Cell (2,3) with x0y0 (-67,-45) and gap 19 becomes (-67 + 38, -45 + 57) = (-29, 12).
    /// </summary>
    public Vector3 intTWOTolocalPosi(intTWO it)
    {
        Vector3 _returnV3 = new Vector3(0,0,0);
        _returnV3.x = x0y0.x + loadGap * it.int1;
        _returnV3.y = x0y0.y + loadGap * it.int2;
        return _returnV3;
    }

    /// <summary>
    /// The inverse of intTWOTolocalPosi. For (-29,12), tx = 48 and ty = 67; dividing by 19 and
    /// truncating gives (2,3). If either offset is not positive, both coordinates stay -1. A
    /// coordinate past Xlength or Ylength stays -1 alone.
    /// </summary>
    public intTWO localPToIntTWO(Vector3 V3)
    {
        intTWO _returnITW = new intTWO();
        _returnITW.int1 = -1;
        _returnITW.int2 = -1;

        float tx = V3.x - EGposi.x;
        float ty = V3.y - EGposi.y;

        if (tx > 0 && ty > 0)
        {
            tx /= loadGap;
            if (tx < Xlength)
            {
                _returnITW.int1 = (int)tx;
            }
            ty /= loadGap;
            if (ty < Ylength)
            {
                _returnITW.int2 = (int)ty;
            }
        }
        return _returnITW;
    }

    public int[] remainArrow;

    public TextMeshPro[] remainArrowText;

    public void setDirState(FourDir state)
    {
        ToSetDIr = state;
        buttonUI.localPosition = myDirInfo[dirToInt.Value[state]].dirTrf.localPosition;
    }

    int checkCount = 0;

    /// <summary>
    /// Each piece calls this when it reaches its own finish with nothing left to eat. Only the
    /// second call clears the puzzle.
    /// </summary>
    public void CheckEnd()
    {
        checkCount++;
        if (checkCount == 2)
        {
            setClear();
        }
    }

    /// <summary>
    /// The arrow count is taken before pooling, so a direction with 0 remaining adds nothing.
    /// Loading also consumes counts but skips AddCount and saving, since AddCount was already
    /// loaded.
    /// </summary>
    public void AddTile(FourDir Dir, intTWO toSetPosi, bool loading = false)
    {
        if (arrowUse(Dir))
        {
            FrameRaceTile tmp = PopRaceTile();
            addContents.Add(toSetPosi, tmp);

            tmp.GO.SetActive(true);
            tmp.myTRF.localPosition = intTWOTolocalPosi(toSetPosi);
            tmp.myRender.sprite = myDirInfo[dirToInt.Value[Dir]].mySprite;
            tmp.myDIr = Dir;
            tmp.myIntTWO = toSetPosi;
            if (!loading)
            {
                AddCount++;
                SaveAll();
            }
        }
    }

    public int AddCount = 0;

    public void RemoveTile(intTWO toRemovePosi, bool doSave = true)
    {
        FrameRaceTile tmp;
        tmp = addContents[toRemovePosi];
        int DirInt = dirToInt.Value[tmp.myDIr];
        // The += writes the incremented count into the array, and setRemainArrow then stores the
        // same value and refreshes the label.
        setRemainArrow(DirInt, remainArrow[DirInt] += 1);
        tmp.GO.SetActive(false);
        PushRaceTile(tmp);
        addContents.Remove(toRemovePosi);
        AddCount--;
        if (doSave)
        {
            SaveAll();
        }
    }

    public void RemoveAll()
    {
        int count = pushedTile.Count;
        for(int i = 0; i < count; i++)
        {
            // RemoveTile pushes the tile back to the pool, which removes it from pushedTile, so
            // index 0 is always the next one. The loop saves once at the end.
            RemoveTile(pushedTile[0].myIntTWO,false);
        }
        SaveAll();
    }

    /// <summary>
    /// Takes the first pooled tile. The pool must not be empty when a count allows another arrow.
    /// </summary>
    public FrameRaceTile PopRaceTile()
    {
        FrameRaceTile tmp = pool[0];
        pool.RemoveAt(0);
        pushedTile.Add(tmp);
        return tmp;
    }
    public void PushRaceTile(FrameRaceTile willPush)
    {
        pushedTile.Remove(willPush);
        pool.Add(willPush);
    }

    /// <summary>
    /// Decrements that direction's remaining count and reports true only while it is above zero.
    /// </summary>
    public bool arrowUse(FourDir arrowDir)
    {
        int DirInt = dirToInt.Value[arrowDir];
        if (0 < remainArrow[DirInt])
        {
            setRemainArrow(DirInt, remainArrow[DirInt] -= 1);
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    public void SetAllTileAppear()
    {
        int count = pushedTile.Count;
        for(int i = 0; i < count; i++)
        {
            pushedTile[i].SetAppear();
        }
    }

    public GameObject heartPrefab;
    public List<FrameRaceHeart> heartLists;
    /// <summary>
    /// The heart is parented to the frame and copies the given transform's local position.
    /// </summary>
    public void instHeart(Transform GenTrf)
    {
        GameObject tmp = Instantiate(heartPrefab);
        FrameRaceHeart tmpFRH = tmp.GetComponent<FrameRaceHeart>();
        tmpFRH.myTrf.parent = this.transform;
        tmpFRH.transform.localPosition = GenTrf.localPosition;
        heartLists.Add(tmpFRH);
        tmp.SetActive(true);
    }
    public void heartListClear()
    {
        int heartCount = heartLists.Count;
        for (int i = 0; i < heartCount; i++)
        {
            GameObject tmp;
            tmp = heartLists[0].gameObject;
            heartLists.RemoveAt(0);
            Destroy(tmp);
        }
    }

    public void setRemainArrow(int DirInt, int N)
    {
        remainArrow[DirInt] = N;
        remainArrowText[DirInt].SetText(N + string.Empty);
    }

    public void setAllText()
    {
        for(int i = 0; i < remainArrow.Length;i++)
        {
            setRemainArrow(i, remainArrow[i]);
        }
    }

    /// <summary>
    /// Tile i is stored under Tile[i] keys as its direction index and coordinates. SaveAll writes
    /// entries 0 to AddCount-1 of pushedTile, and loading reads the same range.
    /// </summary>
    public void SaveTileInfo(int i)
    {
        this.easySave(dirToInt.Value[pushedTile[i].myDIr], "Tile[" + i + "].ArrowDirInt");
        this.easySave(pushedTile[i].myIntTWO.int1, "Tile[" + i + "].int1");
        this.easySave(pushedTile[i].myIntTWO.int2, "Tile[" + i + "].int2");
    }

    public void LoadTileInfo(int i)
    {
        int ADI = 0;
        intTWO ITW = new intTWO();
        ITW.int1 = -1;
        ITW.int2 = -1;
        this.easyLoad(ref ADI, "Tile["+i+"].ArrowDirInt");
        this.easyLoad(ref ITW.int1, "Tile[" + i + "].int1");
        this.easyLoad(ref ITW.int2, "Tile[" + i + "].int2");
        // The saved index is turned back into a direction through myDirInfo, so myDirInfo[n].myDir
        // must be the direction that dirToInt maps to n.
        AddTile(myDirInfo[ADI].myDir, ITW, true);
    }

    public void SaveAll()
    {
        this.easySave(AddCount, "AddCount");
        for (int i = 0; i < AddCount; i++)
        {
            SaveTileInfo(i);
        }
    }

    public void LoadAll()
    {
        this.easyLoad(ref isClear, "isClear");
        this.easyLoad(ref AddCount, "AddCount");
        for (int i = 0; i < AddCount; i++)
        {
            LoadTileInfo(i);
        }
    }
}
