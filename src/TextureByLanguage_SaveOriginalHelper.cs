/*
 * Awake records the button's normal and hover sprites, or the UI2DSprite's sprite when there is no
 * button. TryRestoreOriginal on the language components later puts these back.
 */
using UnityEngine;

public class TextureByLanguage_SaveOriginalHelper : MonoBehaviour {

	[HideInInspector]
	public Sprite OriginalTexture;
	[HideInInspector]
	public Sprite OriginalTexture_Hover;

	void Awake () 
	{
		UIButton button=GetComponent<UIButton>();
		if(button!=null)
		{
			OriginalTexture=button.normalSprite2D;
			OriginalTexture_Hover=button.hoverSprite2D;
		}
		else
		{
			OriginalTexture=GetComponent<UI2DSprite>().sprite2D;
		}

	}
}
