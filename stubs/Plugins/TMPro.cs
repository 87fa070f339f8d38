// Stand-in for TextMesh Pro (old API, Unity 5): a text object that records its text, colour,
// font and size, the box it is laid out in, and the font asset type.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProFont : ScriptableObject
	{
	}

	public class TextContainer : MonoBehaviour
	{
		public Vector2 size = new Vector2(20f, 5f);
	}

	public class TextMeshPro : MonoBehaviour
	{
		string m_Text = string.Empty;

		public float fontSize = 36f;
		public TextMeshProFont font;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public Color color { get; set; } = Color.white;

		void Awake()
		{
			if (GetComponent<MeshRenderer>() == null)
				gameObject.AddComponent<MeshRenderer>();
		}
	}
}
