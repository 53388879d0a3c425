// Stands in for the NGUI UI toolkit (3.x): widgets (labels, sprites), panels, atlases, sprite animations, NGUITools.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
	public Color color { get; set; } = Color.white;
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public int depth { get; set; }
	// a widget's alpha is its colour's alpha
	public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	string sText = "";
	public string text { get { return sText; } set { sText = value ?? ""; } }
}

public class UIBasicSprite : UIWidget
{
	float fFill = 1f;
	public float fillAmount { get { return fFill; } set { fFill = Math.Clamp(value, 0f, 1f); } }
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D { get; set; }
	// size the widget to the sprite's rect
	public override void MakePixelPerfect()
	{
		if (sprite2D == null) return;
		width = (int)Math.Round(sprite2D.rect.width);
		height = (int)Math.Round(sprite2D.rect.height);
	}
}

public class UIPanel : UIRect
{
	public Vector2 clipSize;	// size of the clip region (NGUI baseClipRegion z,w)
	public Vector2 clipOffset { get; set; }
	public Vector2 GetViewSize() { return clipSize; }
}

public class UIAtlas : MonoBehaviour { }

public class UISpriteAnimation : MonoBehaviour
{
	public bool isPlaying { get; private set; } = true;
	public void Play() { isPlaying = true; }
	public void Pause() { isPlaying = false; }
}

public static class NGUITools
{
	// the first camera among the loaded objects
	public static Camera FindCameraForLayer(int layer) { return UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera; }
}
