// Stand-in for UnityEngine.UI (Unity engine): Graphic, Image, Text, Slider and Button components
// holding what the scripts set (colour, sprite, text, value) for the scripts and tests to read back.
// Nothing is drawn. A Button invokes onClick when clicked while active, enabled and interactable.

using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
    }

    public class Slider : MonoBehaviour
    {
        private float current;

        // Kept within the slider's range, 0 to 1.
        public float value
        {
            get { return current; }
            set { current = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy && interactable)
            {
                onClick.Invoke();
            }
        }
    }
}
