// The scenes as the Unity editor would hold them: the objects of "Intro" (with the managers that
// live across scenes) and a few real parts of "FirstRoom", their fields set as the scene files set
// them, the PlayMaker globals and the item prefabs. Art is blank placeholder sprites. This is the
// host's part; every behaviour comes from the game's classes.
using System;
using System.Reflection;
using HutongGames.PlayMaker;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Objects are built through Make and Set only, so each field the game's classes need is filled in
/// here before the scene's first frame. Any field left unset stays null.
/// </summary>
public static class Scenes
{
    /// <summary>The objects the host reaches later, as the player would through the screen.</summary>
    public static Button NewStartButton;
    /// <summary>
    /// Set only when FirstRoom is built, so it stays null while Intro is the active scene; Program
    /// reads it only after FirstRoom is reached.
    /// </summary>
    public static GameObject Fridge;

    /// <summary>
    /// Each name is used twice: as the PlayMaker global "Have" + name and as the resource "Prefab/"
    /// + name. The strings passed to ObjectManager.GetItemS must match one of them exactly.
    /// </summary>
    public static readonly string[] ItemNames = { "키몰드", "물이 찬 키몰드", "얼음 열쇠", "새알", "곧 부화하는 새알" };

    /// <summary>Resets the engine, declares the globals, registers the prefabs and both scenes.</summary>
    public static void Install()
    {
        Host.Reset();
        // These globals are declared once, before any scene is built, so the scene objects can
        // read them by name from their first frame.
        FsmVariables globals = PlayMakerGlobals.Instance.Variables;
        globals.Declare(new FsmString("SaveDataName"));
        globals.Declare(new FsmString("SaveSceneName"));
        globals.Declare(new FsmVector3("SavePosition"));
        // Five names give five bool globals, each "Have" followed by the item name.
        foreach (string item in ItemNames) globals.Declare(new FsmBool("Have" + item));
        Host.Build(() =>
        {
            foreach (string item in ItemNames)
            {
                // AddItemButton labels a list button with the prefab's name and shows
                // ItemInfo.itemImage. Both therefore come from the item name here, and the world
                // sprite and the menu image are the same Sprite.
                GameObject prefab = Host.MakeAsset(new GameObject(item));
                Sprite art = Sprite.Create(item);
                prefab.AddComponent<SpriteRenderer>().sprite = art;
                prefab.AddComponent<ItemInfo>().itemImage = art;
                // The path is "Prefab/" plus the exact item name, the Resources/Prefab/name layout
                // that ItemInfo's summary describes.
                Host.RegisterResource("Prefab/" + item, prefab);
            }
        });
        // The registered names must match the names used to load: Program loads "Intro", and
        // startingInfo names "FirstRoom".
        Host.RegisterScene("Intro", BuildIntro);
        Host.RegisterScene("FirstRoom", BuildFirstRoom);
    }

