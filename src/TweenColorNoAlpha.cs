using UnityEngine;

/// <summary>
/// Tweens the colour of this object's widget from one colour to another in red, green and blue
/// only: the widget keeps its own alpha, so fades set elsewhere are not undone.
/// </summary>
public class TweenColorNoAlpha : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float aFactor, bool aIsFinished)
	{
		UIWidget tWidget = GetComponent<UIWidget>();
		tWidget.color = new Color(from.r + (to.r - from.r) * aFactor,
								  from.g + (to.g - from.g) * aFactor,
								  from.b + (to.b - from.b) * aFactor,
								  tWidget.color.a);
	}
}
