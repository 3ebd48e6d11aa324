// Stand-in for PixelCrushers.DialogueSystem.DialogueLua (Dialogue System): the dialogue
// variables (the package keeps them in Lua; here a table by name). Cleared when the host resets.
using System.Collections.Generic;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueLua
    {
        static Dictionary<string, object> variables = new Dictionary<string, object>();

        static DialogueLua()
        {
            Host.Resetting += () => variables.Clear();
        }

        public static void SetVariable(string name, object value)
        {
            variables[name] = value;
        }

        /// <summary>
        /// The variable's value, or null when it was never set.
        /// </summary>
        public static object GetVariable(string name)
        {
            object value;
            variables.TryGetValue(name, out value);
            return value;
        }

        // How [var=Name] shows the variable: Lua's "nil" when unset.
        internal static string VariableText(string name)
        {
            object value = GetVariable(name);
            return value == null ? "nil" : value.ToString();
        }
    }
}
