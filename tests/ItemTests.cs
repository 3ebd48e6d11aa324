/*
 * Checks the item, inventory, save, desk close-up and input-button behaviour of the object manager
 * and its helpers by driving the engine host frame by frame and asserting on the resulting
 * objects, PlayMaker globals, dialogue lines and sent FSM events. Each test starts from the base
 * class's fresh engine and save folder, so state such as the held item list and the recorded
 * sounds begins empty. Most tests first load the Intro scene, because the managers reached through
 * GetInstance are expected to exist only after that. Prefabs are read from Resources under
 * "Prefab/", and several tests change their ItemInfo fields before use.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ItemTests : GameTest
{
    static ObjectManager Om => ObjectManager.GetInstance;
    static GameObject Prefab(string name) => (GameObject)Resources.Load("Prefab/" + name);
    static ItemInfo Info(string name) => Prefab(name).GetComponent<ItemInfo>();
    /// <summary>
    /// Reads the PlayMaker global bool named "Have" plus the item name, which the tests expect to
    /// be set while the item is held and cleared when it is removed.
    /// </summary>
    static bool Have(string name) => PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + name).Value;
    /// <summary>
    /// Names of the inventory buttons in child order, which the tests compare against the expected
    /// order of held items.
    /// </summary>
    static string[] Buttons() => Om.HaveItemMenu.GetComponentsInChildren<Tutorial_Button>().Select(b => b.Name).ToArray();
    /// <summary>
    /// The sound manager's FSM records every event sent to it, so this list serves as the log of
    /// requested sounds; tests check its last entry or whether it contains an entry.
    /// </summary>
    static List<string> Sounds => SoundManager.GetInstance.PublicSoundFSM.SentEvents;

    /// <summary>
    /// Press and release each get their own frame, so input handlers see the down and the up as
    /// separate events.
    /// </summary>
    static void Click(Vector2 at)
    {
        Host.PressMouse(at);
        Host.Frame();
        Host.ReleaseMouse();
        Host.Frame();
    }

    [Fact]
    public void J13_DetectAnEventThenPickItUp()
    {
        LoadIntro();
        ButtonManager buttons = ButtonManager.GetInstance;
        GameObject egg = Build(() =>
        {
            EventObject e = new GameObject("새알").AddComponent<EventObject>();
            e.questionMarkPosition = new Vector3(2, 3, 0);
            e.myEventType = EventObject.EventType.Talk;
            return e.gameObject;
        });
        // The question mark is taken before any detection so that the same object can be checked
        // for showing and hiding later.
        GameObject mark = Om.myEventQuestionMark.gameObject;
        // Detecting an item first shows that a later event detection turns the item indicator off.
        Om.DetectingItem(new GameObject("Stone"));
        Assert.True(buttons.isDIOn);
        Om.DetectingEvent(egg);
        Assert.False(buttons.isDIOn);
        Assert.True(buttons.isDEOn && mark.activeSelf);
        // The mark is expected at the event's questionMarkPosition (2, 3, 0) with z forced to -9.
        Assert.Equal(new Vector3(2, 3, -9), mark.transform.position);
        Assert.Equal("Talk", mark.GetComponent<SpriteRenderer>().sprite.name);
        // An event object without an EventObject component is expected to keep the event flag on
        // but hide the mark.
        Om.DetectingEvent(new GameObject("Door"));
        Assert.True(buttons.isDEOn);
        Assert.False(mark.activeSelf);
        Om.OutOfEvent();
        Assert.False(mark.activeSelf || buttons.isDEOn);

        // The egg has to be detected again after OutOfEvent, because GetItem acts on the currently
        // detected object.
        Om.DetectingEvent(egg);
        Om.GetItem();
        Tutorial_Button button = Om.HaveItemMenu.GetComponentInChildren<Tutorial_Button>();
        Assert.Equal(new[] { Prefab("새알") }, Om.HaveItems);
        Assert.Equal("새알", button.ButtonText.text);
        Assert.Same(Info("새알").itemImage, button.GetComponent<Image>().sprite);
        Assert.Same(Info("새알").itemImage, Om.ItemUIImage.sprite);
        Assert.True(Have("새알"));
        Assert.Equal("You got 새알.", DialogueManager.CurrentLine);
        // Closes the pickup line, so the next GetItemS starts its own dialogue line.
        DialogueManager.Continue();

        Om.GetItemS("키몰드");
        Assert.Equal("You got 키몰드.", DialogueManager.CurrentLine);
        Assert.Equal(new[] { "새알", "키몰드" }, Buttons());
    }

    [Fact]
    public void J14_InventoryTargetItemAndObservers()
    {
        LoadIntro();
        foreach (string item in new[] { "새알", "키몰드", "얼음 열쇠" }) Om.AddItem(Prefab(item));
        // The prefab's tag is changed here, so the tag comparisons below test the value set here.
        Info("키몰드").itemTag = "Key";
        Tutorial_Button mould = Om.HaveItemMenu.GetComponentsInChildren<Tutorial_Button>()[1];
        // A first click on the button selects its item as the target and leaves the enlarged image
        // hidden.
        mould.Button_Click();
        Assert.Same(Prefab("키몰드"), Om.TargetItem);
        Assert.False(Om.ItemImageSclae.activeSelf);
        Assert.True(Om.CompareTargetItemName("키몰드") && Om.CompareTargetItemTag("Key"));
        Assert.False(Om.CompareTargetItemName("새알") || Om.CompareTargetItemTag("Egg"));
        Assert.Equal("Key/키몰드", Om.TargetItemTag() + "/" + Om.TargetItemName());
        // A second click on the already selected button is expected to show the item explanation
        // instead, here the fallback line, along with the item's image.
        mould.Button_Click();
        Assert.Equal("Nothing more to say about it.", DialogueManager.CurrentLine);
        Assert.Same(Info("키몰드").itemImage, Om.ItemUIImage.sprite);
        DialogueManager.Continue();
        // Clicking a different button, the first one, is expected to switch the target without
        // opening the enlarged image.
        Om.HaveItemMenu.GetComponentInChildren<Tutorial_Button>().Button_Click();
        Assert.False(Om.ItemImageSclae.activeSelf);

        Host.LoadScene("FirstRoom");
        PlayMakerFSM[] observers = Build(() => new[] { "Door", "Lamp", "Gone" }
            .Select(n => new GameObject(n, typeof(Observer), typeof(PlayMakerFSM)).GetComponent<PlayMakerFSM>()).ToArray());
        // The destroyed observer has to be gone before the notification, so a frame passes first.
        // Its empty event list appears as "" in the joined result.
        Object.Destroy(observers[2].gameObject);
        Host.Frame();
        Om.NotifyItemChange();
        Assert.Equal(new[] { "ItemChange", "ItemChange", "" }, observers.Select(o => string.Join(",", o.SentEvents)));

        Assert.True(Om.HaveItemSearch("얼음 열쇠"));
        Om.RemoveItemByString("얼음 열쇠");
        Om.RemoveItem(Prefab("새알"));
        // A frame is needed before checking the buttons, because the expected button list is only
        // seen after it passes.
        Host.Frame();
        Assert.Equal(new[] { Prefab("키몰드") }, Om.HaveItems);
        Assert.False(Om.HaveItemSearch("얼음 열쇠"));
        Assert.False(Have("얼음 열쇠") || Have("새알"));
        Assert.Equal(new[] { "키몰드" }, Buttons());

        // Adding straight to HaveItems bypasses the menu, so MenuListSet has to be called to
        // rebuild the buttons, and the new item appears last.
        Om.HaveItems.Add(Prefab("새알"));
        Om.MenuListSet();
        Host.Frame();
        Assert.Equal(new[] { "키몰드", "새알" }, Buttons());
        Om.ItemClear();
        Host.Frame();
        Assert.Empty(Om.HaveItems);
        Assert.Empty(Buttons());
        Assert.False(Have("키몰드"));
    }

    [Fact]
    public void IndexByStringFindsTheFirstCopyOrMinusOne()
    {
        LoadIntro();
        // Two copies of the same prefab are held, and the lookup returns the first index, 0, not
        // 2.
        foreach (string item in new[] { "새알", "키몰드", "새알" }) Om.AddItem(Prefab(item));
        Assert.Equal(0, Om.IndexByString("새알"));
        Assert.Equal(1, Om.IndexByString("키몰드"));
        Assert.Equal(-1, Om.IndexByString("얼음 열쇠"));
        // Removing a name that is not held is expected to do nothing, so all three items stay.
        Om.RemoveItemByString("얼음 열쇠");
        Assert.Equal(3, Om.HaveItems.Count);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RemovingOnlyTheTargetItemDeselectsIt(bool byName)
    {
        LoadIntro();
        Om.AddItem(Prefab("새알"));
        Om.AddItem(Prefab("키몰드"));
        // Selects the first button's item, 새알, as the target before anything is removed.
        Om.HaveItemMenu.GetComponentInChildren<Tutorial_Button>().Button_Click();
        // Removing a non-target item by prefab or by name is expected to leave the target
        // unchanged.
        if (byName) Om.RemoveItemByString("키몰드"); else Om.RemoveItem(Prefab("키몰드"));
        Assert.Equal("새알", Om.TargetItemName());
        if (byName) Om.RemoveItemByString("새알"); else Om.RemoveItem(Prefab("새알"));
        Assert.Null(Om.TargetItem);
        Assert.Null(Om.HaveItemMenu.TargetButton);
        // With no target, both comparisons are expected to return false, even against a null tag,
        // and the name and tag getters return empty strings.
        Assert.False(Om.CompareTargetItemName("새알") || Om.CompareTargetItemTag(null));
        Assert.Equal("", Om.TargetItemTag() + Om.TargetItemName());
    }

    [Fact]
    public void AnItemWithoutAHaveGlobalIsStillHeld()
    {
        LoadIntro();
        // The stone prefab is registered only for this test and has no matching Have global, so
        // pickup and removal must work without one.
        Host.Build(() =>
        {
            GameObject stone = Host.MakeAsset(new GameObject("돌"));
            stone.AddComponent<ItemInfo>().itemImage = Sprite.Create("돌");
            Host.RegisterResource("Prefab/돌", stone);
        });
        Om.GetItemS("돌");
        Assert.Equal(new[] { "돌" }, Buttons());
        Om.RemoveItemByString("돌");
        Assert.Empty(Om.HaveItems);
    }

    [Theory]
    [InlineData("키몰드", "새알", "얼음 열쇠")]
    [InlineData("새알", "키몰드", "얼음 열쇠")]
    [InlineData("키몰드", "곧 부화하는 새알", null)]
    public void J15_MixByTheRecipeInEitherOrderOrFail(string on, string dragged, string result)
    {
        LoadIntro();
        // The recipe is defined on 키몰드 only. The first two cases swap which item is dropped on
        // which, and both are expected to yield 얼음 열쇠.
        Info("키몰드").mixWith = Info("새알");
        Info("키몰드").mixResult = Info("얼음 열쇠");
        Om.AddItem(Prefab(on));
        Om.AddItem(Prefab(dragged));
        // OnInfo and DragInfo are set directly as the item dropped onto and the item dragged, in
        // place of a real drag.
        Om.OnInfo = Info(on);
        Om.DragInfo = Info(dragged);
        Tutorial_Button onButton = Om.HaveItemMenu.GetComponentInChildren<Tutorial_Button>();
        onButton.Button_Click();
        // The second click opens the explanation dialogue, which is closed before mixing so that
        // the mix result's line becomes the current one.
        onButton.Button_Click();
        DialogueManager.Continue();
        Om.StartMix();
        // Two frames pass before the result is checked, since the image, sound and line are only
        // asserted after them.
        Host.Frames(2);
        Assert.True(Om.ItemImageSclae.activeSelf);
        Assert.Same(Info(result ?? on).itemImage, Om.ItemUIImage.sprite);
        // A failed mix is expected to play the Error sound, keep both items in their order and
        // show the enlarged image of the item dropped onto.
        Assert.Equal(result == null, Sounds.Contains("Error"));
        Assert.Equal(result == null ? new[] { on, dragged } : new[] { result }, Om.HaveItems.Select(i => i.name));
        Assert.Equal(result == null ? "They don't go together." : "You got " + result + ".", DialogueManager.CurrentLine);
    }

    [Fact]
    public void J16_SaveSlotStoresItemsThenScreenshotThenEvent()
    {
        // A value saved before the Intro loads is expected to be gone after loading, so the
        // counter reads 0 rather than 5.
        ES2.Save(5, "Current.txt?tag=HaveItemsCount");
        LoadIntro();
        Assert.False(ES2.Exists("Current.txt"));
        Assert.Equal(0, Om.LoadInt("HaveItemsCount"));
        Om.AddItem(Prefab("새알"));
        Om.AddItem(Prefab("키몰드"));
        Camera shot = Om.MCamera.GetComponent<Camera>();
        Om.SaveData("1");
        // Saving slot "1" is expected to set the PlayMaker global SaveDataName to SaveData1.txt
        // and to write the item count and each item's name under an indexed tag at once.
        Assert.Equal("SaveData1.txt", PlayMakerGlobals.Instance.Variables.FindFsmString("SaveDataName").Value);
        Assert.Equal(2, Om.LoadInt("HaveItemsCount"));
        Assert.Equal("키몰드", Om.LoadString("HaveItems.1"));
        // The screenshot render and the SaveData event are deferred, so both are zero right after
        // SaveData and each happens once after two frames.
        Assert.Equal(0, shot.renderCount + Om.myFSM.SentEvents.Count);
        Host.Frames(2);
        Assert.Equal(1, shot.renderCount);
        Assert.Equal(new[] { "SaveData" }, Om.myFSM.SentEvents);

        Om.RemoveItem(Prefab("새알"));
        Om.OutOfIntro = Om.isAutoSave = true;
        // Unpausing sends nothing, and pausing sends SaveAutoData only because OutOfIntro and
        // isAutoSave are both set. The save then holds the single remaining item at index 0.
        Host.Pause(false);
        Assert.Single(Om.myFSM.SentEvents);
        Host.Pause(true);
        Assert.Equal("SaveAutoData", Om.myFSM.SentEvents.Last());
        Assert.Equal(1, Om.LoadInt("HaveItemsCount"));
        Assert.Equal("키몰드", Om.LoadString("HaveItems.0"));
    }

    /// <summary>
    /// Quitting is expected to autosave only when all three conditions hold, so each of the last
    /// three rows turns off exactly one of them.
    /// </summary>
    [Theory]
    [InlineData(true, true, true, true)]
    [InlineData(false, true, true, false)]
    [InlineData(true, false, true, false)]
    [InlineData(true, true, false, false)]
    public void QuitAutoSavesOnlyAfterTheIntroWithAutoSaveAndMenuTouch(bool outOfIntro, bool autoSave, bool menuTouch, bool saves)
    {
        LoadIntro();
        Om.OutOfIntro = outOfIntro;
        Om.isAutoSave = autoSave;
        // Locking map touch stands for the menu-touch condition being false.
        if (!menuTouch) ButtonManager.GetInstance.LockMapTouch();
        Host.Quit();
        Assert.Equal(saves, Om.myFSM.SentEvents.Contains("SaveAutoData"));
        Assert.Equal(saves, ES2.Exists("Current.txt?tag=HaveItemsCount"));
    }

    /// <summary>
    /// Builds a drawer under the desk at local x with a hidden open-state child, a collider for
    /// clicks and the Drawer sound.
    /// </summary>
    static DeskDoor Drawer(Transform desk, float x)
    {
        GameObject go = Scenes.Make("Drawer" + x, desk);
        go.transform.localPosition = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider2D>();
        DeskDoor door = go.AddComponent<DeskDoor>();
        door.myOpenDesk = Scenes.Make("Open", go.transform, false);
        door.isHaveSound = true;
        door.DoorSound = "Drawer";
        return door;
    }

    [Fact]
    public void J17_DeskCloseUpRestoresAndKeepsItsDrawers()
    {
        LoadIntro();
        Transform cam = Camera.main.transform;
        cam.position = new Vector3(3, 4, -10);
        DeskInveMode desk = Build(() =>
        {
            DeskInveMode d = Scenes.Make("Desk", null, false).AddComponent<DeskInveMode>();
            d.Parent = Scenes.Make("DeskSpot");
            d.myFSM = d.gameObject.AddComponent<PlayMakerFSM>();
            // The FSM holds one open flag per drawer, numbered from 1. Desk1isopen starts true, so
            // drawer 0 is expected to show open when the close-up opens.
            d.myFSM.FsmVariables.Declare(new FsmBool("Desk1isopen") { Value = true });
            d.myFSM.FsmVariables.Declare(new FsmBool("Desk2isopen"));
            d.DeskDoors = new[] { Drawer(d.transform, -1), Drawer(d.transform, 1) };
            return d;
        });
        TestManager.GetInstance.InveModeOnOff(desk.gameObject);
        // Opening the close-up is expected to parent the desk to the camera at the camera's x and
        // y with z -5, and to lock map touch.
        Assert.True(Om.isInveModeOn && desk.gameObject.activeSelf && desk.transform.parent == cam);
        Assert.Equal(new Vector3(3, 4, -5), desk.transform.position);
        Assert.False(ButtonManager.GetInstance.MapTouchOn);
        Assert.True(desk.DeskDoors[0].myOpenDesk.activeSelf && !desk.DeskDoors[1].isOpen);

        // The desk sits at the camera's x of 3, so drawer 1 at local x 1 is one unit right of
        // centre. The click at 640 + 72 relies on the screen centre being 640 and on 72 pixels per
        // unit.
        Click(new Vector2(640 + 72, 360));
        Assert.True(desk.DeskDoors[1].myOpenDesk.activeSelf);
        Assert.Equal("Drawer", Sounds.Last());

        // Closing the close-up is expected to write each drawer's open state back into the desk
        // FSM, send SaveData, return the desk to its Parent and play InveClose.
        TestManager.GetInstance.InveModeOnOff(desk.gameObject);
        Assert.True(desk.myFSM.FsmVariables.FindFsmBool("Desk2isopen").Value);
        Assert.Equal(new[] { "SaveData" }, desk.myFSM.SentEvents);
        Assert.Equal("InveClose", Sounds.Last());
        Assert.False(Om.isInveModeOn || desk.gameObject.activeSelf);
        Assert.Same(desk.Parent.transform, desk.transform.parent);
        Assert.False(ButtonManager.GetInstance.MapTouchOn);
        // Map touch is expected to come back only after two frames, not on close.
        Host.Frames(2);
        Assert.True(ButtonManager.GetInstance.MapTouchOn);
    }

    [Fact]
    public void J22_DownButtonFiresOnReleaseOrDragOutButNotInConversation()
    {
        LoadIntro();
        int fired = 0;
        DownButton button = Build(() =>
        {
            GameObject go = Scenes.Make("Knob");
            go.transform.position = new Vector3(5, 0, 0);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>();
            DownButton b = go.AddComponent<DownButton>();
            b.isHaveSound = true;
            b.SoundName = "Click";
            b.onDown = new DownButton.OnUPHandler();
            return b;
        });
        button.onDown.AddListener(() => fired++);
        SpriteRenderer look = button.GetComponent<SpriteRenderer>();
        // The knob at world x 5 maps to 640 + 5 × 72 pixels under the same centre and scale.
        Vector2 on = new Vector2(640 + 5 * 72, 360);
        Host.PressMouse(on);
        Host.Frame();
        // Pressing hides the sprite without firing, and releasing over the knob fires once and
        // plays the sound.
        Assert.False(look.enabled);
        Assert.Equal(0, fired);
        Host.ReleaseMouse();
        Host.Frame();
        Assert.True(look.enabled);
        Assert.Equal(1, fired);
        Assert.Equal("Click", Sounds.Last());

        Host.PressMouse(on);
        Host.Frame();
        // Dragging off the knob while held is expected to fire at once, and the later release must
        // not fire a second time.
        Host.MoveMouse(new Vector2(640 + 5 * 72, 600));
        Host.Frame();
        Assert.Equal(2, fired);
        Host.ReleaseMouse();
        Host.Frame();
        Assert.Equal(2, fired);

        // With this flag set, the open pickup dialogue is expected to block the click entirely and
        // leave the sprite shown. Clicks work again once the dialogue ends.
        button.isLockBuyConversation = true;
        Om.GetItemS("새알");
        Click(on);
        Assert.Equal(2, fired);
        Assert.True(look.enabled);
        DialogueManager.Continue();
        Host.Frame();
        Click(on);
        Assert.Equal(3, fired);
    }

    [Fact]
    public void J22_HoverPadTriggerAndLockedDoor()
    {
        LoadIntro();
        GetUIRay ray = new GameObject("Ray").AddComponent<GetUIRay>();
        GameObject icon = new GameObject("Icon");
        // Enter takes the hovered object from the raycast result.
        ray.OnPointerEnter(new PointerEventData { pointerCurrentRaycast = new RaycastResult { gameObject = icon } });
        Assert.Same(icon, ray.currentHover);
        ray.OnPointerExit(new PointerEventData());
        // Exit does not clear the hover at once. It is expected to be null only after two frames.
        Assert.Same(icon, ray.currentHover);
        Host.Frames(2);
        Assert.Null(ray.currentHover);

        PadChanger pad = new GameObject("Pad").AddComponent<PadChanger>();
        pad.myImg = pad.gameObject.AddComponent<Image>();
        pad.baseImg = new GameObject("Base").AddComponent<Image>();
        pad.idle = Sprite.Create("Idle");
        pad.downDown = Sprite.Create("Down");
        pad.baseIdle = Sprite.Create("BaseIdle");
        pad.LU = Sprite.Create("LU");
        // A direction name is expected to put the idle sprite on the pad and that direction's
        // sprite on the base, while Front uses downDown and baseIdle.
        pad.SetImage("LU");
        Assert.Equal(new[] { pad.idle, pad.LU }, new[] { pad.myImg.sprite, pad.baseImg.sprite });
        pad.SetImage("Front");
        Assert.Equal(new[] { pad.downDown, pad.baseIdle }, new[] { pad.myImg.sprite, pad.baseImg.sprite });

        PlayMakerFSM gate = Build(() =>
        {
            GameObject go = Scenes.Make("Gate");
            go.transform.position = new Vector3(20, 0, 0);
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            go.AddComponent<TriggerEvent>();
            return go.AddComponent<PlayMakerFSM>();
        });
        GameObject walker = new GameObject("Walker", typeof(Rigidbody2D), typeof(BoxCollider2D));
        // The walker's rigidbody collider overlaps the gate's trigger, so one physics frame is
        // expected to send Wait to the gate's FSM.
        walker.transform.position = new Vector3(20.5f, 0, 0);
        Host.Frame();
        Assert.Equal(new[] { "Wait" }, gate.SentEvents);

        LockedDoor locked = walker.AddComponent<LockedDoor>();
        walker.AddComponent<SpriteRenderer>();
        // UnLock is expected to disable the sprite renderer on its own object.
        locked.UnLock();
        Assert.False(walker.GetComponent<SpriteRenderer>().enabled);
    }
}
