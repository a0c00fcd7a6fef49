/*
 * Spawns a batch of yellow "@" text objects on start, built with either TextMeshPro or Unity's
 * legacy TextMesh depending on an inspector setting.
 */
using UnityEngine;
using TMPro;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {

        /// <summary>
        /// 0 spawns TextMeshPro objects; any other value spawns legacy TextMesh objects.
        /// </summary>
        public int SpawnType = 0;
        public int NumberOfNPC = 12;

        /// <summary>
        /// Read only by the legacy TextMesh path, which needs it assigned.
        /// </summary>
        public Font TheFont;


        void Awake()
        {
        }


        // Use this for initialization
        void Start()
        {
            // Every object is placed at (0,0,0), so they all overlap; a count of 0 or less spawns
            // nothing.
            for (int i = 0; i < NumberOfNPC; i++)
            {

                if (SpawnType == 0)
                {

                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshText = go.AddComponent<TextMeshPro>();
                    textMeshText.alignment = TextAlignmentOptions.Center;
                    textMeshText.fontSize = 96;
                    textMeshText.text = "@";
                    textMeshText.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textComponent = go.AddComponent<TextMesh>();
                    (textComponent.GetComponent<Renderer>() as MeshRenderer).sharedMaterial = TheFont.material;
                    textComponent.font = TheFont;
                    textComponent.anchor = TextAnchor.MiddleCenter;
                    textComponent.fontSize = 96;
                    textComponent.color = new Color32(255, 255, 0, 255);
                    textComponent.text = "@";
                }
            }
        }
    }
}
