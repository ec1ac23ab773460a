// Stand-in for NGUI 2.x (project-modified) widgets: labels, sprites, textures, atlases and panels as plain data, no drawing.
using System;
using UnityEngine;

/// <summary>
/// Base of everything NGUI draws. Only colour, alpha and material are kept.
/// </summary>
public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	Material mMat;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	/// <summary>
	/// Nothing to snap without a renderer.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mLineWidth = 0;

	public string text
	{
		get { return mText; }
		set { mText = (value == null) ? "" : value; }
	}

	public int lineWidth
	{
		get { return mLineWidth; }
		set { mLineWidth = value; }
	}

	/// <summary>
	/// Number of lines of the text: one more than the line breaks it holds.
	/// </summary>
	public int GetLineCount()
	{
		int count = 1;
		for (int i = 0; i < mText.Length; i++)
		{
			if (mText[i] == '\n') count++;
		}
		return count;
	}
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
	/// <summary>
	/// A texture widget always has a material to carry its texture.
	/// </summary>
	public override Material material
	{
		get
		{
			if (base.material == null) base.material = new Material((Shader)null);
			return base.material;
		}
		set { base.material = value; }
	}
}

public class UIAtlas : MonoBehaviour
{
}

/// <summary>
/// Panel: clip area (centre x, y and size z, w in the panel's space) and alpha.
/// </summary>
public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);
	[SerializeField] float mAlpha = 1f;

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}

	/// <summary>
	/// How far content spanning min..max must move to sit inside the clip area. Content larger
	/// than the area only has to cover it.
	/// </summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		float halfW = mClipRange.z * 0.5f;
		float halfH = mClipRange.w * 0.5f;
		float x = Constrain(min.x, max.x, mClipRange.x - halfW, mClipRange.x + halfW);
		float y = Constrain(min.y, max.y, mClipRange.y - halfH, mClipRange.y + halfH);
		return new Vector3(x, y, 0f);
	}

	static float Constrain(float contentMin, float contentMax, float areaMin, float areaMax)
	{
		float extra = (contentMax - contentMin) - (areaMax - areaMin);
		if (extra > 0f)
		{
			areaMin -= extra;
			areaMax += extra;
		}
		float offset = 0f;
		if (contentMin < areaMin) offset += areaMin - contentMin;
		if (contentMax > areaMax) offset -= contentMax - areaMax;
		return offset;
	}
}
