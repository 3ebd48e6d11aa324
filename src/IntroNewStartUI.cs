/*
 * Handles the new-game button: when ES2.Exists finds the autosave file it sends QuestionNewStart
 * to the FSM, otherwise DoNewStart, using the event names set in the inspector.
 */
using UnityEngine;

public class IntroNewStartUI : MonoBehaviour {

    [SerializeField]
    PlayMakerFSM myFSM;
    [SerializeField]
    string DoNewStart= "DoNewStart";
    [SerializeField]
    string QuestionNewStart = "QuestionNewStart";

    public void ButtonClick()
    {
        if (ES2.Exists("AutoSavedData.txt"))
        {
            myFSM.SendEvent(QuestionNewStart);
        }
        else
        {
            myFSM.SendEvent(DoNewStart);
        }
    }

}
