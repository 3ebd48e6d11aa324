/*
 * Starts Dialogue System conversations through one ConversationTrigger and keeps a Convering flag
 * and the map-touch lock set while a conversation runs. StartConver, StartSystem and
 * StartSystemCustom follow the same steps: set the flag, lock touch, force the continue button,
 * pick the matching dialogue UI, point the trigger at a conversation, fire it, then start
 * WaitForEnd, which clears the flag and unlocks touch once the conversation ends. Separate methods
 * switch the subtitle layout between a portrait and a centred text style.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

public class MyDialogueManger : Singleton<MyDialogueManger>
{
    public enum DiaState
    {
        System,
        Conversation,
    }

    public bool Convering;

    public DialogueSystemController DSC;
    public ConversationTrigger CT;

    public DiaState myState;

    public GameObject ConverUI;
    public GameObject SystemUI;

    public ItemInfo nowInfo;

    public GameObject askTextUI;
    public GameObject askTextUI2;

    public bool converUISystem;

    public GameObject PortraitPanel;
    public GameObject ConverSubLine;
    public Image PortraitImage;

    /// <summary>
    /// Swaps the dialogue UI the controller uses; a DiaState outside the two cases leaves the UI
    /// unchanged.
    /// </summary>
    public void ChangeDiaState(DiaState CD)
    {
        myState = CD;

        if (CD == DiaState.Conversation)
        {
            DSC.UseDialogueUI(ConverUI);
        }
        else if (CD == DiaState.System)
        {
            DSC.UseDialogueUI(SystemUI);
        }
    }

    /// <summary>
    /// Toggles the subtitle layout: when converUISystem is true it switches to the portrait layout,
    /// otherwise to the centred one.
    /// </summary>
    public void Test()
    {
        if (converUISystem == true)
        {
            ConverToConver();
        }
        else
        {
            ConverToSystem();
        }
    }

    // 대화시작용 함수
    public void StartConver(string ConverTag)
    {
        Convering = true;
        ButtonManager.GetInstance.LockMapTouch();
        // The continue button mode is forced to Always on each start, so every line waits for the
        // player.
        DSC.displaySettings.subtitleSettings.continueButton = DisplaySettings.SubtitleSettings.ContinueButtonMode.Always;

        // The UI is swapped only when the state differs, so repeated conversations of one kind
        // keep the same UI.
        if (myState != DiaState.Conversation)
        {
            ChangeDiaState(DiaState.Conversation);
        }
        CT.conversation = ConverTag;
        CT.OnUse();

        // The ask-text hint is hidden only when the active language is exactly "English" and shown
        // for any other language.
        if (DSC.LanguageActive() == "English")
        {
            askTextUI.SetActive(false);
        }
        else
        {
            askTextUI.SetActive(true);
        }

        StartCoroutine(WaitForEnd());
    }

    public void ItemExplain()
    {
        // Looks up a conversation titled with the current item's name and falls back to the
        // "CantExplain" conversation when none exists.
        if (GetComponent<DialogueSystemController>().initialDatabase.GetConversation(nowInfo.name) == null)
        {
            StartSystem("CantExplain");
        }
        else
        {
            StartSystem(nowInfo.name);
        }
    }

    public void StartSystem(string ConverTag)
    {
        Convering = true;
        ButtonManager.GetInstance.LockMapTouch();
        DSC.displaySettings.subtitleSettings.continueButton = DisplaySettings.SubtitleSettings.ContinueButtonMode.Always;

        if (myState != DiaState.System)
        {
            ChangeDiaState(DiaState.System);
        }
        CT.conversation = ConverTag;
        CT.OnUse();

        if (DSC.LanguageActive() == "English")
        {
            askTextUI2.SetActive(false);
        }
        else
        {
            askTextUI2.SetActive(true);
        }
        StartCoroutine(WaitForEnd());
    }
    public void StartSystemCustom(string converValue)
    {
        Convering = true;
        ButtonManager.GetInstance.LockMapTouch();
        DSC.displaySettings.subtitleSettings.continueButton = DisplaySettings.SubtitleSettings.ContinueButtonMode.Always;

        if (myState != DiaState.System)
        {
            ChangeDiaState(DiaState.System);
        }
        CT.conversation = "[System]Custom";
        // The Lua variable is written before OnUse so the fixed "[System]Custom" conversation can
        // read the text when it starts.
        DialogueLua.SetVariable("Custom", converValue);
        CT.OnUse();

        if (DSC.LanguageActive() == "English")
        {
            askTextUI2.SetActive(false);
        }
        else
        {
            askTextUI2.SetActive(true);
        }
        StartCoroutine(WaitForEnd());
    }

    // 대화가 끝날때까지 기다려준다.
    IEnumerator WaitForEnd()
    {
        while (true)
        {
            // Checked once per frame; the flag and the touch lock are released on the first frame
            // with no active conversation.
            if (!DialogueManager.Instance.IsConversationActive)
            {
                Convering = false;
                ButtonManager.GetInstance.UnLockMapTouch();

                yield break;
            }
            else
            {
                yield return null;
            }
        }
    }

    // 시스템 UI 로 전환시킴
    public void ConverToSystem()
    {
        converUISystem = true;

        PortraitPanel.SetActive(false);
        // Zero offsets and a zero size delta with centred text let the subtitle take the panel
        // space no longer used by the portrait.
        ConverSubLine.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        ConverSubLine.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        ConverSubLine.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        PortraitImage.enabled = false;
    }

    // 컨버 UI 로 전환시킴
    public void ConverToConver()
    {
        converUISystem = false;

        PortraitPanel.SetActive(true);
        // With stretched anchors and a centre pivot, these values put the left edge 150 units in,
        // the bottom 78.5 up and the top 8 down, leaving room for the portrait.
        ConverSubLine.GetComponent<RectTransform>().anchoredPosition = new Vector2(75, 35.25f);
        ConverSubLine.GetComponent<RectTransform>().sizeDelta = new Vector2(-150, -86.5f);
        ConverSubLine.GetComponent<Text>().alignment = TextAnchor.UpperLeft;
        PortraitImage.enabled = true;
    }

    private void Awake()
    {
    }

    public int selectN;

    public void SelectNumber(int n)
    {
        StartCoroutine(SelectNumberC(n));
    }

    /// <summary>
    /// StartCoroutine runs up to the first yield immediately, so selectN is already set when
    /// SelectNumber returns.
    /// </summary>
    public IEnumerator SelectNumberC(int n)
    {
        selectN = n;

        yield break;
    }
}
