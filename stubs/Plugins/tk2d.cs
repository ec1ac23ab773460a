// Stand-in for 2D Toolkit (tk2d): a text mesh that keeps its text, colour and gradient (no mesh to build on Commit), and the sprite collection type.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string m_text = "";
	[SerializeField] Color m_color = Color.white;
	[SerializeField] int m_textureGradient = 0;

	public string text
	{
		get { return m_text; }
		set { m_text = value; }
	}

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public int textureGradient
	{
		get { return m_textureGradient; }
		set { m_textureGradient = value; }
	}

	/// <summary>
	/// Rebuilds the mesh from the current settings; there is no mesh here.
	/// </summary>
	public void Commit()
	{
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
