/*
 * Drives the player character scripts through the test host and checks what they visibly do: walks
 * and their animator states, idle sprites, wall blocking through the kinematic controller, the
 * ending cutscene, snow mode with pooled footprints, the snow fade cover and falling petals. Each
 * test loads the intro scene, builds any extra objects through Build, and advances time with
 * Host.Frame, Host.Frames or Host.RunUntil. The timed expectations work out at 0.02 s per frame,
 * so ten frames move a petal with XSpeed 1 by 0.2. The Idles array is indexed by direction: 0
 * left, 1 right, 2 front, 3 back.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class CharacterTests : GameTest
{
    /// <summary>
    /// Loads the intro scene and returns the PlayerAction on the game manager's player, which
    /// starts each character test at the origin.
    /// </summary>
    static PlayerAction IntroPlayer()
    {
        LoadIntro();
        return GameManager.GetInstance.Player.GetComponent<PlayerAction>();
    }

    /// <summary>
    /// Builds a wall with a 2D box collider at the given point. Layer 12 is the layer the tests
    /// expect to block; J9's wall on layer 0 leaves BlockL false.
    /// </summary>
    static GameObject Wall(float x, float y, int layer = 12) => Build(() =>
    {
        var wall = Scenes.Make("Wall");
        wall.layer = layer;
        wall.transform.position = new Vector3(x, y, 0);
        wall.AddComponent<BoxCollider2D>();
        return wall;
    });

    /// <summary>
    /// The clone named IllusionCollider exists while a walk runs and is gone once the walk ends or
    /// breaks, so the tests use it as a sign that a move is in progress.
    /// </summary>
    static bool ProbeAlive() => GameObject.Find("IllusionCollider(Clone)") != null;

    [Fact]
    public void J8_WalksByAnOffsetEndsOnTheTargetInIdleAndBreaksOnRequest()
    {
        var p = IntroPlayer();
        p.MoveCommandListener(new Vector2(1, 0));
        Assert.True(p.isActing && p.myAni.enabled && ProbeAlive());
        Assert.Equal("RightWalk", p.myAni.CurrentState);
        // Clearing the sprite shows that finishing the walk sets the right-facing idle sprite by
        // itself.
        p.myRen.sprite = null;
        Assert.True(Host.RunUntil(() => !p.isActing, 40));
        Assert.Equal(new Vector3(1, 0, 0), p.transform.position);
        Assert.False(p.myAni.enabled || ProbeAlive());
        Assert.Same(p.Idles[1], p.myRen.sprite);

        // The named direction wins over the offset: by angle, moving down by (0, -2) would pick
        // FrontWalk, but passing "Back" plays BackWalk.
        p.StartCoroutine(p.MoveByC(new Vector2(0, -2), 0, "Back"));
        Assert.Equal("BackWalk", p.myAni.CurrentState);
        Assert.True(Host.RunUntil(() => !p.isActing, 60));
        Assert.Equal(new Vector3(1, -2, 0), p.transform.position);

        // Starting at x 1 and heading for x -4, the walk is broken after about six frames. The
        // player stops between 0.6 and 0.75, and the flag, the walk and the probe are all cleared
        // in that same frame.
        p.MoveCommandListener(new Vector2(-5, 0));
        Host.Frames(5);
        p.BreakMove = true;
        Host.Frame();
        Assert.False(p.isActing || p.BreakMove || ProbeAlive());
        Assert.InRange(p.transform.position.x, 0.6f, 0.75f);

        // The test expects "Up" to leave the facing at Front with its idle sprite.
        p.ChangeDirByString("Front");
        p.ChangeDirByString("Up");
        Assert.Equal(ActionListener.Dir.Front, p.myDir);
        Assert.Same(p.Idles[2], p.myRen.sprite);
    }

    [Fact]
    public void J8_CustomAniControllerDrivesTheSpriteAndTesterWalksASquare()
    {
        var p = IntroPlayer();
        var poses = new[] { Sprite.Create("Sit"), Sprite.Create("Wave") };
        // ChangeAnim picks a sprite from c.Sprites by index and sets it directly on the player's
        // renderer.
        var c = Build(() => p.gameObject.AddComponent<CustomAniController>());
        c.Sprites = poses;
        Host.Frame();
        c.ChangeAnim(1);
        Assert.Same(poses[1], p.myRen.sprite);
        c.ChangeAni("Dance");
        // AnimatorOff disables the animator but keeps the state ChangeAni played. AnimatorOn and
        // ChangeDirByString then bring back the left idle sprite.
        c.AnimatorOff();
        Assert.False(p.myAni.enabled);
        Assert.Equal("Dance", p.myAni.CurrentState);
        c.AnimatorOn();
        c.ChangeDirByString("Left");
        Assert.True(p.myAni.enabled && p.myDir == ActionListener.Dir.Left);
        Assert.Same(p.Idles[0], p.myRen.sprite);

        // The test expects Tester's walks to end near (3, 3) within 100 frames, within 0.15 either
        // way.
        p.Tester();
        Host.Frames(100);
        Assert.InRange(p.transform.position.x, 2.85f, 3.15f);
        Assert.InRange(p.transform.position.y, 2.85f, 3.15f);
    }

    /// <summary>
    /// Each offset falls in one angle band. Mostly horizontal offsets such as (-1.5, 0) or (2, -1)
    /// pick a side walk, and mostly vertical ones such as (1, 2) or (1, -2) pick BackWalk or
    /// FrontWalk; the idle index matches that direction.
    /// </summary>
    [Theory]
    [InlineData(-1.5f, 0f, "LeftWalk", 0)]
    [InlineData(1f, 2f, "BackWalk", 3)]
    [InlineData(1f, -2f, "FrontWalk", 2)]
    [InlineData(2f, -1f, "RightWalk", 1)]
    public void J8_TheAngleBandPicksTheWalkAndItArrivesEitherWay(float x, float y, string walk, int idle)
    {
        var p = IntroPlayer();
        p.MoveCommandListener(new Vector2(x, y));
        Assert.Equal(walk, p.myAni.CurrentState);
        // One frame in, the walk is still running; it then ends exactly on the offset whatever its
        // direction.
        Host.Frame();
        Assert.True(p.isActing);
        Assert.True(Host.RunUntil(() => !p.isActing, 60));
        Assert.Equal(new Vector3(x, y, 0), p.transform.position);
        Assert.Same(p.Idles[idle], p.myRen.sprite);
    }

    [Fact]
    public void J9_WallsBlockTheirSideAndFreezeTheBodyUntilTheLastLeaves()
    {
        var p = IntroPlayer();
        var kc = p.myKC;
        Build(() =>
        {
            // A 1.2 by 1.2 trigger parented to the player feeds contacts to its
            // KinemticControllerT, which passes them to the player's kinematic controller.
            var box = Scenes.Make("SideTrigger", p.transform).AddComponent<BoxCollider2D>();
            box.size = new Vector2(1.2f, 1.2f);
            box.isTrigger = true;
            return box.gameObject.AddComponent<KinemticControllerT>().MyController = kc;
        });
        // Two walls on the right, at y 0.6 and -0.6, both touch the trigger, so both must leave
        // before the right side clears. The left wall is on layer 0 and must not set BlockL.
        GameObject upper = Wall(0.9f, 0.6f), lower = Wall(0.9f, -0.6f);
        Wall(-0.9f, 0, 0);
        Host.Frame();
        Assert.True(kc.BlockR && kc.BodyRB.isKinematic && !kc.BlockL);
        // With the right side blocked and the body kinematic, a walk to (1, 0) finishes without
        // moving the player.
        p.MoveCommandListener(new Vector2(1, 0));
        Assert.True(Host.RunUntil(() => !p.isActing, 40));
        Assert.Equal(Vector3.zero, p.transform.position);

        upper.transform.position = new Vector3(9, 0, 0);
        Host.Frames(2);
        Assert.True(kc.BlockR && kc.BodyRB.isKinematic);
        // With the last wall gone, BlockR still holds one frame later.
        lower.transform.position = new Vector3(-9, 0, 0);
        Host.Frame();
        Assert.True(kc.BlockR);
        // Back in contact before the delayed removal runs: the body stays frozen.
        lower.transform.position = new Vector3(0.9f, -0.6f, 0);
        Host.Frames(2);
        Assert.True(kc.BlockR && kc.BodyRB.isKinematic);
        // Once no wall has come back for two frames, the side clears, the body is no longer
        // kinematic and no contact entries remain.
        lower.transform.position = new Vector3(-9, 0, 0);
        Host.Frames(2);
        Assert.False(kc.BlockR || kc.BodyRB.isKinematic);
        Assert.Empty(kc.myBDObjs);
    }

    /// <summary>
    /// A wall 0.9 away on one axis sets the single contact's BlockDir to that side; for example,
    /// (0, -0.9) is below the player and names Front.
    /// </summary>
    [Theory]
    [InlineData(0.9f, 0f, ActionListener.Dir.Right)]
    [InlineData(-0.9f, 0f, ActionListener.Dir.Left)]
    [InlineData(0f, 0.9f, ActionListener.Dir.Back)]
    [InlineData(0f, -0.9f, ActionListener.Dir.Front)]
    public void J9_TheNormalNamesTheSideAndOnlyMotionIntoItIsCancelled(float x, float y, ActionListener.Dir side)
    {
        var p = IntroPlayer();
        Wall(x, y);
        Host.Frame();
        Assert.Equal(side, p.myKC.myBDObjs.Single().BlockDir);

        // toward points at the wall and along is the perpendicular unit axis. For a wall at (0.9,
        // 0), toward is (1, 0) and along is (0, 1), so the move is the diagonal (1, 1).
        var toward = new Vector2(Math.Sign(x), Math.Sign(y));
        var along = new Vector2(toward.y * toward.y, toward.x * toward.x);
        p.Move(toward + along, 3);
        Vector2 step = p.transform.position;
        // Only the share of motion into the wall is cancelled: the 0.06 step keeps its along share
        // of 0.06/√2 ≈ 0.0424, and moving away afterwards covers the full 0.06.
        Assert.Equal(0, Vector2.Dot(step, toward), 5);
        Assert.Equal(0.06f / (float)Math.Sqrt(2), Vector2.Dot(step, along), 4);
        p.Move(toward * -1, 3);
        Assert.Equal(-0.06f, Vector2.Dot((Vector2)p.transform.position - step, toward), 4);
    }

    [Fact]
    public void J10_TheEndingWalksThePlayerDownUnderTheCameraAndFadesToWhite()
    {
        var p = IntroPlayer();
        var cam = GameManager.GetInstance.CameraTrf;
        var cut = Build(() => Scenes.Make("Ending").AddComponent<EndingCut>());
        // AllEnd fades over this one-second whiteFadeDur at the end of the test.
        cut.whiteFadeDur = 1;
        Host.Frame();
        cut.OnAni();
        // OnAni turns the animator on at 0.75 speed, playing the front walk.
        Assert.True(p.myAni.enabled && p.myAni.speed == 0.75f);
        Assert.Equal("FrontWalk", p.myAni.CurrentState);

        // While following is on, the camera takes the player's x and y at z -10; after
        // followPlayerOff it stays where it was.
        cut.followPlayerOn();
        p.transform.position = new Vector3(2, 3, 0);
        Host.Frames(2);
        Assert.Equal(new Vector3(2, 3, -10), cam.position);
        cut.followPlayerOff();
        p.transform.position = new Vector3(4, 3, 0);
        Host.Frames(2);
        Assert.Equal(new Vector3(2, 3, -10), cam.position);

        // CTMoveForeverOn keeps walking the player down, past y -50 in 160 frames, with the camera
        // following at x 4. Turning it off stops the descent at once.
        cut.CTMoveForeverOn();
        Host.Frames(160);
        float y = p.transform.position.y;
        Assert.True(y < -50);
        Assert.Equal(new Vector3(4, y, -10), cam.position);
        cut.CTMoveForeverOff();
        Host.Frames(3);
        Assert.Equal(y, p.transform.position.y);
        cut.CTMoveForeverOn();
        Host.Frames(160);
        // SetWalkingSpeedDown(0.5) brings the walk to a stop within 26 frames, after which y no
        // longer changes.
        cut.SetWalkingSpeedDown(0.5f);
        Host.Frames(26);
        y = p.transform.position.y;
        Host.Frames(3);
        Assert.Equal(y, p.transform.position.y);

        var fade = GameManager.GetInstance.FadeImg;
        // Starting from alpha 0, the fade is halfway after 25 frames, 0.5 s of its 1 s.
        fade.color = new Color(1, 1, 1, 0);
        cut.AllEnd();
        Host.Frames(25);
        Assert.Equal(0.5f, fade.color.a, 2);
    }

    [Fact]
    public void J11_SnowModeSwapsThePlayersLookAndFootprintsFadeBackToThePool()
    {
        var p = IntroPlayer();
        var steps = new[] { Sprite.Create("StepL"), Sprite.Create("StepR") };
        // The snow player carries its own disabled SpriteRenderer and an Animator. The footprint
        // asset's SnowFootstep points back at the generator, and the same asset is the generator's
        // pooled footprint prefab.
        var gen = Build(() =>
        {
            var g = Scenes.Make("SnowPlayer");
            g.AddComponent<SpriteRenderer>().enabled = false;
            g.AddComponent<Animator>();
            var s = g.AddComponent<SnowFootStepGenerator>();
            s.stepSprites = steps;
            var print = Host.MakeAsset(Scenes.Make("Footprint"));
            var f = print.AddComponent<SnowFootstep>();
            Scenes.Set(f, "myGenerator", s);
            Scenes.Set(f, "myRen", print.AddComponent<SpriteRenderer>());
            Scenes.Set(s, "sakuraPrefab", print);
            return s;
        });
        SpriteRenderer snowRen = gen.GetComponent<SpriteRenderer>(), ownRen = p.myRen;
        Animator snowAni = gen.GetComponent<Animator>(), ownAni = p.myAni;
        ownRen.sprite = p.Idles[2];
        // SnowModeOn parents the snow player to the player, hands rendering and animation to its
        // own components and copies the current sprite across.
        gen.SnowModeOn();
        Assert.Same(p.transform, gen.transform.parent);
        Assert.True(snowRen.enabled && snowAni.enabled && !ownRen.enabled && !ownAni.enabled);
        Assert.Same(p.Idles[2], snowRen.sprite);

        // Walk commands now drive the snow animator and its idle sprites, and the child ends where
        // the player does.
        p.MoveCommandListener(new Vector2(1, 0));
        Assert.Equal("RightWalk", snowAni.CurrentState);
        Assert.True(Host.RunUntil(() => !p.isActing, 40));
        Assert.Equal(new Vector3(1, 0, 0), gen.transform.position);
        Assert.Same(p.Idles[1], snowRen.sprite);

        // A footprint for index 1 gets steps[1] and is placed unparented, 0.08 above the player.
        // After 25 frames it is at alpha 0.75, and after 51 frames it is turned off.
        gen.GenFootStep(1);
        var step = Object.FindObjectOfType<SnowFootstep>();
        var stepRen = step.GetComponent<SpriteRenderer>();
        Assert.Null(step.transform.parent);
        Assert.Equal(new Vector3(1, 0.08f, 0), step.transform.position);
        Assert.Same(steps[1], stepRen.sprite);
        Host.Frames(25);
        Assert.Equal(0.75f, stepRen.color.a, 2);
        Host.Frames(26);
        Assert.False(step.gameObject.activeSelf);
        // The next footprint reuses the same pooled object with its alpha reset to 1 instead of
        // creating another.
        gen.GenFootStep(0);
        Assert.Same(step, Object.FindObjectOfType<SnowFootstep>());
        Assert.Equal(1f, stepRen.color.a);

        // SnowModeChange detaches the child and re-enables the player's own renderer with the last
        // sprite, while the player's own animator stays off.
        gen.SnowModeChange();
        Assert.Null(gen.transform.parent);
        Assert.True(!snowRen.enabled && ownRen.enabled && !ownAni.enabled);
        Assert.True(p.myRen == ownRen && p.myAni == ownAni);
        Assert.Same(p.Idles[1], ownRen.sprite);
    }

    [Fact]
    public void J11_SnowFadeCoversTheCameraSetsThePlayerInAndGoesToTitle()
    {
        var p = IntroPlayer();
        // Registers an empty Debug_GoIntro scene so that GoTitle has a scene to load.
        Host.RegisterScene("Debug_GoIntro", () => { });
        var cam = GameManager.GetInstance.CameraTrf;
        var cover = Build(() => Scenes.Make("SnowFade").AddComponent<SnowFadeOnOffer>());
        Scenes.Set(cover, "plusElevatorPosition", new Vector3(0, -1, 0));
        Scenes.Set(cover, "plusMovePosition", new Vector3(0, 2, 0));
        // In fade mode the cover tracks the camera at z -5; after SetOffFadeMode it stays at the
        // last point it tracked.
        cover.SetOnFadeMode();
        cam.position = new Vector3(3, 4, -10);
        Assert.Equal(new Vector3(3, 4, -5), cover.transform.position);
        cover.SetOffFadeMode();
        cam.position = Vector3.zero;
        Assert.Equal(new Vector3(3, 4, -5), cover.transform.position);

        var elevator = Scenes.Make("Elevator").transform;
        elevator.position = new Vector3(5, 5, 0);
        // SetInPlayer puts the player at the elevator plus plusElevatorPosition, (5, 5) + (0, -1)
        // = (5, 4), and the camera at the player plus plusMovePosition, (5, 6), at z -10.
        cover.SetInPlayer(elevator);
        Assert.Equal(new Vector3(5, 4, 0), p.transform.position);
        Assert.Equal(new Vector3(5, 6, -10), cam.position);
        cover.GoTitle();
        Host.Frame();
        Assert.Equal("Debug_GoIntro", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J12_PetalsSpawnAroundTheCameraFallFadeAndComeBackFromThePool()
    {
        LoadIntro();
        var colors = new[] { new Color(1, 0.8f, 0.9f, 1), new Color(1, 1, 0.9f, 1) };
        // One falling type with an animation, two colours and a Spin trigger. Spawns come 1 s
        // apart, and each petal's timer and fade are short enough that it is gone before the next
        // spawn is due.
        var sm = Build(() =>
        {
            var m = Scenes.Make("SakuraManager").AddComponent<SakuraManager>();
            m.fallingDatas = new[] { new SakuraManager.fallingObjectInfo { basicSprite = Sprite.Create("Petal"), isHaveAnim = true, Colors = colors, AnimTriggers = new[] { "Spin" } } };
            Scenes.Set(m, "TimeGap", 1f);
            m.sakuraGenRange = new SakuraManager.SakuraGenRange { X = -3, Yminus = 1, Yplus = 2 };
            var petal = m.sakuraPrefab = Host.MakeAsset(Scenes.Make("Petal"));
            var s = petal.AddComponent<Sakura>();
            s.XSpeed = 1;
            s.YSpeed = 2;
            s.XRandomValue = 0;
            Scenes.Set(s, "mySM", m);
            Scenes.Set(s, "myTrf", petal.transform);
            Scenes.Set(s, "myAnim", petal.AddComponent<Animator>());
            Scenes.Set(s, "myRen", petal.AddComponent<SpriteRenderer>());
            Scenes.Set(s, "fixedTImer", 0.5f);
            Scenes.Set(s, "fadeTime", 0.2f);
            return m;
        });
        Host.Frame();
        var one = Object.FindObjectsOfType<Sakura>().Single();
        var ren = one.GetComponent<SpriteRenderer>();
        var at = one.transform.position;
        // The first petal spawns around the camera, within 13.4 either side in x and 7.6 in y,
        // with the type's sprite, one of its colours and its trigger.
        Assert.True(Math.Abs(at.x) < 13.4f && Math.Abs(at.y) < 7.6f && at.z == 0);
        Assert.Same(sm.fallingDatas[0].basicSprite, ren.sprite);
        Assert.Contains(ren.color, colors);
        Assert.Equal("Spin", one.GetComponent<Animator>().Triggers.Single());
        // With XSpeed 1, YSpeed 2 and XRandomValue 0, ten frames of 0.02 s move the petal by
        // (-0.2, -0.4).
        Host.Frames(10);
        Assert.Equal(at.x - 0.2f, one.transform.position.x, 4);
        Assert.Equal(at.y - 0.4f, one.transform.position.y, 4);

        // Within 40 more frames its 0.5 s timer and 0.2 s fade are over, so it is off at alpha 0.
        // The next spawn reuses it from the pool at full alpha.
        Host.Frames(30);
        Assert.False(one.gameObject.activeSelf);
        Assert.Equal(0f, ren.color.a);
        Assert.True(Host.RunUntil(() => one.gameObject.activeSelf, 20));
        Assert.Single(Object.FindObjectsOfType<Sakura>());
        Assert.Equal(1f, ren.color.a);

        // SetSakura2 spawns at least one petal at y 9, and SetSakura spawns one at the range's X
        // of -3.
        sm.SetSakura2();
        Assert.Contains(Object.FindObjectsOfType<Sakura>(), s => s.transform.position.y == 9);
        sm.SetSakura();
        Assert.Contains(Object.FindObjectsOfType<Sakura>(), s => s.transform.position.x == -3);
    }
}
