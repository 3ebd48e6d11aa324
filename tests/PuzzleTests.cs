/*
 * Exercises the puzzle components against a headless scene: each test builds or loads a frame,
 * drives it through the same entry points a player reaches (taps, drags, held items, FSM events)
 * and then checks the saved ES2 flags, inventory contents and FSM events that result. Shared
 * helpers build save keys from the current data name, register item prefabs and hold items through
 * the inventory menu. Builders such as Race, Slots, Pollen and Door wire up the serialized fields
 * each component reads before its first frame. Most tests then advance frames with Frame, Frames
 * or RunUntil so that coroutines and Update loops can finish before the asserts.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using Xunit;
using static UnityEngine.Host;
using State = FrameRacePiece.SBState;

public class PuzzleTests : GameTest
{
    public PuzzleTests() => LoadIntro();

    static ObjectManager Om => ObjectManager.GetInstance;
    /// <summary>
    /// Save keys take the form currentDataName + "?tag=" + tag, so every ES2 read and write here
    /// lands in the save data that LoadIntro made current.
    /// </summary>
    static string Tag(string tag) => Om.currentDataName + "?tag=" + tag;
    /// <summary>
    /// Creates a new GameObject under parent and returns the added component; passing active false
    /// lets a builder wire fields before the object wakes.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component => Scenes.Make(name, parent, active).AddComponent<T>();
    static void Set(object target, string field, object value) => Scenes.Set(target, field, value);
    static intTWO P(int x, int y) => new intTWO { int1 = x, int2 = y };
    /// <summary>
    /// Registers an empty prefab carrying ItemInfo under "Prefab/" + name, which must happen before
    /// Hold can hand out an item that no loaded scene provides.
    /// </summary>
    static void Item(string name) => Host.Build(() => RegisterResource("Prefab/" + name, MakeAsset(new GameObject(name)).AddComponent<ItemInfo>().gameObject));

    /// <summary>
    /// Adds the item to the inventory and clicks its menu button so it becomes the held item; Last
    /// picks the newest button when an earlier copy of the same name is still listed.
    /// </summary>
    static void Hold(string item)
    {
        Om.GetItemS(item);
        Om.HaveItemMenu.GetComponentsInChildren<Tutorial_Button>().Last(b => b.Name == item).Button_Click();
    }

    /// <summary>
    /// Press and release sit on separate frames so that handlers checking for mouse down and mouse
    /// up each see their own frame.
    /// </summary>
    static void Tap(Vector2 screen)
    {
        PressMouse(screen); Frame();
        ReleaseMouse(); Frame();
    }

    [Fact]
    public void J23_FridgeFreezesTheMouldAndHatchesTheEgg()
    {
        LoadScene("FirstRoom");
        Refiframe fridge = Scenes.Fridge.GetComponent<Refiframe>();
        fridge.ClickArea("Upper");
        Assert.True(fridge.isUpperObjectOn);

        Hold("물이 찬 키몰드");
        Om.InveModeOn(Scenes.Fridge);
        PlaceItem shelf = Scenes.Fridge.GetComponentInChildren<PlaceItem>();
        shelf.OnClick();
        Assert.Equal("물이 찬 키몰드", Scenes.Fridge.GetComponent<PlayMakerFSM>().FsmVariables.FindFsmString("UpperItemName").Value);
        // The tap lands 72 pixels above the screen centre (640, 360 minus 72), and the placed item
        // is expected to turn into its frozen form.
        Tap(new Vector2(640, 288));
        Assert.Equal("얼음 열쇠", shelf.onItemName);
        shelf.OnClick();
        Assert.True(ES2.Load<bool>(Tag("FirstRoom.getTheIceKey")));
        Assert.Equal("얼음 열쇠", Om.HaveItems.Single().name);

        Hold("새알");
        shelf.OnClick();
        Tap(new Vector2(640, 288));
        Assert.Equal("곧 부화하는 새알", shelf.onItemName);
        shelf.OnClick();
        Assert.True(ES2.Load<bool>(Tag("FirstRoom.getTheHatchingEgg")));
        // EventOn is expected to show the egg UI while EggEvent itself stays false.
        fridge.EventOn();
        Assert.True(fridge.EggEventUI.activeSelf);
        Assert.False(fridge.EggEvent);
    }

    [Fact]
    public void J24_FaucetFillsTheMouldHeldUnderTheWater()
    {
        FaucetFrame tap = Build(() =>
        {
            var f = Add<FaucetFrame>("Faucet", null);
            Transform t = f.transform;
            f.gameObject.AddComponent<BoxCollider2D>();
            f.KeyMold = Add<SpriteRenderer>("KeyMold", t, false).gameObject;
            f.Mask = Scenes.Make("Mask", t);
            f.WaterAni = Scenes.Make("Water", t, false);
            f.WaterBottomAni = Scenes.Make("Bottom", t, false);
            f.WaterUSR = Add<SpriteRenderer>("WaterU", t);
            f.Button = Add<SpriteRenderer>("Button", t);
            f.NXX = f.NXY = new Vector2(-100, 100);
            f.WaterSpriteD = Sprite.Create("Wet"); f.DownButton = Sprite.Create("Down");
            return f;
        });
        List<string> sounds = SoundManager.GetInstance.RegionSoundFSM.SentEvents;
        tap.ButtonChange();
        Assert.Equal("WaterOn", sounds.Last());
        Assert.Same(tap.DownButton, tap.Button.sprite);

        Hold("키몰드");
        PressMouse(new Vector2(640, 360));
        Frame();
        // Drags the held mould 12 steps right and 50 steps down in 72-pixel steps (864, -3600 from
        // the centre); two frames later the mould must already show the wet sprite, before release
        // saves the flag and swaps the item.
        MoveMouse(new Vector2(640 + 72 * 12, 360 - 72 * 50));
        Frames(2);
        Assert.Same(tap.WaterSpriteD, tap.KeyMold.GetComponent<SpriteRenderer>().sprite);
        ReleaseMouse();
        Frame();
        Assert.True(ES2.Load<bool>(Tag("FirstRoom.GetWaterKeyMold")));
        Assert.Equal("물이 찬 키몰드", Om.HaveItems.Single().name);

        tap.ButtonChange();
        Assert.Equal("WaterOff", sounds.Last());
        Assert.False(tap.WaterAni.activeSelf);
    }

    /// <summary>
    /// Maps a board cell to a screen point at (640, 360) plus 72 times the local point (-67 + 19x,
    /// -45 + 19y). Cells are 19 units wide from the origin (-77, -55), so the point falls inside
    /// cell (x, y); Cell(2, 0) gives local (-29, -45), which is screen (-1448, -2880).
    /// </summary>
    static Vector2 Cell(int x, int y) => new Vector2(640 + 72 * (-67 + 19 * x), 360 + 72 * (-45 + 19 * y));

    /// <summary>
    /// Builds a 5 by 3 board holding one arrow per direction, four pooled tiles, the dog at (0, 0)
    /// and the cat at (4, 2), since firstPosi is (x, x/2). Each trap tuple is (name, finish tag, x,
    /// y).
    /// </summary>
    static FrameRace Race(params (string, string, int, int)[] traps) => Build(() =>
    {
        var r = Add<FrameRace>("Race", null);
        Transform t = r.transform;
        r.Xlength = 5; r.Ylength = 3;
        r.remainArrow = new[] { 1, 1, 1, 1 };
        r.remainArrowText = new TextMeshPro[4];
        r.myDirInfo = new FrameRace.dirInfo[4];
        r.dirToInt = new DirToInt { Value = new Dictionary<FourDir, int>() };
        r.speTiles = new specialTiles { Value = new Dictionary<intTWO, FrameRaceTrap>() };
        // Step i belongs to direction (FourDir)i, so index 0 moves +y and index 3 moves +x; the
        // counting tests read remainArrow with this same indexing.
        intTWO[] steps = { P(0, 1), P(0, -1), P(-1, 0), P(1, 0) };
        for (int i = 0; i < 4; i++)
        {
            r.dirToInt.Value[(FourDir)i] = i;
            r.myDirInfo[i] = new FrameRace.dirInfo { myDir = (FourDir)i, dirTrf = t, toPlus = steps[i] };
            r.remainArrowText[i] = Add<TextMeshPro>("Count", t);
            // One inactive tile per direction fills the pool that the arrows draw from.
            var tile = Add<FrameRaceTile>("Tile", t, false);
            tile.GO = tile.gameObject; tile.myTRF = tile.transform; tile.myRender = tile.gameObject.AddComponent<SpriteRenderer>();
            r.pool.Add(tile);
        }
        Set(r, "particleFSM", r.gameObject.AddComponent<PlayMakerFSM>());
        Set(r, "buttonUI", Scenes.Make("Dir", t).transform);
        Set(r, "PlayButton", Scenes.Make("Play", t)); Set(r, "StopButton", Scenes.Make("Stop", t, false));
        r.LockObjects = new[] { Add<BoxCollider2D>("Exit", t) };
        var heart = Add<FrameRaceHeart>("Heart", null);
        Set(heart, "myFrame", r); heart.myTrf = heart.transform; heart.myRen = heart.gameObject.AddComponent<SpriteRenderer>();
        r.heartPrefab = MakeAsset(heart.gameObject);
        foreach (var (animal, food, x) in new[] { ("Dog", "Bone", 0), ("Cat", "Fish", 4) })
        {
            var p = Add<FrameRacePiece>(animal, t);
            Set(r, animal + "Piece", p); Set(p, "myFrame", r); Set(p, "myTRF", p.transform);
            // A duration of 0.02 seconds per step keeps a whole run within the 100 frames the
            // tests allow.
            p.firstPosi = P(x, x / 2); p.AnimalName = animal; p.toEat = food; p.toEatCount = 1; p.dur = 0.02f;
            p.SBFrame = Scenes.Make("SB", p.transform, false);
            p.SBstatesGO = Enumerable.Range(0, 4).Select(i => Scenes.Make("State", p.transform, false)).ToArray();
        }
        foreach (var (name, tag, x, y) in traps)
        {
            var trap = Add<FrameRaceTrap>(name, t);
            Set(trap, "myFrame", r); trap.myName = name; trap.FinishTag = tag; trap.myintTwo = P(x, y);
            trap.myRenderer = trap.gameObject.AddComponent<SpriteRenderer>();
        }
        return r;
    });

    [Fact]
    public void J25_ArrowRaceClearsWhenBothAreFedAtTheirFinish()
    {
        var course = new[] { ("Bone", "", 1, 0), ("Finish", "Dog", 2, 1), ("Fish", "", 3, 2), ("Finish", "Cat", 2, 2) };
        FrameRace r = Race(course);
        Frame();
        Tap(Cell(2, 0));
        Assert.Equal("0", r.remainArrowText[0].text);
        Tap(Cell(2, 0));
        Assert.Equal("1", r.remainArrowText[0].text);
        Tap(Cell(1, 0));
        Assert.Empty(r.addContents);
        Tap(Cell(2, 0));

        r.Play();
        Assert.False(r.LockObjects[0].enabled);
        Assert.True(RunUntil(() => r.isClear, 100));
        Assert.True(ES2.Load<bool>(Tag("Intro.Race.isClear")));
        Assert.True(r.speTiles.Value[P(1, 0)].isEat);

        // Stop must put the dog back at its start, restore the eaten bone and lock the exit again.
        r.Stop();
        Assert.Equal(P(0, 0), r.GetComponentInChildren<FrameRacePiece>().myPosi);
        Assert.False(r.speTiles.Value[P(1, 0)].isEat);
        Assert.True(r.LockObjects[0].enabled);

        // The board is built a second time from the same save, so the saved arrow, its spent count
        // and the ClearAlready event must all come back.
        Object.Destroy(r.gameObject);
        Frame();
        r = Race(course);
        Frame();
        Assert.Equal(FourDir.Up, r.addContents[P(2, 0)].myDIr);
        Assert.Equal(0, r.remainArrow[0]);
        Assert.Contains("ClearAlready", r.GetComponent<PlayMakerFSM>().SentEvents);
    }

    [Fact]
    public void Race_BoardEdgesAreOutsideAndArrowsAreCounted()
    {
        FrameRace r = Race();
        Frame();
        Assert.Equal(P(-1, -1), r.localPToIntTWO(new Vector3(-77, -55, 0)));
        Assert.Equal(P(0, 0), r.localPToIntTWO(new Vector3(-76.9f, -54.9f, 0)));
        Assert.Equal(P(4, 2), r.localPToIntTWO(new Vector3(17.9f, 1.9f, 0)));
        Assert.Equal(P(-1, 2), r.localPToIntTWO(new Vector3(18, 1.9f, 0)));

        r.AddTile(FourDir.Up, P(0, 1));
        r.AddTile(FourDir.Up, P(1, 1));
        r.AddTile(FourDir.Right, P(2, 1));
        // Every count starts at 1. The second Up finds none left, so index 0 stays at 0, and Right
        // takes index 3 down to 0.
        Assert.Equal(new[] { 0, 1, 1, 0 }, r.remainArrow);
        r.RemoveTile(P(2, 1));
        Assert.Equal(new[] { 0, 1, 1, 1 }, r.remainArrow);
        r.RemoveAll();
        // RemoveAll is expected to save an AddCount of zero.
        Assert.Equal(0, ES2.Load<int>(Tag("Intro.Race.AddCount")));
    }

    [Theory]
    [InlineData("Fish", "", 1, State.CantEat, 1, 1)]
    [InlineData("Finish", "Dog", 1, State.StillHungry, 1, 1)]
    [InlineData("Finish", "Cat", 0, State.Question, 1, 0)]
    [InlineData("Finish", "Dog", 0, State.Smile, 1, 0)]
    [InlineData("Bone", "", 2, State.Question, 5, 1)]
    public void Race_PieceStopsOnWhatTheCellHolds(string trap, string tag, int hunger, State state, int endX, int hungerLeft)
    {
        FrameRace r = Race((trap, tag, 1, 0));
        FrameRacePiece dog = r.GetComponentInChildren<FrameRacePiece>();
        dog.toEatCount = hunger;
        Frame();
        r.AddTile(FourDir.Left, P(3, 0));
        r.AddTile(FourDir.Right, P(0, 0));
        r.Play();
        Assert.True(RunUntil(() => dog.lastState != State.None, 100));
        Assert.Equal(state, dog.lastState);
        Assert.Equal(P(endX, 0), dog.myPosi);
        Assert.Equal(hungerLeft, dog.toEatCount);
        Assert.False(r.isClear);
    }

    /// <summary>
    /// Builds three reels at local x -27, 0 and 27 with five symbols each; symbol k on reel l has
    /// number (k + l) % 5, so reel 0 reads 0 to 4 and reel 1 reads 1, 2, 3, 4, 0.
    /// </summary>
    static FrameJackPot Slots() => Build(() =>
    {
        var j = Add<FrameJackPot>("Slots", null);
        Transform t = j.transform;
        j.ContentDB = Enumerable.Range(0, 5).Select(i => new ContentInfo { Visual = Sprite.Create("S" + i) }).ToArray();
        var vm = j.gameObject.AddComponent<FrameVendingMachine>();
        vm.colorNumbers = new[] { new Color(1, 0, 0, 1), new Color(0, 0, 1, 1) };
        vm.SolutionNumbers_Bird7 = new[] { 2, 1, 1, 1, 1 };
        Set(j, "myVendingMachine", vm);
        Set(j, "exitButton", Add<BoxCollider2D>("Exit", t, false));
        var blink = j.gameObject.AddComponent<PlayMakerFSM>();
        blink.FsmVariables.Declare(new FsmInt("LoopCount")); Set(j, "YellowPartFSM", blink);
        Set(j, "InnerFrameRender", j.gameObject.AddComponent<SpriteRenderer>());
        var fx = j.gameObject.AddComponent<FrameSlotMachineFixer>();
        Set(fx, "casinoSMFrame", j); Set(fx, "OpenObjects", Scenes.Make("Open", t, false)); Set(fx, "Door", Scenes.Make("Cover", t));
        fx.door = Add<BoxCollider2D>("Back", t, false);
        fx.illusion = Add<SpriteRenderer>("Illusion", t, false);
        j.myLines = fx.myLines = new JackPotLine[3];
        for (int l = 0; l < 3; l++)
        {
            var line = j.myLines[l] = Add<JackPotLine>("Line" + l, t);
            line.transform.localPosition = new Vector3(27 * l - 27, 0, 0);
            line.centerInt = 1;
            line.myContents = new SlotContents[5];
            for (int k = 0; k < 5; k++)
            {
                var c = line.myContents[k] = Add<SlotContents>("Symbol", line.transform);
                c.tag = "Bullet"; c.myTr = c.transform; c.number = (k + l) % 5;
                c.gameObject.AddComponent<SpriteRenderer>(); c.gameObject.AddComponent<Animator>(); c.gameObject.AddComponent<BoxCollider2D>();
                Set(c, "myFrame", j); Set(c, "myFixerFrame", fx); Set(c, "myLine", line);
            }
        }
        return j;
    });

    [Fact]
    public void J26_SlotMachineHitsAJackpotAndTheFixerSwapsSymbols()
    {
        // A saved reel state is seeded before the build so that the spin starts from it.
        ES2.Save(new[] { 1, 0, 4 }, Tag("ThreeRoomSMArrays"));
        FrameJackPot j = Slots();
        Frame();
        j.RotateAll();
        Assert.True(RunUntil(() => j.GetComponent<PlayMakerFSM>().SentEvents.Contains("Blank"), 200));
        Assert.Equal(new[] { 0, 4, 3 }, ES2.LoadArray<int>(Tag("ThreeRoomSMArrays")));
        Frames(20);
        Assert.Equal(new Color(0, 0, 1, 1), j.GetComponent<SpriteRenderer>().color);
        Assert.True(j.isSpining);
        // The spin is expected to keep running until WaitForFSM is cleared, and to end one frame
        // after that.
        j.WaitForFSM = false;
        Frame();
        Assert.False(j.isSpining);

        var fx = j.GetComponent<FrameSlotMachineFixer>();
        Item("십자드라이버");
        Hold("십자드라이버");
        Assert.True(fx.itemCompare());
        fx.Open();
        Assert.True(ES2.Load<bool>(Tag("Intro.Slots.OpenAlredy")));
        // The drag starts at reel 0's offset (-27 steps of 72 pixels) and ends 27 steps above the
        // centre reel; the door collider stays off while the swap plays and comes back within 40
        // frames.
        PressMouse(new Vector2(640 - 72 * 27, 360));
        Frame();
        MoveMouse(new Vector2(640, 360 + 72 * 27));
        ReleaseMouse();
        Frame();
        Assert.False(fx.door.enabled);
        Frames(40);
        Assert.True(fx.door.enabled);
        Assert.Equal(new[] { 4, 1, 2, 3, 4 }, ES2.LoadArray<int>(Tag("FrameSlotMachine.Line0")));
        Assert.Equal(new[] { 1, 2, 3, 0, 0 }, ES2.LoadArray<int>(Tag("FrameSlotMachine.Line1")));
    }

    [Fact]
    public void Slots_ReelsLandOneStepOnAndAMissEndsTheSpin()
    {
        FrameJackPot j = Slots();
        Frame();
        j.RotateAll();
        Assert.True(RunUntil(() => !j.isSpining, 200));
        Assert.Equal(new[] { 0, 0, 0 }, ES2.LoadArray<int>(Tag("ThreeRoomSMArrays")));
        Assert.Equal(new[] { 54f, -54f }, new[] { 3, 2 }.Select(k => j.myLines[0].myContents[k].myTr.localPosition.y));
        Assert.DoesNotContain("Blank", j.GetComponent<PlayMakerFSM>().SentEvents);
    }

    /// <summary>
    /// counts sets how many solution numbers are drawn; the only flower name mapped is "Red", at
    /// index 0, and the prefabs Flowers1 to Flowers5 are indexed by count minus one.
    /// </summary>
    static PollenDatas Pollen(int counts) => Build(() =>
    {
        var p = Add<PollenDatas>("Pollen", null);
        p.solutionNumbers = new int[counts];
        Set(p, "FlowerNameToIndexValue", new stringToInt { Value = new Dictionary<string, int> { ["Red"] = 0 } });
        p.flowerSpirteDatas = new[] { new FlowerSpirteData { sprites = new[] { Sprite.Create("Red") } } };
        p.manyFlowers = Enumerable.Range(1, 5).Select(n =>
        {
            var f = Add<Flowers>("Flowers" + n, null);
            f.myRenderers = new[] { Add<SpriteRenderer>("Petal", f.transform) };
            return MakeAsset(f.gameObject);
        }).ToArray();
        return p;
    });

    static ColorDoorFrame Door(PollenDatas pollen) => Build(() =>
    {
        var d = Add<ColorDoorFrame>("ColorDoor", null);
        Set(d, "myPollenDatas", pollen);
        d.Number = new int[4];
        d.PassWordText = Enumerable.Range(0, 4).Select(i => Add<TextMeshPro>("Digit", d.transform)).ToArray();
        d.myFSM = d.gameObject.AddComponent<PlayMakerFSM>();
        d.DoorLock = Scenes.Make("Lock", d.transform);
        d.DoorUnlock = Scenes.Make("Unlock", d.transform, false);
        // Routes the FSM's Unlock event to Solution, so the unlock test sees both the event and
        // its effect.
        d.myFSM.Hook("Unlock", d.Solution);
        return d;
    });

    [Fact]
    public void J27_ColourDoorUnlocksOnThePollenCounts()
    {
        PollenDatas pollen = Pollen(4);
        int[] s = pollen.solutionNumbers;
        ColorDoorFrame d = Door(pollen);
        // Digit buttons are numbered from 1; each press raises digit i by one until it equals the
        // drawn count.
        for (int i = 0; i < 4; i++)
            for (int k = 0; k < s[i]; k++) d.NumberChangeByButton(i + 1, true);
        Assert.Equal(new[] { "Unlock" }, d.myFSM.SentEvents);
        Assert.True(d.DoorUnlock.activeSelf);
        // Setting digit 1 away from the answer and back is expected to send Unlock a second time.
        d.NumberChange(1, 0);
        d.NumberChange(1, s[0]);
        Assert.Equal(2, d.myFSM.SentEvents.Count);
    }

    [Fact]
    public void ColorDoor_DigitsStopAtZeroAndNine()
    {
        ColorDoorFrame d = Door(Pollen(4));
        // Lowering a digit at 0 leaves it at 0, and twelve raises stop at 9.
        d.NumberChangeByButton(1, false);
        for (int k = 0; k < 12; k++) d.NumberChangeByButton(2, true);
        Assert.Equal(new[] { 0, 9, 0, 0 }, d.Number);
        Assert.Equal("9", d.PassWordText[1].text);
    }

    [Fact]
    public void J28_PollenCountsAreDrawnKeptAndSpawnTheirFlowers()
    {
        PollenDatas p = Pollen(40);
        int[] counts = p.solutionNumbers;
        // Forty draws must all lie in 1 to 5 and include a 5.
        Assert.All(counts, n => Assert.InRange(n, 1, 5));
        Assert.Contains(5, counts);
        Transform spot = Scenes.Make("Spot").transform;
        List<string> sounds = SoundManager.GetInstance.PublicSoundFSM.SentEvents;
        p.makeFlowersToPollen(spot, "Red");
        Flowers made = spot.GetComponentInChildren<Flowers>();
        // The spawned flower is the prefab for the first count, so a count of 3 yields
        // "Flowers3(Clone)".
        Assert.Equal("Flowers" + counts[0] + "(Clone)", made.name);
        Assert.Same(p.flowerSpirteDatas[0].sprites[0], made.myRenderers[0].sprite);
        Assert.Equal("Flower", sounds.Last());
        int heard = sounds.Count;
        p.makeFlowersToPollenMuteSound(spot, "Red");
        Assert.Equal(heard, sounds.Count);
        Object.Destroy(p.gameObject);
        Frame();
        // Reseeding with 9 and rebuilding must reproduce the same forty counts.
        UnityEngine.Random.InitState(9);
        Assert.Equal(counts, Pollen(40).solutionNumbers);

        Pollens seeds = Add<Pollens>("Seeds", null);
        seeds.Flowers = Enumerable.Range(0, 4).Select(i => Scenes.Make("Flower", null, false)).ToArray();
        // Seed item names map to flower slots: the second name used here maps to index 1 and the
        // third activates index 2, while a held seed reports its colour as "Green".
        Assert.Same(seeds.Flowers[1], seeds.MyFlower("주황 씨앗"));
        seeds.SetFlowerPosition("노란 씨앗");
        Assert.True(seeds.Flowers[2].activeSelf);
        Item("초록 씨앗");
        Hold("초록 씨앗");
        Assert.Equal("Green", seeds.SeedColor());
    }
}
