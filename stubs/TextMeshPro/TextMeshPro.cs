// Stand-in for TMPro.TextMeshPro and TMPro.TextAlignmentOptions (TextMesh Pro): a text label in
// the world. Nothing is drawn; it keeps its text and look.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft,
        Center,
    }

    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public float fontSize = 36f;
        public Color color = new Color(1f, 1f, 1f, 1f);

        public void SetText(string text)
        {
            this.text = text;
        }
    }
}
