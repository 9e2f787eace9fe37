// Stand-in for TextMesh Pro (not the real package): a 3D text component that holds its values and
// draws nothing; preferredWidth / preferredHeight follow the text and the font size.
using System;
using UnityEngine;

namespace TMPro {
	public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, MidlineLeft, Midline, MidlineRight, BottomLeft, Bottom, BottomRight }

	public class TMP_FontAsset : UnityEngine.Object { }

	public class TextContainer {
		public Vector2 size;
	}

	public class TextMeshPro : MonoBehaviour {
		public TMP_FontAsset font;
		public float fontSize = 36f;
		public string text = string.Empty;
		public float lineSpacing;
		public float characterSpacing;
		public Color color = Color.white;
		public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
		public bool autoSizeTextContainer;
		public bool enableWordWrapping = true;
		public readonly TextContainer textContainer = new TextContainer();

		// a character is about half an em wide; a line is one em high (0.1 world units per point)
		public float preferredWidth {
			get {
				int longest = 0;
				foreach (string line in lines) longest = Math.Max(longest, line.Length);
				return longest * fontSize * (0.055f + characterSpacing * 0.001f);
			}
		}

		public float preferredHeight {
			get { return lines.Length * fontSize * (0.1f + lineSpacing * 0.001f); }
		}

		private string[] lines {
			get { return (text ?? string.Empty).Split('\n'); }
		}

		public void Rebuild(UnityEngine.UI.CanvasUpdate update) { }
	}
}
