// Unity engine stand-in, not Unity: the TextMeshPro label that Benchmark03 spawns.
using UnityEngine;

namespace TMPro
{
	public enum TextAlignmentOptions { Left, Center }

	public class TextMeshPro : MonoBehaviour
	{
		public TextAlignmentOptions alignment;
		public float fontSize;
		public string text;
		public Color32 color;
	}
}
