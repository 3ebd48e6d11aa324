/*
 * Moves one animal piece across the FrameRace grid as a coroutine. Each step tweens the piece one
 * cell, then checkTile inspects the new cell: an empty cell continues straight, an arrow turns the
 * piece, food it may eat is consumed and passed, and a finish or anything else stops it.
 * Speech-bubble states show the outcome. Reset stops the coroutine, returns the piece to firstPosi
 * and restores eaten traps, and the frame calls it before each new setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FrameRacePiece : MonoBehaviour {
    [SerializeField]
    FrameRace myFrame;
    [SerializeField]
    Transform myTRF;

    public float dur = 1f;
    public intTWO firstPosi;
    public intTWO myPosi;

    public string AnimalName;
    public string toEat;
    public int toEatCount;

    public List<FrameRaceTrap> eatAlreadys = new List<FrameRaceTrap> { };

    public enum SBState
    {
        CantEat,
        Question,
        Smile,
        StillHungry,
        /// <summary>
        /// The value 9 keeps None clear of the bubble indices 0 to 3 that SBOn and SBOff use into
        /// SBstatesGO.
        /// </summary>
        None = 9
    }
    public SBState lastState;
    public float SBDur = 0.5f;
    public GameObject SBFrame;
    public GameObject[] SBstatesGO;

    float gap; 

    public IEnumerator MyGo;
    bool isGoing = false;

    /// <summary>
    /// Holds the running Go coroutine so Reset can stop that exact instance.
    /// </summary>
    IEnumerator ieGo;
	void Start () {
        myPosi = firstPosi;
        transform.localPosition = myFrame.intTWOTolocalPosi(myPosi);

        lastState = SBState.None;
        gap = myFrame.loadGap;
	}

    public void go(FourDir initDir)
    {
        ieGo = Go(initDir);
        StartCoroutine(ieGo);
    }

    /// <summary>
    /// Restores every trap eaten this run to its original sprite and uneaten state, emptying the
    /// list from the front.
    /// </summary>
    public void setEmpty()
    {
        int count = eatAlreadys.Count;
        for (int i = 0; i < count; i++)
        {
            eatAlreadys[0].SetOrigin();
            eatAlreadys.RemoveAt(0);
        }
    }

    Tween myTween;
    /// <summary>
    /// The isGoing guard skips stopping when no run is active, and ieGo may still be null then.
    /// Kill(true) completes the tween before the position is overwritten. The food count refills to
    /// 7, not to the inspector value.
    /// </summary>
    public void Reset()
    {
        if (isGoing)
        {
            StopCoroutine(ieGo);
            myTween.Kill(true);
            isGoing = false;
        }

        myPosi = firstPosi;
        transform.localPosition = myFrame.intTWOTolocalPosi(myPosi);

        setEmpty();

        SBOff(lastState);

        toEatCount = 7;
    }

    public void End()
    {
        if (isGoing)
            isGoing = false;
    }

    /// <summary>
    /// The first step always moves one cell in initDir without inspecting the start cell. myPosi
    /// changes before each relative tween of dir × gap, so the grid cell and the motion stay in
    /// step.
    /// </summary>
    public IEnumerator Go(FourDir initDir)
    {
        // 조각이 한번도 이동한적 없으면 dir에 초기설정한 방향으로 이동시킴
        isGoing = true;
        FourDir myDir = initDir;
        Vector3 goingv3 = new Vector3(0, 0, 0);

        myPosi.plus(myFrame.myDirInfo[myFrame.dirToInt.Value[initDir]].toPlus);
        goingv3 = myFrame.myDirInfo[myFrame.dirToInt.Value[initDir]].toPlus.trV3();
        goingv3 *= gap;
        myTween = myTRF.DOMove(goingv3, dur).SetRelative().SetEase(Ease.Linear);
        yield return myTween.WaitForCompletion();
        while (true)
        {
            // checkTile returns one of three types: bool, FourDir or FrameRaceTrap. An off-grid
            // result comes only after the piece has already moved one cell past the edge.
            object checker = checkTile();
            if (checker.GetType() == typeof(bool))
            {
                if ((bool)checker == true)
                {
                    // true 는 움직임
                    myPosi.plus(myFrame.myDirInfo[myFrame.dirToInt.Value[initDir]].toPlus);
                    goingv3 = myFrame.myDirInfo[myFrame.dirToInt.Value[initDir]].toPlus.trV3();
                    goingv3 *= gap;
                    myTween = myTRF.DOMove(goingv3, dur).SetRelative().SetEase(Ease.Linear);
                    yield return myTween.WaitForCompletion();
                }
                else
                {
                    // false 는 범위를 벗어난 경우
                    SBOn(SBState.Question);
                    End();
                    yield break;
                }
            }
            else if (checker.GetType() == typeof(FourDir))
            {
                // An arrow replaces initDir, so all later straight steps follow the new direction.
                initDir = (FourDir)checker;
                myPosi.plus(myFrame.myDirInfo[myFrame.dirToInt.Value[initDir]].toPlus);
                goingv3 = myFrame.myDirInfo[myFrame.dirToInt.Value[initDir]].toPlus.trV3();
                goingv3 *= gap;
                myTween = myTRF.DOMove(goingv3, dur).SetRelative().SetEase(Ease.Linear);
                yield return myTween.WaitForCompletion();
            }
            else if (checker.GetType() == typeof(FrameRaceTrap))
            {
                FrameRaceTrap tmpTile = (FrameRaceTrap)checker;
                // On a finish, the matching animal shows Smile and reports to CheckEnd only when
                // toEatCount is 0, otherwise StillHungry. Any other animal's finish shows
                // Question. The run ends in every case.
                if (tmpTile.myName == "Finish")
                {
                    if (tmpTile.FinishTag == AnimalName)
                    {
                        if (toEatCount == 0)
                        {
                            SBOn(SBState.Smile);
                            myFrame.CheckEnd();
                        }
                        else
                        {
                            SBOn(SBState.StillHungry);
                        }
                    }
                    else
                    {
                        SBOn(SBState.Question);
                    }
                    End();
                    yield break;
                }
                else if (tmpTile.myName == toEat)
                {
                    // Already-eaten food is passed without counting it again, so each trap counts
                    // once per run.
                    if (!tmpTile.isEat)
                    {
                        toEatCount--;
                        tmpTile.SetEat();
                        eatAlreadys.Add(tmpTile);
                        myFrame.instHeart(myTRF);
                        SoundManager.GetInstance.RegionSoundFSM.SendEvent(AnimalName);
                    }

                    myPosi.plus(myFrame.myDirInfo[myFrame.dirToInt.Value[initDir]].toPlus);
                    goingv3 = myFrame.myDirInfo[myFrame.dirToInt.Value[initDir]].toPlus.trV3();
                    goingv3 *= gap;
                    myTween = myTRF.DOMove(goingv3, dur).SetRelative().SetEase(Ease.Linear);
                    yield return myTween.WaitForCompletion();
                }
                else
                {
                    // 안잡아 먹으면 멈춤
                    SBOn(SBState.CantEat);
                    End();
                    yield break;
                }
            }
        }
    }
    
    /// <summary>
    /// Clears the previous bubble state first, so only one state object is active at a time.
    /// </summary>
    public void SBOn(SBState stt)
    {
        if (lastState != SBState.None)
            SBOff(lastState);
        
        SBFrame.SetActive(true);
        SBstatesGO[(int)stt].SetActive(true);
        lastState = stt;
    }

    /// <summary>
    /// Acts only while some state is shown, and resets lastState to None.
    /// </summary>
    public void SBOff(SBState stt)
    {
        if (lastState != SBState.None)
        {
            SBFrame.SetActive(false);
            SBstatesGO[(int)stt].SetActive(false);
            lastState = SBState.None;
        }
    }

    /// <summary>
    /// Shows the bubble and the given state for SBDur seconds, then hides both, without changing
    /// lastState.
    /// </summary>
    IEnumerator SBOnOff(SBState stt)
    {
        SBFrame.SetActive(true);
        SBstatesGO[(int)stt].SetActive(true);
        yield return new WaitForSeconds(SBDur);
        SBFrame.SetActive(false);
        SBstatesGO[(int)stt].SetActive(false);
        yield break;
    }

    /// <summary>
    /// Bounds are checked first, then placed arrows, then traps. An arrow is hidden the first time
    /// any piece reaches it, and a hidden arrow reads as empty. So if the dog turns on an arrow,
    /// the cat later passes over that cell straight, until setStartPoint shows the arrows again.
    /// </summary>
    public object checkTile()
    {
        object _returnObject;

        if (myPosi.int1 >= myFrame.Xlength || myPosi.int2 >= myFrame.Ylength || myPosi.int1 < 0 || myPosi.int2 < 0)
        {
            _returnObject = false;
            return _returnObject;
        }

        if (myFrame.addContents.ContainsKey(myPosi))
        {
            if (myFrame.addContents[myPosi].isHide)
            {
                _returnObject = true;
                return _returnObject;
            }
            else
            {
                myFrame.addContents[myPosi].SetHide();
                _returnObject = myFrame.addContents[myPosi].myDIr;
                return _returnObject;
            }
        }
        else if (myFrame.speTiles.Value.ContainsKey(myPosi))
        {
            _returnObject = myFrame.speTiles.Value[myPosi];
            return _returnObject;
        }

        _returnObject = true;
        return _returnObject;
    }
}
