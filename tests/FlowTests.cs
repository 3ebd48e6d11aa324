/*
 * Runs the game's flow through the test host. It covers the intro buttons and the continue check,
 * new start and loading a save slot, scene changes behind the fade, fades and the colour flash,
 * camera moves and zoom, time attack scoring, manager singletons, the score ranking, time
 * formatting, touch lock reasons and loading progress. Saves go through ES2 with a file name and
 * tag, and the PlayMaker globals carry the save name, scene and position between scripts. Frame
 * counts assume 0.02 s per frame, so 50 frames make one second.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlowTests : GameTest
{
    /// <summary>
    /// The PlayMaker global variables, which hold the save slot name, the saved scene and position,
    /// and the item flags.
    /// </summary>
    static FsmVariables Globals => PlayMakerGlobals.Instance.Variables;

    [Fact]
    public void J1_OpeningFadeHoldsTheButtonsForOneSecond()
    {
        // Any autosave file makes Continue appear. New Start stays off for about the first second:
        // still off at 48 frames and on by 52.
        ES2.Save(1, "AutoSavedData.txt?tag=x");
        LoadIntro();
        Assert.False(Scenes.NewStartButton.enabled);
        Host.Frames(48);
        Assert.False(Scenes.NewStartButton.enabled);
        Host.Frames(4);
        Assert.True(Scenes.NewStartButton.enabled);

        IntroSceneUI intro = Object.FindObjectOfType<IntroSceneUI>();
        GameObject continueButton = intro.transform.Find("Continue").gameObject;
        intro.AutoLoadButtonSet();
        Assert.True(continueButton.activeSelf);
        // Deleting the autosave makes AutoLoadButtonSet hide Continue again.
        ES2.Delete("AutoSavedData.txt");
        intro.AutoLoadButtonSet();
        Assert.False(continueButton.activeSelf);
    }

    [Fact]
    public void J2_NewStartLoadsFirstRoomAndLiftsTheIntroLock()
    {
        ES2.Save(1, "AutoSavedData.txt?tag=x");
        LoadIntro();
        PlayMakerFSM introFSM = Object.FindObjectOfType<IntroNewStartUI>().GetComponent<PlayMakerFSM>();
        Host.RunUntil(() => Scenes.NewStartButton.enabled, 100);
        // With an autosave on disk, New Start only sends QuestionNewStart to the intro FSM and
        // does not change map.
        Scenes.NewStartButton.OnPointerClick(new PointerEventData());
        Assert.Equal(new[] { "QuestionNewStart" }, introFSM.SentEvents);
        Assert.False(GameManager.GetInstance.MapChanging);

        ES2.Delete("AutoSavedData.txt");
        // With no autosave, New Start sends DoNewStart and starts the map change with touch
        // locked. It ends in FirstRoom at (1, -2) with the Intro lock lifted, the item menu shown
        // and OutOfIntro set.
        Scenes.NewStartButton.OnPointerClick(new PointerEventData());
        Assert.Equal("DoNewStart", introFSM.SentEvents.Last());
        Assert.True(GameManager.GetInstance.MapChanging);
        Assert.False(ButtonManager.GetInstance.MapTouchOn);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "FirstRoom" && !GameManager.GetInstance.MapChanging, 100));
        Assert.Equal(new Vector3(1, -2, 0), GameManager.GetInstance.Player.transform.position);
        Assert.DoesNotContain("Intro", ButtonManager.GetInstance.lockingReasons);
        Assert.True(ObjectManager.GetInstance.itemMenuPannel.activeSelf);
        Assert.True(ObjectManager.GetInstance.OutOfIntro);
    }

    [Fact]
    public void J3_ContinueRestoresSlotItemsSceneAndPosition()
    {
        LoadIntro();
        ObjectManager objects = ObjectManager.GetInstance;
        // The two save files each hold one different item under the HaveItemsCount and HaveItems.N
        // tags, so the loaded items show which file was read.
        ES2.Save(1, "AutoSavedData.txt?tag=HaveItemsCount");
        ES2.Save("새알", "AutoSavedData.txt?tag=HaveItems.0");
        ES2.Save(1, "SaveData3.txt?tag=HaveItemsCount");
        ES2.Save("키몰드", "SaveData3.txt?tag=HaveItems.0");
        // The FSM graph's part: the chosen slot becomes the working save.
        objects.myFSM.Hook("LoadData", () => File.Copy(Path.Combine(SaveFolder, Globals.FindFsmString("SaveDataName").Value),
            Path.Combine(SaveFolder, objects.currentDataName), true));

        // IntroLock adds a lock reason, which LoadSceneData later lifts, leaving no reasons at
        // all.
        objects.IntroLock();
        // "Auto" maps to AutoSavedData.txt and "3" to SaveData3.txt. Each load sends LoadData,
        // replaces the item list and sets the Have flag for each loaded item.
        objects.LoadData("Auto");
        Assert.Equal("AutoSavedData.txt", objects.SaveDataName);
        Assert.Equal(new[] { "새알" }, objects.HaveItems.Select(i => i.name));
        objects.LoadData("3");
        Assert.Equal("SaveData3.txt", Globals.FindFsmString("SaveDataName").Value);
        Assert.Equal(new[] { "LoadData", "LoadData" }, objects.myFSM.SentEvents);
        Assert.Equal(new[] { "키몰드" }, objects.HaveItems.Select(i => i.name));
        Assert.True(Globals.FindFsmBool("Have키몰드").Value);

        // LoadSceneData reads the saved scene name and position from the globals, loads that
        // scene, and puts the player there with touch unlocked.
        Globals.FindFsmString("SaveSceneName").Value = "FirstRoom";
        Globals.FindFsmVector3("SavePosition").Value = new Vector3(3, 1, 0);
        GameManager.GetInstance.LoadSceneData();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "FirstRoom" && !GameManager.GetInstance.MapChanging, 200));
        Assert.Equal(new Vector3(3, 1, 0), GameManager.GetInstance.Player.transform.position);
        Assert.Empty(ButtonManager.GetInstance.lockingReasons);
        Assert.True(ButtonManager.GetInstance.MapTouchOn);
    }

    [Fact]
    public void J4_SceneChangeMovesPlayerAndCameraBehindTheFade()
    {
        LoadIntro();
        GameManager game = GameManager.GetInstance;
        PlayerAction player = game.Player.GetComponent<PlayerAction>();
        GameObject door = Build(() => Scenes.Make("Door"));
        door.transform.position = new Vector3(4, 2, 0);
        // With CameraFollow on, the camera ends on the player at z -10 after the change.
        game.CameraFollow = true;

        // Given a door, the player lands on the door's position facing the named direction once
        // the scene has loaded behind the fade; touch stays locked until then.
        game.ChangePlayerArea(new Vector2(1, 0), Vector2.zero, "FirstRoom", door, "Back");
        Assert.True(game.MapChanging);
        Assert.False(ButtonManager.GetInstance.MapTouchOn);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "FirstRoom" && !game.MapChanging, 200));
        Assert.Equal(new Vector3(4, 2, 0), game.Player.transform.position);
        Assert.Equal(new Vector3(4, 2, -10), Camera.main.transform.position);
        Assert.Equal(ActionListener.Dir.Back, player.myDir);
        Assert.True(ButtonManager.GetInstance.MapTouchOn);

        // ChangePlayerAreaC with no scene name only moves: the camera goes to (-2, 1, -10) and the
        // scene stays FirstRoom.
        game.StartCoroutine(game.ChangePlayerAreaC(Vector2.zero, new Vector2(-2, 1)));
        Assert.True(Host.RunUntil(() => !game.MapChanging, 100));
        Assert.Equal(new Vector3(-2, 1, -10), Camera.main.transform.position);
        Assert.Equal("FirstRoom", SceneManager.GetActiveScene().name);

        // MapLoader shows the loading bar until the scene has loaded, then hides it.
        Build(() => Scenes.Make("Exit").AddComponent<MapLoader>()).NextLoadLevel("Intro");
        Assert.True(game._LoadingBar.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => !game._LoadingBar.gameObject.activeSelf, 20));
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);

        Host.RegisterScene("Debug_GoIntro", () => { });
        // GoTitle fades out first and is partly opaque at 25 frames while still in Intro. It then
        // loads Debug_GoIntro with the fade fully opaque.
        game.GoTitle();
        Host.Frames(25);
        Assert.InRange(game.FadeImg.color.a, 0.1f, 0.99f);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Debug_GoIntro", 40));
        Assert.Equal(1f, game.FadeImg.color.a);
    }

    [Fact]
    public void J5_FadesChangeAlphaOverTimeAndFlashRestoresTheSprite()
    {
        LoadIntro();
        GameManager game = GameManager.GetInstance;
        SpriteRenderer fade = game.Fade.GetComponent<SpriteRenderer>();
        // FadeOut over 0.5 s is near alpha 0.5 after 12 frames and fully opaque after 32.
        game.StartCoroutine(game.FadeOut(0.5f));
        Assert.True(game.FadeImg.gameObject.activeSelf);
        Host.Frames(12);
        Assert.InRange(game.FadeImg.color.a, 0.4f, 0.6f);
        Host.Frames(20);
        Assert.Equal(1f, game.FadeImg.color.a);

        // FadeIn brings the fade's SpriteRenderer back to alpha 0, clears Fading and hides the
        // fade image.
        game.StartCoroutine(game.FadeIn(0.5f));
        Assert.True(game.Fading);
        Host.Frames(12);
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Assert.True(Host.RunUntil(() => !game.Fading, 20));
        Assert.Equal(0f, fade.color.a);
        Assert.False(game.FadeImg.gameObject.activeSelf);

        SpriteRenderer sr = Build(() => Scenes.Make("Hurt").AddComponent<SpriteRenderer>());
        sr.sharedMaterial = Material.Create("Sprite");
        // Reading material first gives the renderer its own copy, so the flash must put back
        // exactly that object.
        Material own = sr.material;
        Color green = new Color(0, 1, 0, 1), red = new Color(1, 0, 0, 1), blue = new Color(0, 0, 1, 1);
        sr.color = green;
        var blank = new[] { new blankValue { color = red, time = 0.1f }, new blankValue { color = blue, time = 0.1f } };
        // blankEXE swaps in the White material and shows each colour for its time, 0.1 s or five
        // frames. It then restores the colour and material it started with.
        game.blankEXE(sr, blank);
        Assert.Equal("White", sr.sharedMaterial.name);
        Assert.Equal(red, sr.color);
        Host.Frames(8);
        Assert.Equal(blue, sr.color);
        Host.Frames(8);
        Assert.Equal(green, sr.color);
        Assert.Same(own, sr.sharedMaterial);

        // Destroying the renderer mid-flash stops the sequence where it was: still red and still
        // on White.
        game.blankEXE(sr, blank);
        Object.Destroy(sr.gameObject);
        Host.Frames(12);
        Assert.Equal(red, sr.color);
        Assert.Equal("White", sr.sharedMaterial.name);
    }

    [Fact]
    public void J6_CameraCallsAndZoomInAndOut()
    {
        LoadIntro();
        GameManager game = GameManager.GetInstance;
        Camera cam = Camera.main;
        // SetCameraPosition10 forces z -10 whatever z it is given, CamreaPositionZ0 reports the
        // camera at z 0, and setCameraPosition keeps the given z.
        game.SetCameraPosition10(new Vector3(3, 4, 7));
        Assert.Equal(new Vector3(3, 4, -10), game.GetCameraPosition());
        Assert.Equal(new Vector3(3, 4, 0), game.CamreaPositionZ0());
        game.setCameraPosition(new Vector3(1, 2, -5));
        Assert.Equal(new Vector3(1, 2, -5), cam.transform.position);

        game.SetCameraPosition10(Vector3.zero);
        Transform target = Build(() => Scenes.Make("Clock")).transform;
        target.position = new Vector3(2, 1, 0);
        // zoomX2In adds the Zoom lock, halves the orthographic size from 5 to 2.5, centres on the
        // target at z -10 and shows the exit button.
        TestManager.GetInstance.zoomX2In(target);
        Assert.Contains("Zoom", ButtonManager.GetInstance.lockingReasons);
        Assert.True(Host.RunUntil(() => ButtonManager.GetInstance.ExitButton.gameObject.activeSelf, 40));
        Assert.Equal(2.5f, cam.orthographicSize);
        Assert.Equal(new Vector3(2, 1, -10), cam.transform.position);
        Assert.False(ButtonManager.GetInstance.MapTouchOn);

        // Clicking exit hides the button at once. The camera returns to size 5 at the origin, and
        // touch comes back once the Zoom lock is gone.
        ButtonManager.GetInstance.ExitButton.OnPointerClick(new PointerEventData());
        Assert.False(ButtonManager.GetInstance.ExitButton.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => ButtonManager.GetInstance.MapTouchOn, 40));
        Assert.Equal(5f, cam.orthographicSize);
        Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
        Assert.Empty(ButtonManager.GetInstance.lockingReasons);
    }

    [Fact]
    public void J7_TimeAttackLeavesLoadingOutAndFilesTheScore()
    {
        LoadIntro();
        GameManager game = GameManager.GetInstance;
        // The stopwatch text is created inactive under the fade image's parent and set as
        // timeAttackText; SetTimeAttackMode then shows it.
        Text watch = Build(() => Scenes.Make("Stopwatch", game.FadeImg.transform.parent, false).AddComponent<Text>());
        Scenes.Set(game, "timeAttackText", watch);
        game.SetTimeAttackMode();
        Assert.True(watch.gameObject.activeSelf);
        Host.Frames(30);
        // About 60 frames of play, 1.2 s, are split around a scene change. The clock reads one
        // second and the filed score falls between 1.15 and 1.25, so loading time is not counted.
        game.ChangePlayerArea(Vector2.zero, Vector2.zero, "FirstRoom");
        Assert.True(Host.RunUntil(() => !game.MapChanging, 200));
        Host.Frames(30);
        Assert.StartsWith("00:00:01:<size=16>", watch.text);
        // TimeAttackModeOff freezes the text and files the time as the first entry of the saved
        // score array.
        game.TimeAttackModeOff();
        string shown = watch.text;
        Host.Frames(10);
        Assert.Equal(shown, watch.text);
        float score = ES2.LoadArray<float>("SystemData.txt?tag=System.myScoreArray")[0];
        Assert.InRange(score, 1.15f, 1.25f);

        // After Scenes.Install, loading the intro again reads the score back from the save.
        Scenes.Install();
        LoadIntro();
        Assert.Equal(score, TestManager.GetInstance.GetScoreArrayValue(0));
    }

    [Fact]
    public void J37_TheFirstManagerLivesOnAndItsCopyDestroysItself()
    {
        Host.LoadScene("FirstRoom");
        ButtonManager buttons = Build(() => Scenes.Make("Buttons").AddComponent<ButtonManager>());
        ButtonManager copy = Build(() => Scenes.Make("Copy").AddComponent<ButtonManager>());
        // Loading a scene again keeps the first ButtonManager and destroys the copy, which then
        // tests false through Unity's object equality.
        Host.LoadScene("FirstRoom");
        Assert.True(buttons);
        Assert.False(copy);
        Assert.Same(buttons, ButtonManager.GetInstance);
    }

    [Fact]
    public void AddScore_KeepsTheRankingSortedAndDropsTheSlowest()
    {
        LoadIntro();
        TestManager test = TestManager.GetInstance;
        // The ranking keeps the five lowest times in ascending order and saves them, so 30 is
        // dropped.
        foreach (float s in new[] { 30f, 10f, 20f, 5f, 25f, 1f }) test.AddScore(s);
        Assert.Equal(new[] { 1f, 5f, 10f, 20f, 25f }, Enumerable.Range(0, 5).Select(test.GetScoreArrayValue));
        Assert.Equal(new[] { 1f, 5f, 10f, 20f, 25f }, ES2.LoadArray<float>("SystemData.txt?tag=System.myScoreArray"));
        ES2.Delete("SystemData.txt");
        // A time slower than all five changes nothing and writes no file.
        test.AddScore(40f);
        Assert.Equal(25f, test.GetScoreArrayValue(4));
        Assert.False(ES2.Exists("SystemData.txt"));
    }

    /// <summary>
    /// 3725.456 s splits into 3600 + 120 + 5.456 and is shown as 01:02:05 with the hundredths in a
    /// size-16 tag. Zero and negative times give null.
    /// </summary>
    [Theory]
    [InlineData(3725.456f, "01:02:05:<size=16>46</size>")]
    [InlineData(59.999f, "00:00:59:<size=16>99</size>")]
    [InlineData(0f, null)]
    [InlineData(-3f, null)]
    public void FloatToTime_SplitsHoursMinutesSecondsHundredths(float seconds, string shown)
    {
        LoadIntro();
        Assert.Equal(shown, TestManager.GetInstance.FloatToTime(seconds));
    }

    [Fact]
    public void LockReasons_KeepTouchLockedUntilTheLastIsRemoved()
    {
        LoadIntro();
        ButtonManager buttons = ButtonManager.GetInstance;
        // Touch stays locked while any reason remains: UnLockMapTouch has no effect while Zoom is
        // still held, and the A button stays hidden.
        buttons.AddLockReason("MenuOn");
        buttons.AddLockReason("Zoom");
        buttons.RemoveLockReason("MenuOn");
        buttons.UnLockMapTouch();
        Assert.False(buttons.MapTouchOn || buttons.MenuTouchOn);
        Assert.False(buttons.AButton.gameObject.activeSelf);
        // Removing the last reason unlocks map and menu touch and shows the joystick.
        buttons.RemoveLockReason("Zoom");
        Assert.True(buttons.MapTouchOn && buttons.MenuTouchOn);
        Assert.True(buttons.myJoy.gameObject.activeSelf);
    }

    [Fact]
    public void NextLoadLevel_FeedsLoadProgressToTheBar()
    {
        LoadIntro();
        GameManager game = GameManager.GetInstance;
        var shown = new List<float>();
        game.NextLoadLevel("FirstRoom");
        // Collects the bar's value each frame while the bar is shown, for at most ten frames. The
        // values never go down, include one strictly between 0 and 1, and end at 1.
        while (game._LoadingBar.gameObject.activeSelf && shown.Count < 10)
        {
            Host.Frame();
            shown.Add(game._LoadingBar.value);
        }
        Assert.Equal(shown.OrderBy(v => v), shown);
        Assert.Contains(shown, v => v > 0 && v < 1);
        Assert.Equal(1f, shown.Last());
        Assert.Equal("FirstRoom", SceneManager.GetActiveScene().name);
    }
}
