// Stand-in for PixelCrushers.DialogueSystem.DialogueSystemController (Dialogue System): the
// scene's dialogue manager component. It runs one conversation at a time, line by line; the
// conversation stays active until it is continued past its last line (DialogueManager.Continue).
using System.Text.RegularExpressions;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueSystemController : MonoBehaviour
    {
        public DialogueDatabase initialDatabase = new DialogueDatabase();
        public DisplaySettings displaySettings = new DisplaySettings();

        // The dialogue UI object set by UseDialogueUI.
        public GameObject dialogueUI;

        // The active language, as LanguageActive() reports it ("" is the database's own language).
        public string language = "";

        Conversation conversation;
        int lineIndex;
        string currentLine;

        public bool IsConversationActive
        {
            get { return conversation != null; }
        }

        // The shown line, its [var=Name] tags filled; null when no conversation is active.
        internal string CurrentLine
        {
            get { return currentLine; }
        }

        public void UseDialogueUI(GameObject ui)
        {
            dialogueUI = ui;
        }

        public string LanguageActive()
        {
            return language;
        }

        // As in the package, a conversation does not start while another is active, nor when the
        // database has no conversation of that title.
        internal void StartConversation(string title)
        {
            Conversation found = initialDatabase.GetConversation(title);
            if (IsConversationActive || found == null)
            {
                return;
            }
            conversation = found;
            lineIndex = -1;
            Continue();
        }

        internal void Continue()
        {
            if (conversation == null)
            {
                return;
            }
            lineIndex++;
            if (lineIndex >= conversation.Lines.Count)
            {
                conversation = null;
                currentLine = null;
                return;
            }
            currentLine = Regex.Replace(conversation.Lines[lineIndex], @"\[var=([^\]]+)\]", m => DialogueLua.VariableText(m.Groups[1].Value));
        }
    }
}
