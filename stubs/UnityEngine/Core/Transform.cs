// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): the hierarchy and the
// position, rotation and scale. World position = parent's world position + parent's scale x local
// position; rotation is kept (as Euler angles adding up the hierarchy) but not applied to children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        internal void TakeOver(Transform old)
        {
            parentField = old.parentField;
            if (parentField != null) parentField.children[parentField.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (Transform c in children) c.parentField = this;
            localPosition = old.localPosition;
            localScale = old.localScale;
            localEulerAngles = old.localEulerAngles;
        }

        public Vector3 position
        {
            get
            {
                if (parentField == null) return localPosition;
                return parentField.position + Multiply(parentField.lossyScale, localPosition);
            }
            set
            {
                if (parentField == null) { localPosition = value; return; }
                localPosition = Divide(value - parentField.position, parentField.lossyScale);
            }
        }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScale : Multiply(parentField.lossyScale, localScale); }
        }

        public Vector3 eulerAngles
        {
            // This is a plain sum of the angles up the hierarchy and is not wrapped. A parent at
            // 350 and a child at 20 give 370 here, where Unity gives 10.
            get { return parentField == null ? localEulerAngles : parentField.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentField == null ? value : value - parentField.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
            GameObject oldRoot = root.gameObject;
            if (parentField != null) parentField.children.Remove(this);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            else
            {
                gameObject.sceneField = oldRoot.sceneField;
                gameObject.keptScene = oldRoot.keptScene;
            }
            if (worldPositionStays)
            {
                position = pos;
                localScale = parentField == null ? scale : Divide(scale, parentField.lossyScale);
                eulerAngles = euler;
            }
            Engine.Refresh(gameObject);
        }

        public Transform root
        {
            get { return parentField == null ? this : parentField.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here; Unity
            // throws its own UnityException instead.
            return children[index];
        }

        /// <summary>A child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// This is only a stored value. In Unity, setting anchoredPosition moves the rectangle,
        /// while this stub never ties it to localPosition or position.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }
}
