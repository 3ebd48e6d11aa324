// Stand-in for PixelCrushers.DialogueSystem.ConversationTrigger (Dialogue System): OnUse starts
// the conversation titled by `conversation` on the scene's controller.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class ConversationTrigger : MonoBehaviour
    {
        public string conversation;

        public void OnUse()
        {
            DialogueManager.Instance.StartConversation(conversation);
        }
    }
}
