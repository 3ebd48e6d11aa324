/*
 * Runs the in-game menu: ad setup, the settings panel, button-layout editing and a hint viewer.
 * Awake initializes Advertisement, and Start requests a top banner one frame later. Opening and
 * closing the settings panel adds and removes the "MenuOn" lock reason on ButtonManager, so the
 * two calls must be paired. Hint progress lives in saved values. CheckSeeAdvert reloads them and
 * moves past hints whose save flag is true, and it switches once from the single hint list to the
 * grouped list. HintPanelOn shows whatever CheckSeeAdvert last selected, and SetPage, PageUp and
 * PageDown share the pageNumber field.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MenuController : SLobject
{
    [SerializeField]
    private GameObject ItemMenuPannel;
    [SerializeField]
    private GameObject settingMenuPanel;
    [SerializeField]
    private GameObject MenuCover;
    [SerializeField]
    private GameObject ButtonsPanel;
    GameObject onPannel;

    public GameObject ButtonSettingPanel;
    [HideInInspector]
    public bool isButtonDragOn;

    [SerializeField]
    GameObject hintCoverPannel;
    [SerializeField]
    hintInfo[] hintDatabase;
    [SerializeField]
    multipleHint[] multipleHintDatabase;
    public GameObject hintExplainPannel;
    public GameObject hintChoicePannel;
    public hintChoiceButton[] hintChoiceButtons;

    /// <summary>
    /// These four values are stored through easySave under their own names and are read back at the
    /// start of CheckSeeAdvert.
    /// </summary>
    bool isMultiplePage;
    bool isHintPanelOn;
    bool seeAdvertising;
    public int nowHintNumber;
    public int nowMultipleHintNumber;
    int pageNumber;

    [SerializeField]
    Image hintImage;
    [SerializeField]
    Text hintText;
    [SerializeField]
    GameObject ButtonLeft;
    [SerializeField]
    GameObject ButtonRight;
    [SerializeField]
    Text HintPageNumberText;

    /// <summary>
    /// Index of the sub-hint being shown inside the current group, used by PageUp and PageDown for
    /// the two-argument SetPage.
    /// </summary>
    int forMultiplePageValue;

    /// <summary>
    /// saveDataName is the tag of the flag that marks this hint as done. CheckSeeAdvert and
    /// CheckMultiHintsAD read it, and SetMultipleHintExplainUI writes it.
    /// </summary>
    [Serializable]
    public struct hintInfo
    {
        public string hintName;
        public string saveDataName;
        public hintInfoValue[] hintPageInfo;
    }
    [Serializable]
    public struct hintInfoValue
    {
        public Sprite hintImage;
        [TextArea(1, 10)]
        public string hintText;
    }
    /// <summary>
    /// A group of hints offered together as choice buttons. multipleSaveDataName is the tag that
    /// marks the whole group done.
    /// </summary>
    [Serializable]
    public struct multipleHint
    {
        public string multipleHintName;
        public string multipleSaveDataName;
        public hintInfo[] sameTimeHints;
    }
    [Serializable]
    public struct hintChoiceButton
    {
        public Button hintButton;
        public Text hintChoiceText;
    }

    [SerializeField]
    private string android_ad_id = "YOUR_ANDROID_GAME_ID";
    [SerializeField]
    private string ios_ad_id = "YOUR_IOS_GAME_ID";
    /// <summary>
    /// Stores the Android id as the shared ad id and initializes Advertisement with it and the
    /// shared test-mode flag. SettingMenuPanelOn reuses both values.
    /// </summary>
    private void Awake()
    {
        ObjectManager.GetInstance.ad_ID = android_ad_id;
        Advertisement.Initialize(ObjectManager.GetInstance.ad_ID, ObjectManager.GetInstance.isTestMode);
    }
    private void Start()
    {
        StartCoroutine(RequestCall());
        
    }
    [SerializeField]
    private string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
    /// <summary>
    /// Yields one frame, so the banner is requested on the frame after Start.
    /// </summary>
    IEnumerator RequestCall()
    {
        yield return null;
        
        RequestBanner();
    }
    void RequestBanner()
    {
        BannerView _bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").Build();

        _bannerView.LoadAd(request);
        _bannerView.Show();

    }

    /// <summary>
    /// Calls AutoSave before changing any panels. If Advertisement is not ready, it is initialized
    /// again with the id set in Awake.
    /// </summary>
    public void SettingMenuPanelOn()
    {
        ObjectManager.GetInstance.AutoSave();
        SoundManager.GetInstance.PublicSoundFSM.SendEvent("Tap");
        ItemMenuPannel.SetActive(false);

        settingMenuPanel.SetActive(true);

        MenuCover.SetActive(true);

        ButtonManager.GetInstance.AddLockReason("MenuOn");

        if(!Advertisement.IsReady())
        {
            Advertisement.Initialize(ObjectManager.GetInstance.ad_ID, ObjectManager.GetInstance.isTestMode);
        }
    }
    public void SettingMenuPanelOff()
    {
        SoundManager.GetInstance.PublicSoundFSM.SendEvent("Tap");
        ItemMenuPannel.SetActive(true);

        settingMenuPanel.SetActive(false);

        MenuCover.SetActive(false);

        ButtonManager.GetInstance.RemoveLockReason("MenuOn");
    }

    #region hint
    /// <summary>
    /// onPannel records the open panel. When MapTouchOn is false, the on-screen buttons are shown
    /// for editing here, and ButtonInterfaceOff hides them again under the same condition.
    /// </summary>
    public void ButtonInterfaceOn()
    {
        onPannel = ButtonSettingPanel;

        ButtonSettingPanel.SetActive(true);
        ButtonsPanel.SetActive(false);

        if (!ButtonManager.GetInstance.MapTouchOn)
        {
            ButtonManager.GetInstance.ButtonAppear();
        }

        ButtonDragOn();
    }

    public void ButtonInterfaceOff()
    {
        SoundManager.GetInstance.PublicSoundFSM.SendEvent("InveClose");

        onPannel = null;

        ButtonSettingPanel.SetActive(false);
        ButtonsPanel.SetActive(true);

        if (!ButtonManager.GetInstance.MapTouchOn)
        {
            ButtonManager.GetInstance.HideButton();
        }

        ButtonDragOff();
    }

    /// <summary>
    /// isButtonDragOn makes repeated calls do nothing. The joystick drag handle is shown only when
    /// the layout is not dynamic, and myJoy and AButton stay disabled until ButtonDragOff.
    /// </summary>
    public void ButtonDragOn()
    {
        if (!isButtonDragOn)
        {
            isButtonDragOn = true;

            ButtonManager.GetInstance.AButtonDragButton.SetActive(true);
            if (!ButtonManager.GetInstance.isDynamic)
            {
                ButtonManager.GetInstance.myJoyDragButton.SetActive(true);
            }
            ButtonManager.GetInstance.myJoy.enabled = false;
            ButtonManager.GetInstance.AButton.enabled = false;
        }
    }
    /// <summary>
    /// This hides both drag handles whatever isDynamic is, and it enables myJoy and AButton again.
    /// </summary>
    public void ButtonDragOff()
    {
        if (isButtonDragOn)
        {
            isButtonDragOn = false;

            ButtonManager.GetInstance.AButtonDragButton.SetActive(false);
            ButtonManager.GetInstance.myJoyDragButton.SetActive(false);
            ButtonManager.GetInstance.myJoy.enabled = true;
            ButtonManager.GetInstance.AButton.enabled = true;
        }
    }

    public void HintInterfaceOn()
    {
        hintCoverPannel.SetActive(true);
        ButtonsPanel.SetActive(false);
    }
    public void HintInterfaceOff()
    {
        SoundManager.GetInstance.PublicSoundFSM.SendEvent("InveClose");
        hintCoverPannel.SetActive(false);
        hintExplainPannel.SetActive(false);
        ButtonsPanel.SetActive(true);
    }

    /// <summary>
    /// Records seeAdvertising as true before showing anything. The branch follows isMultiplePage,
    /// which this class sets only in CheckSeeAdvert.
    /// </summary>
    public void HintPanelOn()
    {
        SetSeeAdvertising(true);

        isHintPanelOn = true;
        if (isMultiplePage)
        {
            hintChoicePannel.SetActive(true);
            SetMultipleHintChoiceUI();
        }
        else
        {
            hintExplainPannel.SetActive(true);
            SetHintUI();
        }
    }
    public void HintPanelOff()
    {
        isHintPanelOn = false;
        hintExplainPannel.SetActive(false);
        HintInterfaceOff();
    }
    public void SetHintUI()
    {
        pageNumber = 0;
        SetPage(pageNumber);
    }
    /// <summary>
    /// Shows one labeled button for each hint in the current group and hides the rest. With 2 hints
    /// and 4 buttons, buttons 0 and 1 show and buttons 2 and 3 hide. The group must not hold more
    /// hints than there are buttons.
    /// </summary>
    public void SetMultipleHintChoiceUI()
    {
        for (int i = 0; i < multipleHintDatabase[nowMultipleHintNumber].sameTimeHints.Length; i++)
        {
            hintChoiceButtons[i].hintButton.gameObject.SetActive(true);
            hintChoiceButtons[i].hintChoiceText.text = multipleHintDatabase[nowMultipleHintNumber].sameTimeHints[i].hintName;
        }
        for (int i = multipleHintDatabase[nowMultipleHintNumber].sameTimeHints.Length; i < hintChoiceButtons.Length; i++)
        {
            hintChoiceButtons[i].hintButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Returns the saved done flag of sub-hint i in the current group, read into a local that
    /// starts as false.
    /// </summary>
    public bool CheckMultiHintsAD(int i)
    {
        bool valid = false;
        easyLoad(ref valid, multipleHintDatabase[nowMultipleHintNumber].sameTimeHints[i].saveDataName);
        return valid;
    }
    /// <summary>
    /// Marks sub-hint i done before showing it, remembers i for paging, and replaces the choice
    /// panel with the explain panel at page 0.
    /// </summary>
    public void SetMultipleHintExplainUI(int i)
    {
        easySave(true, multipleHintDatabase[nowMultipleHintNumber].sameTimeHints[i].saveDataName);
        forMultiplePageValue = i;
        pageNumber = 0;
        hintExplainPannel.SetActive(true);
        hintChoicePannel.SetActive(false);
        SetPage(i, pageNumber);
    }
    public void SetSeeAdvertising(bool TF)
    {
        seeAdvertising = TF;
        easySave(seeAdvertising, "seeAdvertising");
    }

    /// <summary>
    /// Reloads the saved progress and scans forward from the current index for the first hint whose
    /// flag under currentDataName + "?tag=" + name is missing or false. In the single stage,
    /// staying on the same hint returns the saved seeAdvertising. Moving forward resets
    /// seeAdvertising to false, saves the new index and returns false.
    /// </summary>
    public bool CheckSeeAdvert()
    {
        easyLoad(ref isMultiplePage, "isMultiplePage");
        easyLoad(ref nowHintNumber, "nowHintNumber");
        easyLoad(ref nowMultipleHintNumber, "nowMultipleHintNumber");
        easyLoad(ref seeAdvertising, "seeAdvertising");

        string addr;
        bool detTrue;
        if (!isMultiplePage)
        {
            // Example: nowHintNumber is 2, hints 2 and 3 are flagged true and hint 4 is not.
            // nowHintNumber becomes 4, seeAdvertising becomes false and the method returns false.
            for (int i = nowHintNumber; i < hintDatabase.Length; i++)
            {
                detTrue = false;
                addr = ObjectManager.GetInstance.currentDataName + "?tag=" + hintDatabase[i].saveDataName;
                if (ES2.Exists(addr))
                {
                    detTrue = ES2.Load<bool>(addr);
                }
                if (!detTrue)
                {
                    if (nowHintNumber == i)
                        return seeAdvertising;
                    SetSeeAdvertising(false);

                    nowHintNumber = i;
                    easySave(nowHintNumber, "nowHintNumber");
                    return seeAdvertising;
                }
            }
            // All remaining single hints are done, so the grouped stage starts and is saved. No
            // code in this class sets it back to false.
            isMultiplePage = true;
            easySave(isMultiplePage, "isMultiplePage");
        }
        if (isMultiplePage)
        {
            // The grouped stage returns true in every case. Only a move to a later group is saved.
            for (int i = nowMultipleHintNumber; i < multipleHintDatabase.Length; i++)
            {
                detTrue = false;
                addr = ObjectManager.GetInstance.currentDataName + "?tag=" + multipleHintDatabase[i].multipleSaveDataName;
                if (ES2.Exists(addr))
                {
                    detTrue = ES2.Load<bool>(addr);
                }
                if (!detTrue)
                {
                    if (nowMultipleHintNumber == i)
                        return true;
                    nowMultipleHintNumber = i;
                    easySave(nowMultipleHintNumber, "nowMultipleHintNumber");

                    return true;
                }
            }
            // When every group is done, the index stays on the last group and is not saved.
            nowMultipleHintNumber = multipleHintDatabase.Length - 1;
        }
        return true;
    }

    /// <summary>
    /// Runs the same scan as the single stage of CheckSeeAdvert, but only sets nowHintNumber,
    /// without saving. If every hint is done, the index is left unchanged.
    /// </summary>
    void GetHintNumber(int startingNumber)
    {
        for (int i = startingNumber; i < hintDatabase.Length; i++)
        {
            print("seq: " + i);
            bool detTrue = false;
            string addr = ObjectManager.GetInstance.currentDataName + "?tag=" + hintDatabase[i].saveDataName;
            if (ES2.Exists(addr))
            {
                detTrue = ES2.Load<bool>(addr);
            }
            if (!detTrue)
            {
                print("pick: " + i);
                nowHintNumber = i;
                break;
            }
        }
    }

    /// <summary>
    /// Shows page n of the current single hint, labeled n + 1. The arrow checks read the pageNumber
    /// field rather than n, and these match because callers pass pageNumber. With 3 pages and
    /// pageNumber 2, the right arrow hides.
    /// </summary>
    public void SetPage(int n)
    {
        hintImage.sprite = hintDatabase[nowHintNumber].hintPageInfo[n].hintImage;
        hintText.text = hintDatabase[nowHintNumber].hintPageInfo[n].hintText;
        HintPageNumberText.text = (n + 1).ToString();

        ButtonLeft.SetActive(true);
        ButtonRight.SetActive(true);

        if (pageNumber == hintDatabase[nowHintNumber].hintPageInfo.Length - 1)
        {
            ButtonRight.SetActive(false);
        }
        if (pageNumber == 0)
        {
            ButtonLeft.SetActive(false);
        }
    }
    /// <summary>
    /// The grouped version of SetPage: it reads page n of sub-hint multipleHintIndex in the current
    /// group. The arrow visibility follows the same pageNumber rule.
    /// </summary>
    public void SetPage(int multipleHintIndex, int n)
    {
        hintImage.sprite = multipleHintDatabase[nowMultipleHintNumber].sameTimeHints[multipleHintIndex].hintPageInfo[n].hintImage;
        hintText.text = multipleHintDatabase[nowMultipleHintNumber].sameTimeHints[multipleHintIndex].hintPageInfo[n].hintText;
        HintPageNumberText.text = (n + 1).ToString();

        ButtonLeft.SetActive(true);
        ButtonRight.SetActive(true);

        if (pageNumber == multipleHintDatabase[nowMultipleHintNumber].sameTimeHints[multipleHintIndex].hintPageInfo.Length - 1)
        {
            ButtonRight.SetActive(false);
        }
        if (pageNumber == 0)
        {
            ButtonLeft.SetActive(false);
        }
    }
    /// <summary>
    /// The compound assignment passes the already incremented pageNumber. No bounds are checked
    /// here, so paging stays in range only because SetPage hides the arrow on the last page.
    /// </summary>
    public void PageUp()
    {
        SoundManager.GetInstance.PublicSoundFSM.SendEvent("Tap");
        if (isMultiplePage)
        {
            SetPage(forMultiplePageValue, pageNumber += 1);
            return;
        }
        SetPage(pageNumber += 1);
    }
    /// <summary>
    /// Mirrors PageUp. The left arrow is hidden on page 0, which keeps pageNumber from going
    /// negative through the buttons.
    /// </summary>
    public void PageDown()
    {
        SoundManager.GetInstance.PublicSoundFSM.SendEvent("Tap");
        if (isMultiplePage)
        {
            SetPage(forMultiplePageValue, pageNumber -= 1);
            return;
        }
        SetPage(pageNumber -= 1);

    }

    #endregion
}
