// Stand-in for PixelCrushers.DialogueSystem.DialogueDatabase and Conversation (Dialogue System):
// the conversations, each a title and its lines in order. The database is an editor asset, so
// the host fills it. A line may hold [var=Name], filled from DialogueLua when the line is shown.
using System.Collections.Generic;

namespace PixelCrushers.DialogueSystem
{
    public class Conversation
    {
        public string Title;
        public List<string> Lines = new List<string>();

        public Conversation(string title, params string[] lines)
        {
            Title = title;
            Lines.AddRange(lines);
        }
    }

    public class DialogueDatabase
    {
        public List<Conversation> conversations = new List<Conversation>();

        /// <summary>
        /// The conversation with this title, or null when there is none.
        /// </summary>
        public Conversation GetConversation(string title)
        {
            return conversations.Find(c => c.Title == title);
        }
    }
}
