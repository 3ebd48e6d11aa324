/*
 * Tints a rectangular coloured trail from a stored pattern and drives a car that laps it forever.
 * On Awake, a saved pattern is loaded, or a new shuffled one is made and saved, and each trail
 * segment is coloured from it. TrailLoad grows the four edge masks one after another while CarLoop
 * moves the car, then sends "Next" to the FSM; clearAlready shows every mask at full size at once.
 * Start scales all leg and corner durations by whatS.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Trail : SLobject
{
    /// <summary>
    /// Index i picks the dirColors entry for trailSprites[i], so the array must be at least as long
    /// as trailSprites.
    /// </summary>
    public int[] solutionRGBPattern;

    [SerializeField] Color[] dirColors;
    [SerializeField] Renders[] trailSprites;
    [SerializeField] DirToMask Masks;
    [SerializeField] DirToSprite Spirtes;
    [SerializeField] Transform Car;
    [SerializeField] SpriteRenderer CarRen;
    [SerializeField] PlayMakerFSM myFSM;

    public float VerLength = 24f;
    public float HorLength = 38f;

    public float whatS =1f;
    public float whatShalf =0.5f;
    public float HorS = 9.5f;
    public float Vers = 6f;

    Vector2 HorizontalFull = new Vector2(46f, 8f);
    Vector2 VerticalFull = new Vector2(10f, 32f);

    public float WaitTime = 1f;

    void Awake()
	{
        if (!this.easyLoad(ref solutionRGBPattern, "solutionRGBPattern")) //Game Play
        {
            makeSolutionPattern();
        }

        SetTrailsColor();
    }

    void Start()
    {
        // Start runs after Awake. With whatS 2, HorS becomes 19, Vers 12 and whatShalf 1.
        HorS *= whatS;
        Vers *= whatS;
        whatShalf *= whatS;
    }

    void makeSolutionPattern()
    {
        // Only the last two slots get random values from 0 to 3, so the array needs at least two
        // entries, and dirColors needs at least four colours if these reach SetTrailsColor. The
        // other slots keep their Inspector values.
        int num = Random.Range(0, 4);
        solutionRGBPattern[solutionRGBPattern.Length - 1] = num;

        num = Random.Range(0, 4);
        solutionRGBPattern[solutionRGBPattern.Length - 2] = num;

        int[] shuffle = new int[solutionRGBPattern.Length];

        List<int> numList = new List<int>();

        for (int i = 0; i < solutionRGBPattern.Length; i++)
        {
            numList.Add(i);
        }
        // Each pass takes a random remaining index and removes it, so every original entry is used
        // exactly once. With four entries, index 2 can be drawn first, then one of 0, 1 or 3.
        for (int i = 0; i < solutionRGBPattern.Length; i++)
        {
            num = Random.Range(0, numList.Count);
            shuffle[i] = solutionRGBPattern[numList[num]];
            numList.RemoveAt(num);
        }
        solutionRGBPattern = shuffle;
        this.easySave(solutionRGBPattern, "solutionRGBPattern");
    }

    void SetTrailsColor()
    {
        for (int i = 0; i < trailSprites.Length; i++)
        {
            for (int j = 0; j < trailSprites[i].myRenderers.Length; j++)
            {
                trailSprites[i].myRenderers[j].color = dirColors[solutionRGBPattern[i]];
            }
        }
    }

    IEnumerator CarLoop()
    {
        while (true)
        {
            // The legs and corners add up to zero, so each lap ends where it began: x is 38 + 4 -
            // 4 - 38 - 4 + 4 = 0 and y is 4 + 24 + 4 - 4 - 24 - 4 = 0.
            var RightGo = Car.DOLocalMoveX(HorLength, HorS).SetEase(Ease.Linear).SetRelative();
            yield return RightGo.WaitForCompletion();

            var RightUpGo = Car.DOLocalMove(new Vector3(2f, 2f), whatShalf).SetEase(Ease.Linear).SetRelative();
            yield return RightUpGo.WaitForCompletion();
            // The sprite changes between the two half-steps, so the car turns in the middle of the
            // corner.
            CarRen.sprite = Spirtes.Value[FourDir.Up];
            var RightUpGo2 = Car.DOLocalMove(new Vector3(2f, 2f), whatShalf).SetEase(Ease.Linear).SetRelative();
            yield return RightUpGo2.WaitForCompletion();

            var UpGo = Car.DOLocalMoveY(VerLength, Vers).SetEase(Ease.Linear).SetRelative();
            yield return UpGo.WaitForCompletion();

            var LeftUpGo = Car.DOLocalMove(new Vector3(-2f, 2f), whatShalf).SetEase(Ease.Linear).SetRelative();
            yield return LeftUpGo.WaitForCompletion();
            CarRen.sprite = Spirtes.Value[FourDir.Left];
            var LeftUpGo2 = Car.DOLocalMove(new Vector3(-2f, 2f), whatShalf).SetEase(Ease.Linear).SetRelative();
            yield return LeftUpGo2.WaitForCompletion();

            var LeftGo = Car.DOLocalMoveX(-HorLength, HorS).SetEase(Ease.Linear).SetRelative();
            yield return LeftGo.WaitForCompletion();

            var LeftDownGo = Car.DOLocalMove(new Vector3(-2f, -2f), whatShalf).SetEase(Ease.Linear).SetRelative();
            yield return LeftDownGo.WaitForCompletion();
            CarRen.sprite = Spirtes.Value[FourDir.Down];
            var LeftDownGo2 = Car.DOLocalMove(new Vector3(-2f, -2f), whatShalf).SetEase(Ease.Linear).SetRelative();
            yield return LeftDownGo2.WaitForCompletion();

            var DownGo = Car.DOLocalMoveY(-VerLength, Vers).SetEase(Ease.Linear).SetRelative();
            yield return DownGo.WaitForCompletion();

            var RightDownGo = Car.DOLocalMove(new Vector3(2f, -2f), whatShalf).SetEase(Ease.Linear).SetRelative();
            yield return RightDownGo.WaitForCompletion();
            CarRen.sprite = Spirtes.Value[FourDir.Right];
            var RightDownGo2 = Car.DOLocalMove(new Vector3(2f, -2f), whatShalf).SetEase(Ease.Linear).SetRelative();
            yield return RightDownGo2.WaitForCompletion();
        }
    }

    public void loadColorTrail() //Game Play
    {
        StartCoroutine(TrailLoad());
    }

    public void clearAlready()//Game Play
    {
		StartCoroutine (CarLoop ());
        // Vertical masks (Left, Right) use VerticalFull and horizontal ones use HorizontalFull.
        Masks.Value[FourDir.Left].size = VerticalFull;
        Masks.Value[FourDir.Right].size = VerticalFull;
        Masks.Value[FourDir.Up].size = HorizontalFull;
        Masks.Value[FourDir.Down].size = HorizontalFull;
    }

    IEnumerator TrailLoad()
    {
		yield return new WaitForSeconds (WaitTime);
		StartCoroutine (CarLoop ());
		// Each mask tween lasts one straight leg plus a full corner, because after Start the two
		// corner steps take 2 × whatShalf = whatS. With whatS 1, the bottom edge fills over 9.5 +
		// 1 = 10.5, the car's time from its start to the first turn.
		var RightGo = DOTween.To(
			        () => Masks.Value[FourDir.Down].size,
			          x => Masks.Value[FourDir.Down].size = x, HorizontalFull, HorS + whatS).SetEase(Ease.Linear);
        yield return RightGo.WaitForCompletion();
        
        var UpGo = DOTween.To(
                     () => Masks.Value[FourDir.Right].size,
                       x => Masks.Value[FourDir.Right].size = x, VerticalFull, Vers + whatS).SetEase(Ease.Linear);
        yield return UpGo.WaitForCompletion();
        
        var LeftGo = DOTween.To(
                     () => Masks.Value[FourDir.Up].size,
                       x => Masks.Value[FourDir.Up].size = x, HorizontalFull, HorS + whatS).SetEase(Ease.Linear);
        yield return LeftGo.WaitForCompletion();
        
        var DownGo = DOTween.To(
                     () => Masks.Value[FourDir.Left].size,
                       x => Masks.Value[FourDir.Left].size = x, VerticalFull, Vers + whatS).SetEase(Ease.Linear);
        yield return DownGo.WaitForCompletion();

        // Sent only after all four mask tweens have finished.
        myFSM.SendEvent("Next");//Game Play
    }

    public Vector2 PlusMoveCalAndSetCarPositionToPlayer() //Game Play
    {
        var PlayerT = TestManager.GetInstance.Player.transform;
        // The result is a Vector2, so the z difference is dropped. The car is then moved onto the
        // player, and the caller gets the offset it had before the move.
        Vector2 plusMove = Car.position - PlayerT.position;
        CarRen.enabled = true;
        Car.position = PlayerT.position;
        return plusMove;
    }
}
