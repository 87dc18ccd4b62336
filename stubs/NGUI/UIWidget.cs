// Stand-in for the UI plug-in's rectangles and widgets (UIRect, UIWidget, UI2DSprite, UITexture,
// UILabel, NGUIText): they keep what the game sets; nothing is drawn or laid out.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform	target;
		public float		relative;
		public int			absolute;
	}

	public AnchorPoint	leftAnchor		= new AnchorPoint();
	public AnchorPoint	rightAnchor		= new AnchorPoint();
	public AnchorPoint	bottomAnchor	= new AnchorPoint();
	public AnchorPoint	topAnchor		= new AnchorPoint();

	// Anchors are kept for the game to read back; no layout is computed from them.
	public void UpdateAnchors() { }
	public void ResetAnchors() { }
	public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource { BasedOnWidth, BasedOnHeight }

	public int					width			= 100;
	public int					height			= 100;
	public int					depth;
	public Color				color			= Color.white;
	public float				aspectRatio		= 1f;
	public AspectRatioSource	keepAspectRatio;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// Drawing, panels and colliders are not simulated.
	public void MarkAsChanged() { }
	public void RemoveFromPanel() { }
	public void ResizeCollider() { }
}

public class UI2DSprite : UIWidget
{
	public Sprite	sprite2D;
}

public class UITexture : UIWidget
{
	public Texture	mainTexture;
}

public static class NGUIText
{
	public enum Alignment { Left, Center }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	public string				text			= string.Empty;
	public Effect				effectStyle;
	public NGUIText.Alignment	alignment;

	// Fonts are not drawn, so there is no font to keep or swap per language.
	public void SaveOriginalFont() { }
	public void ForceCheckLanguageFont() { }
}
