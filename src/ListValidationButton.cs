/*
 * Swaps a UIButton's four state sprites between an ok set and a fail set, based on a validation
 * result. The normal and disabled states share one sprite, and hover and pressed share the other.
 */
using UnityEngine;

public class ListValidationButton : MonoBehaviour
{
	public UIButton validationButton;
	public Sprite okNormalSprite;
	public Sprite okSelectedSprite;
	public Sprite failNormalSprite;
	public Sprite failSelectedSprite;

	private void ShowOk()
	{
		validationButton.disabledSprite2D = okNormalSprite;
		validationButton.normalSprite2D = okNormalSprite;
		validationButton.hoverSprite2D = okSelectedSprite;
		validationButton.pressedSprite2D = okSelectedSprite;
	}

	private void ShowFail()
	{
		validationButton.disabledSprite2D = failNormalSprite;
		validationButton.normalSprite2D = failNormalSprite;
		validationButton.hoverSprite2D = failSelectedSprite;
		validationButton.pressedSprite2D = failSelectedSprite;
	}

	internal void SetValid(bool validationPassed)
	{
		if (validationPassed)
			ShowOk();
		else
			ShowFail();
	}
}
