using UnityEngine;

/// <summary>
/// Keeps this object's widget placed on a reference widget: the same position and the same size,
/// checked after every frame's tweens so it follows the reference's anchors. With no reference
/// the widget is left where it is, free for tweens to move.
/// </summary>
public class AdjustToWidget : MonoBehaviour
{
	UIWidget mReferenceWidget;
	bool mIgnorePosition;
	bool mIgnoreSize;

	/// <summary>
	/// aIgnorePosition keeps only the size, so that a position tween can slide the widget in or
	/// out while it stays sized to the reference. aIgnoreSize keeps only the position.
	/// </summary>
	public void SetReferenceWidget(UIWidget aReferenceWidget, bool aIgnorePosition = false, bool aIgnoreSize = false)
	{
		mReferenceWidget = aReferenceWidget;
		mIgnorePosition = aIgnorePosition;
		mIgnoreSize = aIgnoreSize;
		LateUpdate();
	}

	void LateUpdate()
	{
		if (mReferenceWidget == null)
		{
			return;
		}
		if (!mIgnorePosition)
		{
			transform.position = mReferenceWidget.transform.position;
		}
		UIWidget tWidget = GetComponent<UIWidget>();
		if (!mIgnoreSize && tWidget != null)
		{
			tWidget.width = mReferenceWidget.width;
			tWidget.height = mReferenceWidget.height;
		}
	}
}
