/*
 * Checks the menu controller, dialogue manager, button layout editor, hint browser and debug
 * helpers by building the panels and fields they need in the scene and asserting on visibility,
 * text and recorded events. The Panel helper and HintMenu create scene objects and assign them
 * into the menu's named fields before any menu call, because the menu acts on those fields. The
 * hint database built here fixes the solved-tag and page numbers that the hint tests trace.
 * Visibility is checked either through activeSelf or through GameObject.Find, which finds only
 * active objects.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using M = MenuController;

public class MenuTests : GameTest
{
    static ButtonManager Buttons => ButtonManager.GetInstance;
    /// <summary>
    /// Looked up anew on each use, so it finds whichever menu the current scene holds.
    /// </summary>
    static M Menu => Object.FindObjectOfType<M>();

    /// <summary>
    /// Creates the object, active unless told otherwise, and stores it in the menu field with the
    /// given name. The tests keep the returned object for activeSelf checks.
    /// </summary>
    static GameObject Panel(string name, string field, bool active = true)
    {
        GameObject go = Scenes.Make(name, null, active);
        Scenes.Set(Menu, field, go);
        return go;
    }

    /// <summary>
    /// The same string is used as display name and as saved tag, so saving true under that tag
    /// marks the hint solved.
    /// </summary>
    static M.hintInfo Hint(string save, params string[] pages) => new M.hintInfo
    {
        hintName = save, saveDataName = save,
        hintPageInfo = pages.Select(p => new M.hintInfoValue { hintText = p }).ToArray()
    };

    M HintMenu()
    {
        LoadIntro();
        M menu = Menu;
        Panel("HintCover", "hintCoverPannel", false);
        Panel("Buttons", "ButtonsPanel");
        menu.hintExplainPannel = Scenes.Make("Explain", null, false);
        menu.hintChoicePannel = Scenes.Make("Choice", null, false);
        menu.hintChoiceButtons = Enumerable.Range(0, 3).Select(i => new M.hintChoiceButton
        {
            hintButton = Scenes.Make("Choice" + i).AddComponent<Button>(),
            hintChoiceText = Scenes.Make("Label" + i).AddComponent<Text>()
        }).ToArray();
        Scenes.Set(menu, "hintImage", Scenes.Make("HintImage").AddComponent<Image>());
        Scenes.Set(menu, "hintText", Scenes.Make("HintText").AddComponent<Text>());
        Scenes.Set(menu, "HintPageNumberText", Scenes.Make("PageNo").AddComponent<Text>());
        Panel("Left", "ButtonLeft");
        Panel("Right", "ButtonRight");
        // Three single hints with 1, 3 and 1 pages, then two groups of two hints and one hint. The
        // first unsolved tag picks which one is shown.
        Scenes.Set(menu, "hintDatabase", new[] { Hint("h0", "a"), Hint("h1", "b1", "b2", "b3"), Hint("h2", "c") });
        Scenes.Set(menu, "multipleHintDatabase", new[]
        {
            new M.multipleHint { multipleSaveDataName = "m0", sameTimeHints = new[] { Hint("s0", "x1", "x2"), Hint("s1", "y") } },
            new M.multipleHint { multipleSaveDataName = "m1", sameTimeHints = new[] { Hint("t0", "z") } },
        });
        return menu;
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// GameObject.Find skips inactive objects, so this reports whether the named object is active.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void J18_DialogueLocksMapTouchUntilTheLastLineAndPicksItsUI()
    {
        LoadIntro();
        MyDialogueManger talk = MyDialogueManger.GetInstance;
        talk.StartConver("Get Item");
        Assert.Same(talk.ConverUI, talk.DSC.dialogueUI);
        Assert.True(talk.askTextUI.activeSelf);
        Assert.False(Buttons.MapTouchOn);
        // Map touch stays locked while a line is open, even across frames, and unlocks one frame
        // after the last line is continued.
        Host.Frames(3);
        Assert.False(Buttons.MapTouchOn);
        DialogueManager.Continue();
        Host.Frame();
        Assert.True(Buttons.MapTouchOn);
        Assert.False(talk.Convering);

        talk.DSC.language = "English";
        // A custom system line is expected to be shown verbatim through the system UI even with
        // the language set to English.
        talk.StartSystemCustom("문이 잠겨 있다.");
        Assert.Equal("문이 잠겨 있다.", DialogueManager.CurrentLine);
        Assert.Same(talk.SystemUI, talk.DSC.dialogueUI);
        Assert.False(talk.askTextUI2.activeSelf);
        DialogueManager.Continue();

        // With no conversation named after the item, ItemExplain falls back to a default line.
        // After a conversation with that title is added, its text is used.
        talk.nowInfo = Scenes.Make("키몰드").AddComponent<ItemInfo>();
        talk.ItemExplain();
        Assert.Equal("Nothing more to say about it.", DialogueManager.CurrentLine);
        DialogueManager.Continue();
        talk.DSC.initialDatabase.conversations.Add(new Conversation("키몰드", "A key mould."));
        talk.ItemExplain();
        Assert.Equal("A key mould.", DialogueManager.CurrentLine);

        talk.ConverToSystem();
        Assert.False(talk.PortraitPanel.activeSelf);
        Assert.Equal(TextAnchor.MiddleCenter, talk.ConverSubLine.GetComponent<Text>().alignment);
        talk.Test();
        Assert.True(talk.PortraitImage.enabled);
        talk.SelectNumber(3);
        Assert.Equal(3, talk.selectN);
    }

    [Fact]
    public void J19_SettingsMenuAutosavesAndHoldsTheMenuLock()
    {
        LoadIntro();
        // The items panel starts active and the settings panel and cover start hidden, so the on
        // and off calls below can be checked as exact swaps.
        GameObject items = Panel("Items", "ItemMenuPannel"), settings = Panel("Settings", "settingMenuPanel", false), cover = Panel("Cover", "MenuCover", false);
        ObjectManager.GetInstance.OutOfIntro = ObjectManager.GetInstance.isAutoSave = true;
        Menu.SettingMenuPanelOn();
        Assert.Contains("SaveAutoData", ObjectManager.GetInstance.myFSM.SentEvents);
        Assert.Contains("Tap", SoundManager.GetInstance.PublicSoundFSM.SentEvents);
        Assert.True(settings.activeSelf && cover.activeSelf && !items.activeSelf);
        // Opening settings adds MenuOn to the locking reasons, and closing removes it, leaving
        // none.
        Assert.Contains("MenuOn", Buttons.lockingReasons);
        Menu.SettingMenuPanelOff();
        Assert.True(!settings.activeSelf && !cover.activeSelf && items.activeSelf);
        Assert.Empty(Buttons.lockingReasons);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J19_ButtonEditorShowsLockedButtonsWhileEditing(bool dynamicJoystick)
    {
        LoadIntro();
        Menu.ButtonSettingPanel = Scenes.Make("ButtonSetting", null, false);
        GameObject buttons = Panel("Buttons", "ButtonsPanel");
        Buttons.isDynamic = dynamicJoystick;
        // Map touch is locked first, to check that the editor still shows the A button and drag
        // handles even while locked.
        Buttons.LockMapTouch();
        Menu.ButtonInterfaceOn();
        Assert.True(Menu.ButtonSettingPanel.activeSelf && !buttons.activeSelf);
        Assert.True(Buttons.AButton.gameObject.activeSelf && Buttons.AButtonDragButton.activeSelf);
        // The joystick drag handle is expected only for a fixed joystick, and both controls stay
        // disabled until editing ends.
        Assert.Equal(!dynamicJoystick, Buttons.myJoyDragButton.activeSelf);
        Assert.False(Buttons.myJoy.enabled || Buttons.AButton.enabled);
        Menu.ButtonInterfaceOff();
        Assert.True(!Menu.ButtonSettingPanel.activeSelf && buttons.activeSelf);
        Assert.False(Buttons.AButton.gameObject.activeSelf || Buttons.AButtonDragButton.activeSelf || Buttons.myJoyDragButton.activeSelf);
        Assert.True(Buttons.myJoy.enabled && Buttons.AButton.enabled);
    }

    [Theory]
    [InlineData("Intro", false)]
    [InlineData("FirstRoom", true)]
    public void J19_IntroUIToggleHidesTheButtonsOnlyInTheIntro(string scene, bool buttonsStay)
    {
        LoadIntro();
        // The Intro is always loaded first, so the managers exist before another scene is loaded
        // on top.
        if (scene != "Intro") Host.LoadScene(scene);
        IntroUI ui = Scenes.Make("IntroUI").AddComponent<IntroUI>();
        ui.ButtonSettingPanel = Scenes.Make("ButtonSetting", null, false);
        ui.ChangeinterfaceState();
        Assert.True(ui.ButtonSettingPanel.activeSelf && Buttons.AButtonDragButton.activeSelf && !Buttons.AButton.enabled);
        ui.ChangeinterfaceState();
        Assert.False(ui.ButtonSettingPanel.activeSelf || ui.isButtonDragOn || Buttons.myJoyDragButton.activeSelf);
        Assert.True(Buttons.AButton.enabled);
        // After toggling off, the A button is expected to stay visible outside the Intro and to be
        // hidden in it.
        Assert.Equal(buttonsStay, Buttons.AButton.gameObject.activeSelf);
    }

    [Fact]
    public void J19_ButtonPositionChangerDragsByTheGrabOffset()
    {
        LoadIntro();
        ButtonPositionChanger changer = Scenes.Make("AButtonDrag").AddComponent<ButtonPositionChanger>();
        changer.Abutton = (RectTransform)new GameObject("A", typeof(RectTransform)).transform;
        changer.Abutton.anchorMin = changer.Abutton.anchorMax = new Vector2(0.2f, 0.8f);
        changer.myRenderer = changer.gameObject.AddComponent<Image>();
        changer.downColor = new Color(1, 0, 0, 1);
        changer.another = Scenes.Make("JoyDrag").AddComponent<ButtonPositionChanger>();
        // The grab happens at (320, 360), 0.25 and 0.5 of a 1280 × 720 screen, against an anchor
        // of (0.2, 0.8), so the offset is (-0.05, 0.3).
        Host.PressMouse(new Vector2(320, 360));
        Host.Frame();
        changer.OnPointerDown(new PointerEventData());
        Assert.True(changer.dragging);
        Assert.Equal(changer.downColor, changer.myRenderer.color);
        Host.MoveMouse(new Vector2(640, 180));
        Host.Frames(2);
        // The move to (640, 180), which is (0.5, 0.25), plus that offset gives (0.45, 0.55).
        Assert.Equal(0.45f, changer.Abutton.anchorMin.x, 4);
        Assert.Equal(0.55f, changer.Abutton.anchorMax.y, 4);
        Host.ReleaseMouse();
        Host.Frame();
        Assert.False(changer.dragging);
        Assert.Equal(changer.upColor, changer.myRenderer.color);

        // When the other changer is already dragging, a press here is expected not to start a
        // drag.
        changer.another.dragging = true;
        changer.OnPointerDown(new PointerEventData());
        Assert.False(changer.dragging);
    }

    [Fact]
    public void J20_HintsFollowTheFirstUnsolvedOneThenTheMultipleList()
    {
        M menu = HintMenu();
        // With h0 solved, the first unsolved hint is index 1, and its advert counts as seen only
        // after the panel has been opened.
        ObjectManager.GetInstance.SaveBool(true, "h0");
        Assert.False(menu.CheckSeeAdvert());
        Assert.Equal(1, menu.nowHintNumber);
        menu.HintInterfaceOn();
        Assert.True(Shown("HintCover") && !Shown("Buttons"));
        menu.HintPanelOn();
        Assert.True(menu.hintExplainPannel.activeSelf);
        Assert.Equal("b1", Text("HintText"));
        Assert.True(menu.CheckSeeAdvert());
        menu.HintPanelOff();
        Assert.False(Shown("HintCover") || menu.hintExplainPannel.activeSelf);
        Assert.True(Shown("Buttons"));

        // Once every single hint is solved, the panel is expected to switch to the choice list of
        // the first multiple group, m0, showing its two hints and hiding the third button.
        ObjectManager.GetInstance.SaveBool(true, "h1");
        ObjectManager.GetInstance.SaveBool(true, "h2");
        Assert.True(menu.CheckSeeAdvert());
        menu.HintPanelOn();
        Assert.True(menu.hintChoicePannel.activeSelf);
        Assert.Equal("s1", menu.hintChoiceButtons[1].hintChoiceText.text);
        Assert.False(menu.hintChoiceButtons[2].hintButton.gameObject.activeSelf);
        // Opening a choice is what marks that multiple hint's advert as seen.
        Assert.False(menu.CheckMultiHintsAD(0));
        menu.SetMultipleHintExplainUI(0);
        Assert.True(menu.CheckMultiHintsAD(0));
        Assert.True(menu.hintExplainPannel.activeSelf && !menu.hintChoicePannel.activeSelf);
        Assert.Equal("x1", Text("HintText"));
        menu.PageUp();
        Assert.Equal("x2", Text("HintText"));
        // PageUp reaches x2, the last of two pages, so the right arrow is expected to hide.
        Assert.False(Shown("Right"));
    }

    [Fact]
    public void J20_PagingHidesTheArrowAtEachEnd()
    {
        M menu = HintMenu();
        menu.nowHintNumber = 1;
        menu.HintPanelOn();
        Assert.True(!Shown("Left") && Shown("Right"));
        menu.PageUp();
        // Pages are numbered from 1, so the second page of h1 shows b2 and "2".
        Assert.Equal(("b2", "2"), (Text("HintText"), Text("PageNo")));
        Assert.True(Shown("Left") && Shown("Right"));
        menu.PageUp();
        Assert.True(Shown("Left") && !Shown("Right"));
        menu.PageDown();
        menu.PageDown();
        Assert.Equal("b1", Text("HintText"));
        Assert.True(!Shown("Left") && Shown("Right"));
        menu.nowHintNumber = 2;
        // Hint 2 has a single page, so both arrows are expected to hide.
        menu.SetHintUI();
        Assert.False(Shown("Left") || Shown("Right"));
    }

    [Fact]
    public void J20_WhenEveryHintIsSolvedTheListStaysOnTheLastMultipleHint()
    {
        M menu = HintMenu();
        // Even with m1 solved, the index is expected to stay on the last group, 1, rather than
        // going past the end.
        foreach (string tag in new[] { "h0", "h1", "h2", "m0", "m1" }) ObjectManager.GetInstance.SaveBool(true, tag);
        Assert.True(menu.CheckSeeAdvert());
        Assert.Equal(1, menu.nowMultipleHintNumber);
        menu.HintPanelOn();
        Assert.Equal("t0", menu.hintChoiceButtons[0].hintChoiceText.text);
        Assert.False(menu.hintChoiceButtons[1].hintButton.gameObject.activeSelf);
    }

    [Fact]
    public void J21_MenuStartsTheAdsWithTheAndroidIdAndShowsNothing()
    {
        LoadIntro();
        Host.Frames(3);
        // After a few frames the menu is expected to have set the ad id to this string.
        Assert.Equal("YOUR_ANDROID_GAME_ID", ObjectManager.GetInstance.ad_ID);
    }

    [Fact]
    public void J36_DebugCallsLoadScenesGiveItemsAndJump()
    {
        bool prefabs = false, goIntro = false;
        // These callbacks record that the debug calls asked for the named scenes to load.
        Host.RegisterScene("Prefabs", () => prefabs = true);
        Host.RegisterScene("Debug_GoIntro", () => goIntro = true);
        LoadIntro();
        TestManager test = TestManager.GetInstance;
        test.SetText("a");
        test.SetText("b");
        // The debug text is expected to show the call count before the latest text, so two calls
        // give "2 b".
        Assert.Equal("2 b", test.debug.text);
        test.RightDebug("키몰드");
        Assert.Equal("키몰드", ObjectManager.GetInstance.HaveItems.Single().name);

        test.LoadScene("FirstRoom");
        Host.Frame();
        // CenterDebug is expected to load the Prefabs scene within five frames, keeping FirstRoom
        // as the active scene.
        test.CenterDebug();
        Host.Frames(5);
        Assert.True(prefabs);
        Assert.Equal("FirstRoom", SceneManager.GetActiveScene().name);
        test.LeftDebug();
        Host.Frame();
        Assert.True(goIntro);

        Transform jumper = Scenes.Make("Jumper").transform;
        jumper.localPosition = new Vector3(1, 1, 0);
        // Starting at (1, 1), the jump is expected to be near y 2 after 25 frames and to land at x
        // 3, y 1 by frame 55.
        test.StartCoroutine(test.DoJump(jumper, new Vector2(2, 0), 1, 1));
        Host.Frames(25);
        Assert.Equal(2, jumper.localPosition.y, 1);
        Host.Frames(30);
        Assert.Equal(3, jumper.localPosition.x, 3);
        Assert.Equal(1, jumper.localPosition.y, 3);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void J38_Benchmark03SpawnsTheLabels(int spawnType)
    {
        LoadIntro();
        Font font = new Font("Arial") { material = Material.Create("ArialMat") };
        // Five NPCs are requested. Type 0 is expected to create TextMeshPro labels "@" at size 96,
        // and type 1 TextMesh labels using the font's material.
        Build(() => { var b = Scenes.Make("Bench").AddComponent<Benchmark03>(); b.SpawnType = spawnType; b.NumberOfNPC = 5; b.TheFont = font; return b; });
        Host.Frame();
        if (spawnType == 0)
            Assert.Equal(5, Object.FindObjectsOfType<TextMeshPro>().Count(t => t.text == "@" && t.fontSize == 96));
        else
            Assert.Equal(5, Object.FindObjectsOfType<TextMesh>().Count(t => t.text == "@" && t.GetComponent<Renderer>().sharedMaterial == font.material));
    }
}
