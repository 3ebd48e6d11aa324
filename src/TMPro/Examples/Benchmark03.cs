using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        /// <summary>
        /// 0 spawns TextMeshPro labels. Any other value spawns legacy TextMesh labels, which need
        /// TheFont.
        /// </summary>
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        private void Awake()
        {
        }


        // Use this for initialization
        private void Start()
        {
            // Every label is placed at the origin, so all NumberOfNPC labels overlap.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    // Create Text Mesh Pro Text game object.
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0f, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;

                    // Assign text to Text Mesh component.
                    textMeshPro.text = "@";

                    // We need to make sure the text is visible on top of a "Lit" material.
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    // Create Normal Text Mesh game object.
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0f, 0f, 0f);

                    TextMesh textMesh = go.AddComponent<TextMesh>();

                    // Dynamic font have already a material assigned to them.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;

                    // We need to make sure the text is visible on top of a "Lit" material.
                    textMesh.color = new Color32(255, 255, 0, 255);

                    // Assign text to Text Mesh component.
                    textMesh.text = "@";
                }
            }
        }
    }
}
