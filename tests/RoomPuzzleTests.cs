/*
 * Builds each room puzzle component directly, then checks what it saves under Key, which FSM
 * events it sends, and that a fresh instance restores the saved state. The RGB room, wall lamps,
 * elevator badge, trail, counters, bird shooting and object pool are each driven through their
 * public methods. Several tests build a second copy of a component to prove that state survives
 * through ES2 rather than through the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomPuzzleTests : GameTest
{
    /// <summary>
    /// Key("RGB", "solutionRGBPattern") gives "Current.txt?tag=Intro.RGB.solutionRGBPattern", so
    /// the object name passed in must match the name the component saves under.
    /// </summary>
    static string Key(string obj, string id) => "Current.txt?tag=Intro." + obj + "." + id;
    /// <summary>
    /// Colour index 0 is red, 1 green, 2 blue and 3 white; lamps and trails index into this array.
    /// </summary>
    static readonly Color[] Colours = { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 1) };
    static readonly string[] RGB = { "R", "G", "B" };

    /// <summary>
    /// Filled by MakeRGB so that tests can inspect the doll renderers after the build.
    /// </summary>
    SpriteRenderer[] dolls;

    static T Make<T>(string name) where T : Component => Build(() => Scenes.Make(name).AddComponent<T>());

    /// <summary>
    /// Pattern values must be distinct, because ToDictionary throws on a duplicate key when it
    /// builds the doll sprite map.
    /// </summary>
    RGBRoomChecker MakeRGB(params int[] pattern)
    {
        return Build(() =>
        {
            var go = Scenes.Make("RGB");
            var c = go.AddComponent<RGBRoomChecker>();
            c.myFSM = go.AddComponent<PlayMakerFSM>();
            c.solutionRGBPattern = pattern;
            c.addedRGBPattern = new int[pattern.Length];
            Scenes.Set(c, "dollSprites", new IntToSprite { Value = pattern.ToDictionary(v => v, v => Sprite.Create("Doll" + v)) });
            Scenes.Set(c, "dollRenderers", dolls = pattern.Select(v => Scenes.Make("Doll").AddComponent<SpriteRenderer>()).ToArray());
            c.RedRoom = go.AddComponent<SpriteRenderer>();
            c.BlueRoom = Scenes.Make("B", go.transform).AddComponent<SpriteRenderer>();
            c.RedRoomLock = Sprite.Create("RedLock");
            c.BlueRoomLock = Sprite.Create("BlueLock");
            c.RedRoomBW = Scenes.Make("RBW", go.transform, false);
            c.BlueRoomBW = Scenes.Make("BBW", go.transform, false);
            return c;
        });
    }

    [Fact]
    public void J29_RGBRoomSolvesAfterTheFadeAndClears()
    {
        LoadIntro();
        var game = GameManager.GetInstance;
        var room = MakeRGB(0, 1, 2);
        int[] solution = room.solutionRGBPattern;
        Assert.Equal(solution, ES2.LoadArray<int>(Key("RGB", "solutionRGBPattern")));
        Assert.Equal(solution.Select(v => "Doll" + v), dolls.Select(d => d.sprite.name));

        // While a map change is underway the wait defers the add, so nothing is saved until
        // MapChanging clears.
        game.MapChanging = true;
        room.WaitForRGBAdd(RGB[solution[0]]);
        Host.Frames(2);
        Assert.False(ES2.Exists(Key("RGB", "addedRGBPatternTop")));
        game.MapChanging = false;
        Host.Frame();
        Assert.Equal(0, ES2.Load<int>(Key("RGB", "addedRGBPatternTop")));

        // During a fade the solved pattern is held back, and Solving is sent only on the frame
        // after Fading clears.
        game.Fading = true;
        room.RGBAdd(RGB[solution[1]]);
        room.RGBAdd(RGB[solution[2]]);
        Host.Frames(2);
        Assert.Empty(room.myFSM.SentEvents);
        game.Fading = false;
        Host.Frame();
        Assert.Equal(new[] { "Solving" }, room.myFSM.SentEvents);

        room.ClearRGBMap();
        Assert.Equal("RedLock BlueLock", room.RedRoom.sprite.name + " " + room.BlueRoom.sprite.name);
        Assert.True(room.RedRoomBW.activeSelf && room.BlueRoomBW.activeSelf);
    }

    [Fact]
    public void RGBWindowSlidesOnceFullAndValuesOfTenMatchTheirColour()
    {
        LoadIntro();
        // The saved solution is expected to replace the pattern passed to MakeRGB: 11, 2, 12 and
        // 10 taken mod 10 give 1, 2, 2, 0, which is G, B, B, R, the only run that ends the input.
        ES2.Save(new[] { 11, 2, 12, 10 }, Key("RGB", "solutionRGBPattern"));
        var room = MakeRGB(10, 11, 2, 12);
        // The first three inputs match the solution's start; the empty last slot must not count as red.
        string[] input = { "G", "B", "B", "G", "B", "B", "R" };
        foreach (string c in input.Take(input.Length - 1)) room.RGBAdd(c);
        Assert.Empty(room.myFSM.SentEvents);
        room.RGBAdd(input.Last());
        Assert.Equal(new[] { "Solving" }, room.myFSM.SentEvents);
        Assert.Equal(room.solutionRGBPattern.Select(v => v % 10), room.addedRGBPattern);
        // Once the window is full, each further add shifts it left and puts the new value at the
        // end; here R adds 0.
        room.RGBAdd("R");
        Assert.Equal(room.solutionRGBPattern.Skip(1).Select(v => v % 10).Append(0), room.addedRGBPattern);
    }

    static CasinoRoom MakeCasino(params int[] solution)
    {
        var room = Make<CasinoRoom>("Casino");
        room.myFSM = room.gameObject.AddComponent<PlayMakerFSM>();
        room.ColorDatasForlamp = Colours;
        room.solutionColorNumbers = solution;
        return room;
    }

    static WallLamp MakeLamp(CasinoRoom room, string name, int number)
    {
        return Build(() =>
        {
            var go = Scenes.Make(name);
            go.AddComponent<SpriteRenderer>();
            var lamp = go.AddComponent<WallLamp>();
            Scenes.Set(lamp, "casinoRoom", room);
            lamp.myColorNumber = number;
            return lamp;
        });
    }

    [Fact]
    public void J30_WallLampsCycleSaveRestoreAndClearTheRoom()
    {
        LoadIntro();
        // The solution wants lamp 0 at colour 2 and lamp 1 at 0, so two steps on lamp 0 (0 to 1 to
        // 2) solve the room and send Clear exactly once.
        var room = MakeCasino(2, 0);
        room.lamps = new[] { MakeLamp(room, "Lamp0", 0), MakeLamp(room, "Lamp1", 0) };
        var lamp = room.lamps[0];
        lamp.activeLamp();
        Assert.Equal("Event", lamp.tag);
        lamp.SetNextColor();
        Assert.Equal(1, ES2.Load<int>(Key("Lamp0", "myColorNumber")));
        Assert.Empty(room.myFSM.SentEvents);
        lamp.SetNextColor();
        Assert.Equal(Colours[2], lamp.GetComponent<SpriteRenderer>().color);
        Assert.Equal(new[] { "Clear" }, room.myFSM.SentEvents);

        // A fresh lamp with the same name reads back colour 2, its tint and the Event tag.
        var loaded = MakeLamp(room, "Lamp0", 0);
        Assert.Equal(2, loaded.myColorNumber);
        Assert.Equal(Colours[2], loaded.GetComponent<SpriteRenderer>().color);
        Assert.Equal("Event", loaded.tag);
    }

    [Fact]
    public void WallLampWrapsFromTheLastColourToZero()
    {
        LoadIntro();
        var room = MakeCasino(0);
        var lamp = MakeLamp(room, "Lamp", 3);
        room.lamps = new[] { lamp };
        lamp.SetNextColor();
        Assert.Equal(0, ES2.Load<int>(Key("Lamp", "myColorNumber")));
        Assert.Equal(new[] { "Clear" }, room.myFSM.SentEvents);
    }

    static ElevatorButtonArea MakeArea(ButtonsFrame frame)
    {
        var area = Make<ElevatorButtonArea>("Area");
        Scenes.Set(area, "myFrame", frame);
        Scenes.Set(area, "myFSM", area.gameObject.AddComponent<PlayMakerFSM>());
        area.Trf = Scenes.Make("Slot", area.transform).transform;
        return area;
    }

    [Fact]
    public void J31_BadgePlacesItsElevatorButtonAndItLoadsBack()
    {
        LoadIntro();
        var frame = Build(() =>
        {
            var f = Scenes.Make("Buttons").AddComponent<ButtonsFrame>();
            // Skip(1) leaves two rooms, named G and B; Red Badge maps to room 1.
            f.Rooms = RGB.Skip(1).Select(n => new ButtonsFrame.Room { ButtonTrf = Scenes.Make(n, f.transform, false).transform }).ToArray();
            f.badgeNameToNumDictionay = new stringToInt { Value = new Dictionary<string, int> { { "Blue Badge", 0 }, { "Red Badge", 1 } } };
            var badge = Host.MakeAsset(new GameObject("Red Badge"));
            badge.AddComponent<ItemInfo>().itemTag = "Badge";
            ObjectManager.GetInstance.AddItem(badge);
            return f;
        });
        var area = MakeArea(frame);
        Host.Frame();
        // Touching with nothing held sends Hall; after the inventory button holds the badge, the
        // same touch sends AddButton.
        area.TouchReact();
        UnityEngine.Object.FindObjectOfType<Tutorial_Button>().Button_Click();
        area.TouchReact();
        Assert.Equal(new[] { "Hall", "AddButton" }, area.GetComponent<PlayMakerFSM>().SentEvents);

        area.SaveButton(ObjectManager.GetInstance.TargetItemName());
        var button = frame.Rooms[1].ButtonTrf;
        Assert.True(button.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0, -1), button.position);

        // A new area reads the saved number back and reparents room 1's button under its own slot.
        var loaded = MakeArea(frame);
        Host.Frame();
        Assert.Equal(1, loaded.myButtonNumber);
        Assert.Equal(loaded.Trf, button.parent);
    }

    Dictionary<FourDir, SpriteMask> masks;
    Transform car;
    Renders[] trails;
    /// <summary>
    /// H is the expected full mask size for a horizontal side, V for a vertical one.
    /// </summary>
    static readonly Vector2 H = new Vector2(46, 8), V = new Vector2(10, 32);

    Trail MakeTrail(string name)
    {
        return Build(() =>
        {
            var go = Scenes.Make(name);
            var trail = go.AddComponent<Trail>();
            trail.solutionRGBPattern = new[] { 0, 1, 2, 3 };
            trail.HorS = 2;
            trail.Vers = 1;
            Scenes.Set(trail, "dirColors", Colours);
            Scenes.Set(trail, "trailSprites", trails = Colours.Select(_ => new Renders { myRenderers = new[] { Scenes.Make("T", go.transform).AddComponent<SpriteRenderer>() } }).ToArray());
            var dirs = (FourDir[])Enum.GetValues(typeof(FourDir));
            Scenes.Set(trail, "Masks", new DirToMask { Value = masks = dirs.ToDictionary(d => d, d => Scenes.Make("M", go.transform).AddComponent<SpriteMask>()) });
            Scenes.Set(trail, "Spirtes", new DirToSprite { Value = dirs.ToDictionary(d => d, d => Sprite.Create(d.ToString())) });
            car = Scenes.Make("Car", go.transform).transform;
            Scenes.Set(trail, "Car", car);
            Scenes.Set(trail, "CarRen", car.gameObject.AddComponent<SpriteRenderer>());
            Scenes.Set(trail, "myFSM", go.AddComponent<PlayMakerFSM>());
            return trail;
        });
    }

    [Fact]
    public void J32_TrailColoursRevealsInOrderAndTheCarLoops()
    {
        LoadIntro();
        var trail = MakeTrail("Trail");
        Assert.Equal(trail.solutionRGBPattern, ES2.LoadArray<int>(Key("Trail", "solutionRGBPattern")));
        Assert.Equal(trail.solutionRGBPattern.Select(v => Colours[v]), trails.Select(t => t.myRenderers[0].color));

        var carRen = car.GetComponent<SpriteRenderer>();
        Host.Frame();
        trail.loadColorTrail();
        // The sides are expected to reveal in this order, alternating H and V; sides not yet
        // reached must stay at zero size.
        FourDir[] order = { FourDir.Down, FourDir.Right, FourDir.Up, FourDir.Left };
        for (int i = 0; i < 4; i++)
        {
            Assert.True(Host.RunUntil(() => masks[order[i]].size == (i % 2 == 0 ? H : V), 600));
            Assert.All(order.Skip(i + 1), d => Assert.Equal(Vector2.zero, masks[d].size));
        }
        Assert.True(Host.RunUntil(() => trail.GetComponent<PlayMakerFSM>().SentEvents.Contains("Next"), 5));

        var corners = new Vector3[2];
        // Records the car's position when its sprite turns from Right to Up on two laps; equal
        // positions show the loop closes.
        for (int lap = 0; lap < 2; lap++)
        {
            Assert.True(Host.RunUntil(() => carRen.sprite.name == "Right", 600));
            Assert.True(Host.RunUntil(() => carRen.sprite.name == "Up", 600));
            corners[lap] = car.localPosition;
        }
        Assert.True((corners[0] - corners[1]).magnitude < 0.001f);

        carRen.enabled = false;
        var player = TestManager.GetInstance.Player.transform;
        Vector2 offset = car.position - player.position;
        // Returns the car's offset from the player, moves the car onto the player and shows it
        // again.
        Assert.Equal(offset, trail.PlusMoveCalAndSetCarPositionToPlayer());
        Assert.Equal(player.position, car.position);
        Assert.True(carRen.enabled);

        // A cleared trail sets its masks to full size at once, with no animation.
        MakeTrail("Cleared").clearAlready();
        Assert.Equal(new[] { H, V }, new[] { masks[FourDir.Up].size, masks[FourDir.Left].size });
    }

    const string TileClear = "Current.txt?tag=ArcadeRoom.allTileClear";

    [Fact]
    public void J33_CountersAreSavedAndCompleteAtZero()
    {
        // Both counters are built twice from the same save: three item checks per build make six,
        // and one DownCount per build makes two. These are the totals the next test needs, so the
        // counts must persist between instances.
        LoadIntro();
        var forest = Make<ForestBase>("Forest");
        var three = Make<ThreeRoomBase>("Three");
        Host.Frame();
        for (int i = 0; i < 3; i++) forest.SetCheckItem();
        three.DownCount();

        forest = Make<ForestBase>("Forest");
        three = Make<ThreeRoomBase>("Three");
        Host.Frame();
        for (int i = 0; i < 3; i++) forest.SetCheckItem();
        three.DownCount();
        Assert.True(ES2.Load<bool>(Key("Forest", "getAllFarmItems")));
        Assert.True(ES2.Load<bool>(TileClear));
    }

    [Fact]
    public void CountersCompleteExactlyAtZeroNotBeforeNorAgainBelow()
    {
        LoadIntro();
        var forest = Make<ForestBase>("Forest");
        var three = Make<ThreeRoomBase>("Three");
        Host.Frame();
        foreach (var (down, flag, n) in new (Action, string, int)[]
        {
            (forest.SetCheckItem, Key("Forest", "getAllFarmItems"), 6),
            (forest.SetFlowerCountDown, Key("Forest", "growAllFlowers"), 4),
            (three.DownCount, TileClear, 2),
        })
        {
            // The flag must appear on exactly the nth call and not again on call n + 1; it is
            // deleted after each check so a late write would show.
            for (int i = 1; i <= n + 1; i++)
            {
                down();
                Assert.Equal(i == n, ES2.Exists(flag));
                ES2.Delete(flag);
            }
        }
    }

    /// <summary>
    /// Drops a trigger bullet on the bird and waits a frame so that the physics contact fires; a
    /// bullet that hit something compares equal to null afterwards.
    /// </summary>
    static GameObject Shoot(GameObject bird)
    {
        var bullet = Build(() => Scenes.Make("Bullet"));
        bullet.tag = "Bullet";
        bullet.transform.position = bird.transform.position;
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        Host.Frame();
        return bullet;
    }

    [Fact]
    public void J34_BirdsFlyInTheFrameAndDieAfterTwoHits()
    {
        var frame = Build(() =>
        {
            var f = Scenes.Make("Frame").AddComponent<FrameGameBird>();
            f.myFSM = f.gameObject.AddComponent<PlayMakerFSM>();
            // The birds have 0.5-unit colliders inside edges of ±5 by ±3, so the loop allows 5.5
            // by 3.5 of slack while they fly for 300 frames.
            f.myValues = new FrameGameBird.Values { edgeL = -5, edgeR = 5, edgeD = -3, edgeU = 3, shotEffect = Host.MakeAsset(new GameObject("Boom")) };
            for (int i = 0; i < 2; i++)
            {
                var b = Scenes.Make("Bird", f.transform);
                b.transform.localPosition = new Vector3(i * 4 - 2, 0, 0);
                b.AddComponent<SpriteRenderer>();
                b.AddComponent<Animator>();
                b.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                Scenes.Set(b.AddComponent<BirdObject>(), "myFrame", f);
                f.birds.Add(b);
            }
            return f;
        });
        var birds = frame.birds.ToArray();
        var was = birds[0].transform.localPosition;
        for (int i = 0; i < 300; i++)
        {
            Host.Frame();
            Assert.All(birds, b => Assert.True(Math.Abs(b.transform.localPosition.x) < 5.5f && Math.Abs(b.transform.localPosition.y) < 3.5f));
        }
        Assert.NotEqual(was, birds[0].transform.localPosition);

        var first = birds[0].GetComponent<BirdObject>();
        // The first hit takes the bullet but leaves the bird alive; the second kills it, removes
        // it from the list, makes it fall and then destroys it.
        Assert.True(Shoot(birds[0]) == null);
        Assert.False(first.isDie);
        Shoot(birds[0]);
        Assert.True(first.isDie);
        Assert.Equal(new[] { birds[1] }, frame.birds);
        float y = birds[0].transform.localPosition.y;
        Host.Frame();
        Assert.True(birds[0].transform.localPosition.y < y);
        Assert.True(Host.RunUntil(() => birds[0] == null, 100));
        Assert.Empty(frame.myFSM.SentEvents);

        // Clear is sent only once the last bird dies.
        Shoot(birds[1]);
        Shoot(birds[1]);
        Assert.Equal(new[] { "Clear" }, frame.myFSM.SentEvents);
    }

    [Fact]
    public void J35_PoolHandsOutAndTakesBackCopies()
    {
        var pool = Build(() => Scenes.Make("Pool", Scenes.Make("Root").transform).AddComponent<PoolManager>());
        // Pre-fills the pool with two inactive copies under the pool's transform.
        pool.InitPool(Host.MakeAsset(new GameObject("Leaf")), 2);
        Assert.Equal(2, pool.transform.childCount);
        Assert.False(pool.transform.GetChild(1).gameObject.activeSelf);
        // The third pop goes past the two pre-made copies, and that copy is expected to sit under
        // the pool's parent instead of the pool.
        GameObject a = pool.PopObject(), b = pool.PopObject(), c = pool.PopObject();
        Assert.Equal(pool.transform, b.transform.parent);
        Assert.Equal(pool.transform.parent, c.transform.parent);
        c.transform.position = new Vector3(5, 5, 0);
        // A pushed copy is deactivated and moved back to the pool's position, and the next pop
        // hands out that same copy.
        pool.PushObject(c);
        Assert.False(c.activeSelf);
        Assert.Equal(pool.transform.position, c.transform.position);
        Assert.Same(c, pool.PopObject());
        // ClearPool destroys every copy, including ones still handed out, such as a.
        pool.ClearPool();
        Host.Frame();
        Assert.Equal(0, pool.transform.childCount);
        Assert.True(a == null && c == null);
    }
}
