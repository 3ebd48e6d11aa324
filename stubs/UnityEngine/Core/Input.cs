// Stand-in for UnityEngine.Input and the mouse messages (Unity engine): one mouse the host presses,
// moves and releases (Host.PressMouse / MoveMouse / ReleaseMouse); no touches. The collider under
// a press gets OnMouseDown, then OnMouseDrag each frame while held, and OnMouseUp on release.
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Vector2 mousePositionField;
        static bool held, pressPending, releasePending, downThisFrame, upThisFrame;
        static GameObject mouseTarget;

        public static Vector3 mousePosition
        {
            get { return mousePositionField; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is simulated, so button 1 or 2 always reads false here. Unity reports
            // the right and middle buttons as well.
            return button == 0 && downThisFrame;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && upThisFrame;
        }

        internal static void Press(Vector2 position)
        {
            mousePositionField = position;
            pressPending = true;
        }

        internal static void Release()
        {
            releasePending = true;
        }

        /// <summary>Turns this frame's press or release into button state and mouse messages.</summary>
        internal static void Dispatch()
        {
            if (pressPending)
            {
                pressPending = false;
                held = downThisFrame = true;
                Camera cam = Camera.main;
                RaycastHit2D hit = cam == null ? default(RaycastHit2D) : Physics2D.Raycast(cam.ScreenToWorldPoint(mousePosition), Vector2.zero);
                mouseTarget = hit.collider == null ? null : hit.collider.gameObject;
                if (mouseTarget != null) mouseTarget.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            else if (held && mouseTarget != null)
            {
                mouseTarget.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
            }
            if (releasePending)
            {
                releasePending = false;
                held = false;
                upThisFrame = true;
                if (mouseTarget != null) mouseTarget.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                mouseTarget = null;
            }
        }

        internal static void EndFrame()
        {
            downThisFrame = upThisFrame = false;
        }

        internal static void Clear()
        {
            mousePositionField = Vector2.zero;
            held = pressPending = releasePending = downThisFrame = upThisFrame = false;
            mouseTarget = null;
        }
    }
}
