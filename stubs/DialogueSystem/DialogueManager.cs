// Stand-in for PixelCrushers.DialogueSystem.DialogueManager (Dialogue System): static access to
// the scene's DialogueSystemController.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueManager
    {
        static DialogueSystemController instance;

        static DialogueManager()
        {
            Host.Resetting += () => instance = null;
        }

        /// <summary>
        /// The controller in the scene, or null when there is none.
        /// </summary>
        public static DialogueSystemController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Object.FindObjectOfType<DialogueSystemController>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Host only: the line shown (the player's reading), with [var=Name] filled; null when no
        /// conversation is active.
        /// </summary>
        public static string CurrentLine
        {
            get { return Instance == null ? null : Instance.CurrentLine; }
        }

        /// <summary>
        /// Host only: presses continue, moving to the next line; past the last line the
        /// conversation ends.
        /// </summary>
        public static void Continue()
        {
            if (Instance != null)
            {
                Instance.Continue();
            }
        }
    }
}
