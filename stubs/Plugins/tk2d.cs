// Stand-in for 2D Toolkit (tk2d): sprites and text meshes with no art. A sprite records the name
// and collection it was set to and its colour; a text mesh records its text and shows it on Commit.
// Both carry a MeshRenderer, as tk2d's do, so showing and hiding through Renderer.enabled works.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dFontData : MonoBehaviour
{
}

public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>
	/// The collection the sprite is drawn from; the host sets it when it builds the scene.
	/// </summary>
	public tk2dSpriteCollectionData Collection { get; set; }

	/// <summary>
	/// Name of the sprite shown, for the host to print.
	/// </summary>
	public string CurrentSprite { get; private set; }

	public Color color { get; set; } = Color.white;

	protected void Awake()
	{
		if (GetComponent<MeshRenderer>() == null)
			gameObject.AddComponent<MeshRenderer>();
	}

	public bool SetSprite(string name)
	{
		return SetSprite(Collection, name);
	}

	public bool SetSprite(tk2dSpriteCollectionData collection, string name)
	{
		if (string.IsNullOrEmpty(name))
			return false;
		Collection = collection;
		CurrentSprite = name;
		return true;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
	string m_Text = string.Empty;

	/// <summary>
	/// Text shown since the last Commit, cut at maxChars as the mesh has no room for more.
	/// </summary>
	public string CommittedText { get; private set; }

	/// <summary>
	/// Size of the mesh in characters; the scripts set it.
	/// </summary>
	public int maxChars = 256;
	public bool inlineStyling;
	public tk2dFontData font;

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
		Commit();
	}

	public void Commit()
	{
		CommittedText = (maxChars >= 0 && m_Text.Length > maxChars) ? m_Text.Substring(0, maxChars) : m_Text;
	}
}