    /// <summary>Sets a field the scene file sets, public or [SerializeField] private.</summary>
    public static void Set(object target, string field, object value)
    {
        // GetField finds public or private fields declared on the runtime type, and public ones it
        // inherits, but not private fields of a base class. A name it cannot find gives null, and
        // the SetValue call then throws NullReferenceException. A value of the wrong type makes
        // SetValue throw ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the child keeps its local position, which is zero for a
        // new object. A child therefore starts at its parent's position.
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The managers share the one Managers object, with the camera, player, render camera and
    /// canvas as its children. The question mark, the item button prefab and the intro canvas are
    /// separate roots.
    /// </summary>
    static void BuildIntro()
    {
        GameObject managers = Make("Managers");
        GameManager game = managers.AddComponent<GameManager>();
        ObjectManager objects = managers.AddComponent<ObjectManager>();
        ButtonManager buttons = managers.AddComponent<ButtonManager>();
        SoundManager sound = managers.AddComponent<SoundManager>();
        MyDialogueManger dialogue = managers.AddComponent<MyDialogueManger>();
        TestManager test = managers.AddComponent<TestManager>();
        managers.AddComponent<MenuController>();
        objects.myFSM = managers.AddComponent<PlayMakerFSM>();
        sound.PublicSoundFSM = Make("PublicSound", managers.transform).AddComponent<PlayMakerFSM>();
        sound.RegionSoundFSM = Make("RegionSound", managers.transform).AddComponent<PlayMakerFSM>();

        GameObject camera = Make("Main Camera", managers.transform);
        // With the camera at x 0, y 0, the screen centre is world (0, 0). The tap Program makes
        // one unit below centre lands on world (0, -1), where the freezer sits under the fridge.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        test.myCamera = camera.AddComponent<Camera>();

        GameObject player = Make("Player", managers.transform);
        player.tag = "Player";
        PlayerAction action = player.AddComponent<PlayerAction>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        action.myKC = player.AddComponent<KinematicController>();
        // The player has only one Rigidbody2D, so GetComponent returns the one added above.
        action.myKC.BodyRB = player.GetComponent<Rigidbody2D>();
        action.Idles = new[] { Sprite.Create("IdleLeft"), Sprite.Create("IdleRight"), Sprite.Create("IdleFront"), Sprite.Create("IdleBack") };
        action.moveSpeed = 3;
        // GameManager and TestManager share the same player object.
        game.Player = test.Player = player;

        GameObject probe = Host.MakeAsset(Make("IllusionCollider"));
        probe.AddComponent<Rigidbody2D>();
        // The Rigidbody2D is needed because Unity reports 2D trigger contacts only when at least
        // one collider in the pair has a Rigidbody2D.
        probe.AddComponent<BoxCollider2D>().isTrigger = true;
        objects.illusionCollider = probe;

        // As a child of the camera, the fade follows the camera.
        game.Fade = Make("Fade", camera.transform);
        game.Fade.AddComponent<SpriteRenderer>();
        Set(game, "white", Material.Create("White"));
        // These are the values a new start reads: the scene FirstRoom, which Program waits for,
        // and the position (1, -2, 0).
        Set(game, "startingInfo", new GameManager.StartingInfo { StartPlayerPosition = new Vector3(1, -2, 0), startingSceneName = "FirstRoom" });

        // The RectTransform type given to the constructor replaces the plain Transform, which the
        // UI objects parented under it need. Make cannot do this, because it creates a plain
        // Transform.
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        canvas.SetParent(managers.transform, false);
        game.FadeImg = Make("FadeImage", canvas, false).AddComponent<Image>();
        game._LoadingBar = Make("LoadingBar", canvas, false).AddComponent<Slider>();
        test.debug = Make("DebugText", canvas).AddComponent<Text>();
        Set(test, "myScoreArray", new float[5]);

        objects.itemMenuPannel = Make("ItemMenu", canvas);
        Tutorial_ScrollView list = Make("ItemList", objects.itemMenuPannel.transform).AddComponent<Tutorial_ScrollView>();
        // ItemList is the list's own transform, so AddItemButton instantiates each button directly
        // under the list.
        list.ItemList = list.transform;
        // The button prefab is a root, not a child of the list. Program's GetComponentInChildren
        // on HaveItemMenu therefore finds the first clone, not the prefab.
        GameObject itemButton = Make("ItemButton");
        itemButton.AddComponent<Image>();
        itemButton.AddComponent<Tutorial_Button>().ButtonText = Make("Label", itemButton.transform).AddComponent<Text>();
        Host.MakeAsset(itemButton);
        list.ButtonPrefab = itemButton;
        objects.HaveItemMenu = list;
        // ItemImage starts inactive. Tutorial_ScrollView.ItemExplainOff closes the image only
        // while ItemUIImage.sprite is still the explained item's image.
        objects.ItemImageSclae = Make("ItemImage", canvas, false);
        objects.ItemUIImage = objects.ItemImageSclae.AddComponent<Image>();

        // Both buttons start active. HideButton and ButtonAppear toggle them as lock reasons are
        // added or the list of reasons empties.
        buttons.myJoy = Make("Joystick", canvas).AddComponent<Button>();
        buttons.AButton = Make("AButton", canvas).AddComponent<Button>();
        // ExitButton starts hidden. ExitButtonOn activates it and adds a listener, and
        // ExitButtonOff removes that listener and hides it again.
        buttons.ExitButton = Make("ExitButton", canvas, false).AddComponent<Button>();
        buttons.myJoyDragButton = Make("JoystickDrag", canvas, false);
        buttons.AButtonDragButton = Make("AButtonDrag", canvas, false);

        GameObject mark = Make("QuestionMark");
        objects.myEventQuestionMark = mark.AddComponent<EventQuestionMark>();
        Set(objects.myEventQuestionMark, "hello", new[] { Sprite.Create("Look"), Sprite.Create("Talk") });
        Set(objects.myEventQuestionMark, "myRen", mark.AddComponent<SpriteRenderer>());
        Set(objects.myEventQuestionMark, "myCol", mark.AddComponent<BoxCollider2D>());

        GameObject shot = Make("RenderCamera", managers.transform);
        // The render camera draws into a 256 by 256 texture with a 24-bit depth buffer.
        // RenderCamera.RenderToTexture renders into it after the frame has been drawn.
        shot.AddComponent<Camera>().targetTexture = new RenderTexture(256, 256, 24);
        objects.MCamera = shot.AddComponent<RenderCamera>();

        dialogue.DSC = managers.AddComponent<DialogueSystemController>();
        dialogue.CT = managers.AddComponent<ConversationTrigger>();
        // [var=GetItem] is Dialogue System markup, replaced by the value of the variable GetItem
        // when the line is shown.
        dialogue.DSC.initialDatabase.conversations.Add(new Conversation("Get Item", "You got [var=GetItem]."));
        dialogue.DSC.initialDatabase.conversations.Add(new Conversation("CantExplain", "Nothing more to say about it."));
        dialogue.DSC.initialDatabase.conversations.Add(new Conversation("[System]Custom", "[var=Custom]"));
        dialogue.DSC.initialDatabase.conversations.Add(new Conversation("[System]MixFail", "They don't go together."));
        dialogue.ConverUI = Make("ConversationUI", canvas);
        dialogue.SystemUI = Make("SystemUI", canvas);
        dialogue.askTextUI = Make("AskText", dialogue.ConverUI.transform);
        dialogue.askTextUI2 = Make("AskText2", dialogue.SystemUI.transform);
        dialogue.PortraitPanel = Make("Portrait", dialogue.ConverUI.transform);
        dialogue.PortraitImage = dialogue.PortraitPanel.AddComponent<Image>();
        // The subtitle line is given a RectTransform for the same reason as the canvas, because it
        // holds a UI Text.
        dialogue.ConverSubLine = new GameObject("SubtitleLine", typeof(RectTransform));
        dialogue.ConverSubLine.transform.SetParent(dialogue.ConverUI.transform, false);
        dialogue.ConverSubLine.AddComponent<Text>();

        GameObject intro = new GameObject("IntroCanvas", typeof(RectTransform));
        IntroSceneUI introUI = intro.AddComponent<IntroSceneUI>();
        Button newStart = NewStartButton = Make("NewStart", intro.transform).AddComponent<Button>();
        Button load = Make("Continue", intro.transform).AddComponent<Button>();
        // The Continue button is also AutoLoadButtonObj, so both fields refer to the same object.
        Set(introUI, "buttons", new[] { newStart, load });
        Set(introUI, "fade", Make("IntroFade", intro.transform, false).AddComponent<Image>());
        Set(introUI, "AutoLoadButtonObj", load.gameObject);
        IntroNewStartUI newStartUI = intro.AddComponent<IntroNewStartUI>();
        PlayMakerFSM introFSM = intro.AddComponent<PlayMakerFSM>();
        Set(newStartUI, "myFSM", introFSM);
        // A click on New Start reaches IntroNewStartUI.ButtonClick, whose FSM is introFSM.
        newStart.onClick.AddListener(newStartUI.ButtonClick);
        // The Intro FSM graph's part: a new start locks the intro and starts the game.
        introFSM.Hook("DoNewStart", () =>
        {
            // Within this document, this hook is the only call to GameManager.NewStart. IntroLock
            // runs before it.
            ObjectManager.GetInstance.IntroLock();
            GameManager.GetInstance.NewStart();
        });
    }

    static void BuildFirstRoom()
    {
        // The fridge is built inactive. Program opens it through ObjectManager.InveModeOn.
        GameObject fridge = Fridge = Make("Fridge", null, false);
        Refiframe frame = fridge.AddComponent<Refiframe>();
        InveMode close = fridge.AddComponent<InveMode>();
        close.Parent = Make("FridgeSpot");
        close.myFSM = fridge.AddComponent<PlayMakerFSM>();
        // These shelf variables sit on the same FSM that IceChecker gets below, so the shelves and
        // the freezer share one set of values.
        close.myFSM.FsmVariables.Declare(new FsmBool("RefriUpperItemOn"));
        close.myFSM.FsmVariables.Declare(new FsmString("UpperItemName"));
        close.myFSM.FsmVariables.Declare(new FsmBool("RefriLowerItemOn"));
        close.myFSM.FsmVariables.Declare(new FsmString("LowerItemName"));

        GameObject upper = Make("OnUpperItem", fridge.transform);
        upper.transform.localPosition = new Vector3(0, 1, 0);
        // The upper shelf's collider starts disabled.
        upper.AddComponent<BoxCollider2D>().enabled = false;
        PlaceItem place = upper.AddComponent<PlaceItem>();
        place.myFrame = frame;
        place.isUpPlace = true;
        place.AniFsm = upper.AddComponent<PlayMakerFSM>();
        place.Seen = Make("Seen", upper.transform);
        // The Seen renderer starts hidden.
        place.Seen.AddComponent<SpriteRenderer>().enabled = false;

        GameObject ice = Make("Freezer", fridge.transform);
        ice.transform.localPosition = new Vector3(0, -1, 0);
        // This enabled collider, at local (0, -1, 0), is the one Program's freezer tap is aimed
        // at.
        ice.AddComponent<BoxCollider2D>();
        IceChecker checker = ice.AddComponent<IceChecker>();
        checker.myFSM = close.myFSM;
        // The freezer works on the upper shelf only, the PlaceItem with isUpPlace set.
        checker.MP = place;

        frame.UpperObject = upper;
        frame.EggEventUI = new GameObject("EggEventUI", typeof(RectTransform));
        frame.EggEventUI.SetActive(false);
        // The cast to RectTransform succeeds only because EggEventUI was created with a
        // RectTransform. On a plain Transform it would throw InvalidCastException.
        frame.EggEventUI.AddComponent<EggEvent>().myRectTrf = (RectTransform)frame.EggEventUI.transform;
    }
}
