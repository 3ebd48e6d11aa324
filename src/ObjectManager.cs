/*
 * Acts as the scene-wide hub for inventory, detection and save/load. Detection calls record which
 * item or event is under focus and toggle ButtonManager's indicators. Item calls keep three things
 * in step: the HaveItems list, the HaveItemMenu buttons, and PlayMaker global bools named "Have"
 * plus the item name. Saving writes held item names to currentDataName through ES2 tags and fires
 * events on myFSM, which does the rest of the save or load. The PlayMaker global "SaveDataName"
 * mirrors SaveDataName so that FSM can pick the slot file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PixelCrushers.DialogueSystem;
using HutongGames.PlayMaker;
using Fenmetor.Common;
using LitJson;
using DG.Tweening;

public class ObjectManager : Singleton<ObjectManager>
{
    //--> 데이터 저장 관련
    public PlayMakerFSM myFSM;
    /// <summary>
    /// ES2 scratch file that every Save/Load helper below writes into, one tag per value; Awake
    /// deletes it, so each run starts with it empty.
    /// </summary>
    public string currentDataName = "Current.txt";
    //<--

    //--> 게임내 정보.
    public RenderCamera MCamera;
    public EventQuestionMark myEventQuestionMark; //이벤트 발견 물음표.

    /// <summary>
    /// Cleared again by GetItem, OutOfItem and DetectingEvent, so it only holds a value while an
    /// item is in focus.
    /// </summary>
    public GameObject detectItem;             //감지한 아이템(단품) , 이벤트와 구별해야함.
    public GameObject detectEvent;            //감지한 이벤트. , 자주 쓰이는건 아니지만 감시는 이쪽이 한다.
    /// <summary>
    /// Only replaced when a focused event carries an EventObject, and never cleared, so it can
    /// still hold the last event after OutOfEvent.
    /// </summary>
    public EventObject detectEventValue;      //실제 속성은 이곳에서.

    //--> 아이템 칸내 정보
    public Tutorial_ScrollView HaveItemMenu;  //아이템들 전체 오브젝트
    public GameObject ItemImageSclae;
    public Image ItemUIImage;                       //UI에서 표시할 이미지.
    public GameObject illusionCollider;       //아이템의 이미지가 실제와 다를경우 실제의 위치를 알려줄 껍데기, [MouseOver]에서 HaveItemMenu로 위치를 알려준다.
    public GameObject TargetItem;             //유저가 사용하기위해 선택중인 아이템,
    public ItemInfo OnInfo;                   //아이템을 선택햇을때 끌 것.
    public ItemInfo DragInfo;                   // 아이템 중첩시 끌 것.

    //--> Inventory용 씬 옵션들
    public bool isInveModeOn;                 //특수한 이름으로 구성된 씬은 마우따위 필요하지 않다.
    public GameObject OnInveScene;            //키보드 입력 등을 사용하기위해 InveMode를 켤 InveScene를 임시 저장한다.

    public GameObject itemMenuPannel;

    //--> 광고쪽 광고 관련
    public string ad_ID; /*(이곳에 ID사용)*/
    public bool isTestMode; //(true 일 경우 광고가 그냥 시험파일로 보임) 실제 사용 : isTestMode=false

    //--> 데이터 저장 관련
    public string SaveDataName;               //유저의 진행데이터 이름 정보. NormalState Event에서 바꾸도록 한다.
    /// <summary>
    /// Set only for numbered saves, from the slot text; Convert.ToInt32 throws on text that is not
    /// a number.
    /// </summary>
    public int SaveDataN;
    public PlayMakerFSM reloadFSM; //로드 후 재시작하는 컴포넌트.
                                    //<--
    
    //--> 게임 진행내 전체내 이벤트를 체크하기 위해 Event들을 담아두는 점
    public List<ActionListener> Actioners = new List<ActionListener>();
    public List<GameObject> HaveItems = new List<GameObject>();
    public List<Observer> Observers = new List<Observer>();


    /// <summary>
    /// Compared to the "Have" flags, item lookups everywhere go by GameObject name, so prefab names
    /// must match those flag suffixes.
    /// </summary>
    FsmVariables baby;
    public bool OutOfIntro;
    public bool isAutoSave;
    void Awake()
    {
        base.Awake();

        // Resets the slot to the auto-save file before the scratch file is wiped.
        UseAutoSave();
        ES2.Delete(currentDataName);
    }
    void Start()
    {

    }
    public void IntroLock()
    {
        // In debug mode the item menu stays visible and no "Intro" lock reason is added.
        if (GameManager.GetInstance.debugModeOn == false)
        {
            SetItemMenuActive(false);
            ButtonManager.GetInstance.AddLockReason("Intro");
        }
    }
    public void UseAutoSave()
    {
        SaveDataName = "AutoSavedData.txt";
        PlayMakerGlobals.Instance.Variables.FindFsmString("SaveDataName").Value = "AutoSavedData.txt";
    }
    public void DetectingItem(GameObject DI)
    {
        // Only one kind of focus is kept, so an active event focus is dropped before the item
        // takes over.
        if (ButtonManager.GetInstance.isDEOn)
        {
            OutOfEvent();
        }

        ButtonManager.GetInstance.DetectOn();
        detectItem = DI;
    }
    public void OutOfItem()
    {
        ButtonManager.GetInstance.DetectOff();
        detectItem = null;

    }
    public void DetectingEvent(GameObject DE)
    {
        // Any previous item or event focus is dropped first, which also hides the old question
        // mark before a new one is placed.
        if(ButtonManager.GetInstance.isDIOn)
        {
            OutOfItem();
        }
        if (ButtonManager.GetInstance.isDEOn)
        {
            OutOfEvent();
        }


        ButtonManager.GetInstance.EventOn();
        // Objects without an EventObject still count as the detected event, but show no question
        // mark.
        if (DE.GetComponent<EventObject>())
        {
            detectEventValue = DE.GetComponent<EventObject>();
            myEventQuestionMark.SetQuestionMark(detectEventValue.questionMarkPosition, (int)detectEventValue.myEventType);
        }
        detectEvent = DE;
    }
    public void OutOfEvent()
    {
        if (detectEventValue != null)
        {
            myEventQuestionMark.SetOffQuestionMark();
        }
        ButtonManager.GetInstance.EventOff();
        detectEvent = null;
    }

    public void GetItem()
    {
        ButtonManager.GetInstance.DetectOff();
        // The pick-up comes from the event focus, and its scene name picks the prefab, e.g. an
        // object named "Key" loads "Prefab/Key".
        detectItem = detectEvent;
        var LoadObject = Resources.Load("Prefab/" + detectItem.name) as GameObject;
        // The prefab, not the scene object, is what enters the inventory.
        AddItem(LoadObject);
        ItemImageOn(LoadObject.GetComponent<ItemInfo>());
        // The Lua variable must be set before the conversation starts so the "Get Item" text can
        // show the name.
        DialogueLua.SetVariable("GetItem", detectItem.name);
        MyDialogueManger.GetInstance.StartSystem("Get Item");
        detectItem = null;
        detectEvent = null;
    }
    
    public void GetItemS(string itemName)
    {
        var LoadObject = Resources.Load("Prefab/" + itemName) as GameObject;
        AddItem(LoadObject);
        ItemImageOn(LoadObject.GetComponent<ItemInfo>());
        DialogueLua.SetVariable("GetItem", LoadObject.name);
        MyDialogueManger.GetInstance.StartSystem("Get Item");
    }
    /// <summary>
    /// Duplicates are not checked, so adding the same prefab twice gives two list entries and two
    /// menu buttons.
    /// </summary>
    public void AddItem(GameObject addedItem)
    {
        // A missing "Have" flag is skipped, and the item is still listed.
        if (PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + addedItem.name) != null)
        {
            if (PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + addedItem.name).Value == false)
            {
                PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + addedItem.name).Value = true;
            }
            print(PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + addedItem.name).Value);
        }
        HaveItemMenu.AddItemButton(addedItem);
        HaveItems.Add(addedItem);
    }
    public void RemoveItem(GameObject addedItem)
    {

        // The selection is dropped before the button goes away so the menu isn't left targeting a
        // removed item.
        if (TargetItem == addedItem)
        {
            HaveItemMenu.SetOffTargetItem();
        }

        if (PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + addedItem.name) != null)
        {
            if ((PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + addedItem.name).Value == true))
            {

                PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + addedItem.name).Value = false;

            }
            print(PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + addedItem.name).Value);
        }
        HaveItemMenu.RemoveItemButton(addedItem);
        // List.Remove takes out only the first matching entry.
        HaveItems.Remove(addedItem);

    }
    public void RemoveItemByString(string itemname)
    {
        var index = IndexByString(itemname);
        if (index != -1)
        {

            // Works like RemoveItem, but finds the entry by name, and does nothing if no held item
            // has that name.
            if (TargetItem == HaveItems[index])
            {
                HaveItemMenu.SetOffTargetItem();
            }
            if (PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + HaveItems[index].name) != null)
            {
                if ((PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + HaveItems[index].name).Value == true))
                {

                    PlayMakerGlobals.Instance.Variables.FindFsmBool("Have" + HaveItems[index].name).Value = false;

                }
            }
            HaveItemMenu.RemoveItemButton(HaveItems[index]);
            HaveItems.Remove(HaveItems[index]);
        }



    }

    public void NotifyItemChange()
    {
        for(int i=0;i<Observers.Count;i++)
        {
            Observers[i].ItemChange();
        }
    }
    /// <summary>
    /// Returns the index of the first held item whose name matches, or -1 if none does.
    /// </summary>
    public int IndexByString(string itemname)
    {
        int a = -1;
        for (int i = 0; i < HaveItems.Count; i++)
        {
            if (itemname == HaveItems[i].gameObject.name)
            {


                a = i;
                return a;
            }
        }
        return a;
    }
    public void MenuListSet()
    {
        HaveItemMenu.ItemListGen();
    }
    public void SetItemMenuActive(bool TF)
    {

        itemMenuPannel.SetActive(TF);
    }
    public void StartMix()
    {
        print("스타트믹스");
        // The fail message runs only when both Mix calls return true.
        if(OnInfo.Mix(DragInfo)&&DragInfo.Mix(OnInfo))
        {
            print("스타트믹스2");
            SoundManager.GetInstance.PublicSoundFSM.SendEvent("Error");
            StartSystemNF("[System]MixFail");
        }
    }


    public void StartSystemNF(string conver)
    {
        StartCoroutine(StartSystemNFC(conver));
    }
    IEnumerator StartSystemNFC(string conver)
    {
        // Waiting one frame before the conversation starts lets the current frame's dialogue or
        // input work finish first.
        yield return 0;
        MyDialogueManger.GetInstance.StartSystem(conver);
    }
    /// <summary>
    /// Adds the result before taking both parts away, then hides the item description.
    /// </summary>
    public void MixItemAdd(ItemInfo MixedItem)
    {
        AddItem(MixedItem.gameObject);
        ItemImageOn(MixedItem);
        DialogueLua.SetVariable("GetItem", MixedItem.name);
        StartSystemNF("Get Item");
        RemoveItem(OnInfo.gameObject);
        RemoveItem(DragInfo.gameObject);
        HaveItemMenu.ItemExplainOff();
    }

    public void ItemImageOn(ItemInfo inf)
    {
        ItemImageSclae.SetActive(true);
        ItemUIImage.sprite = inf.itemImage;
    }
    public void ItemImageOff()
    {
        ItemImageSclae.SetActive(false);
        ItemUIImage.sprite = null;
    }
    public void AddActionListener(ActionListener addL)
    {
        Actioners.Add(addL);
    }
    public void RemoveActionListener(ActionListener rmL)
    {
        Actioners.Remove(rmL);
    }
    public void ItemClear()
    {
        var a = HaveItems.Count;
        // The count is read once and index 0 is removed each pass, because every removal shifts
        // the list down; with three items the loop removes the front one three times.
        for (int i = 0; i < a; i++)
        {
            RemoveItemByString(HaveItems[0].gameObject.name);
        }


    }
    public bool HaveItemSearch(string itemName)
    {
        var check = false;
        for (int i = 0; i < HaveItems.Count; i++)
        {
            if (itemName == HaveItems[i].name)
            {

                check = true;
                return check;
            }
        }
        return check;
    }

    public ActionListener StringToLister(string name)
    {
        for (var i = 0; i < Actioners.Count; i++)
        {

            if (Actioners[i].name == name)
            {
                return Actioners[i];
            }
        }
        return null;
    }

    public void InveModeOn(GameObject InveScene)
    {
        isInveModeOn = true;

        ButtonManager.GetInstance.LockMapTouch();

        OnInveScene = InveScene;

        // Put at the camera's x and y with z of -5, then parented to the camera so it follows the
        // view.
        OnInveScene.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -5);

        OnInveScene.transform.parent = Camera.main.transform;
        OnInveScene.SetActive(true);

        // SendMessage calls LoadData on every component of the scene object that has it.
        OnInveScene.SendMessage("LoadData");
    }
    public void InveModeOff()
    {
        isInveModeOn = false;


        SoundManager.GetInstance.PublicSoundFSM.SendEvent("InveClose");

        // Map touch unlocks a frame later, so the click that closed the panel doesn't also reach
        // the map.
        StartCoroutine(UnLockAfterOneFrame());

        OnInveScene.SendMessage("SaveData");//세이브데이터를 부모에서 먼저 실시하면 캔버스데이터가 삭제됨으로 OFF 전에 먼저 실시해야함.


        // Goes back under the parent kept by its InveMode component, then is hidden.
        OnInveScene.transform.parent = OnInveScene.GetComponent<InveMode>().Parent.transform;
        OnInveScene.SetActive(false);
        OnInveScene = null;
    }
    IEnumerator UnLockAfterOneFrame()
    {
        yield return 0;
        ButtonManager.GetInstance.UnLockMapTouch();
    }

    public void LoadData(string number)
    {
        OutOfIntro = true;
        // "Auto" leaves the current slot name unchanged; any other text picks a numbered file,
        // e.g. "3" gives "SaveData3.txt".
        if (number != "Auto")
        {
            SaveDataName = "SaveData" + number + ".txt";
            PlayMakerGlobals.Instance.Variables.FindFsmString("SaveDataName").Value = "SaveData" + number + ".txt";
        }
        // The items held now are dropped first, so the slot's items replace them.
        ItemClear();
        // The FSM event is sent before the item list is rebuilt from the scratch file.
        myFSM.SendEvent("LoadData");
        LoadHaveItemData();
    }
    public IEnumerable LoadDatas(string number)
    {
        LoadData(number);
        yield return 0;
    }

    public void SaveData(string number)
    {

        StartCoroutine(SaveDatas(number));
    }
    /// <summary>
    /// Held items are always written to the scratch file before the FSM save event.
    /// </summary>
    public IEnumerator SaveDatas(string number)
    {

        if (number == "Auto")
        {
            SaveHaveItemData();
            myFSM.SendEvent("SaveAutoData");
        }
        else
        {

            SaveDataName = "SaveData" + number + ".txt";
            SaveDataN = Convert.ToInt32(number);
            PlayMakerGlobals.Instance.Variables.FindFsmString("SaveDataName").Value = "SaveData" + number + ".txt";
            SaveHaveItemData();

            // The camera capture finishes before the save event, so the slot can use the new
            // image.
            yield return StartCoroutine(MCamera.RenderToTexture());
            myFSM.SendEvent("SaveData");
        }
        yield return null;
    }
    /// <summary>
    /// Writes the count, then one name per index, e.g. Key and Map give HaveItemsCount 2,
    /// HaveItems.0 Key, HaveItems.1 Map.
    /// </summary>
    public void SaveHaveItemData()
    {
        var count = HaveItems.Count;
        SaveInt(count, "HaveItemsCount");
        for (int i = 0; i < count; i++)
        {
            SaveString(HaveItems[i].gameObject.name, "HaveItems." + i);
        }
    }

    public void LoadHaveItemData()
    {
        // LoadInt returns 0 when no count was stored, so nothing is loaded.
        var number = LoadInt("HaveItemsCount");
        for (var i = 0; i < number; i++)
        {
            var LoadObject = Resources.Load("Prefab/" + LoadString("HaveItems." + i)) as GameObject;
            // Goes through AddItem, which sets the "Have" flags again, but shows no image or
            // dialogue.
            AddItem(LoadObject);
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Saves only when the app is paused, not when it resumes.
        if (pause == true)
        {
            AutoSave();
        }
    }

    void OnApplicationQuit()
    {
        AutoSave();
    }

    public void AutoSave()
    {
        // Auto-save needs all three: the intro is over, auto-save is on, and menu touch is
        // enabled.
        if (OutOfIntro == true && isAutoSave == true&&ButtonManager.GetInstance.MenuTouchOn==true)
        {
            SaveData("Auto");
        }
    }
    public void SaveBool(bool willSavedBool, string tag)
    {
        // The "?tag=" suffix keeps many values in the one ES2 file, each under its own tag.
        ES2.Save(willSavedBool, currentDataName + "?tag=" + tag);
    }

    public string LoadString(string tag)
    {
        return ES2.Load<string>(currentDataName + "?tag=" + tag);
    }
    public void SaveString(string str, string tag)
    {
        ES2.Save(str, currentDataName + "?tag=" + tag);
    }
    public void SaveInt(int integer, string tag)
    {
        ES2.Save(integer, currentDataName + "?tag=" + tag);
    }
    public int LoadInt(string tag)
    {
        // A missing tag gives 0, so a fresh file loads as having nothing stored.
        if (ES2.Exists(currentDataName + "?tag=" + tag) == true)
        {
            return ES2.Load<int>(currentDataName + "?tag=" + tag);
        }
        return 0;
    }

    public FsmVariables FF()
    {
        return PlayMakerGlobals.Instance.Variables;
    }
    public System.Object FindGlobalVariables(string value)
    {
        return PlayMakerGlobals.Instance.Variables.FindVariable(value).RawValue;
    }

    public string SceneName()
    {
        return SceneManager.GetActiveScene().name;
    }
	/// <summary>
	/// With no selected item the answer is false, whatever name is given.
	/// </summary>
	public bool CompareTargetItemName(string itemName)
	{
		if(TargetItem == null)
		{
			return false;
		}
		else
		{
			if(TargetItem.name ==  itemName)
			{
                return true;
			}
			else
			{
                return false;
            }
		}
	}
    public bool CompareTargetItemTag(string itemTag)
    {
        if (TargetItem == null)
        {
            return false;
        }
        else
        {
			// Assumes the selected item has an ItemInfo component.
			return (TargetItem.GetComponent<ItemInfo>().itemTag == itemTag);
        }
    }

	public string TargetItemTag()
	{
		// Gives an empty string when nothing is selected, so callers can compare without checking
		// for null.
		if(TargetItem)
		{
			return TargetItem.GetComponent<ItemInfo>().itemTag;
		}
		else
		{
			return string.Empty;
		}
	}
    public string TargetItemName()
    {
        if (TargetItem)
        {
            return TargetItem.name;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// The lambda body must be a plain member access, e.g. () =&gt; isAutoSave gives "isAutoSave";
    /// any other shape throws InvalidCastException at the cast.
    /// </summary>
    public static string GetVariableName<T>(Expression<Func<T>> expr)
    {
        var body = (MemberExpression)expr.Body;
        return body.Member.Name;
    }


}
