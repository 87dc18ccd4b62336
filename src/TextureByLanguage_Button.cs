/*
 * When the game language is Chinese, swaps a UIButton's state sprites, and the sprite of a
 * UI2DSprite on the same object, to the Chinese sprites; other languages leave them untouched.
 * ForceRecheck runs the same logic again. TryRestoreOriginal puts back the sprites recorded by
 * TextureByLanguage_SaveOriginalHelper and does nothing when that helper is absent.
 */
using UnityEngine;


public class TextureByLanguage_Button : MonoBehaviour {

	public Sprite ChineseTexture_Normal;
	public Sprite ChineseTexture_Hover;
	
	// Use this for initialization
	void Start () {
	if(ChineseTexture_Normal==null)
	{
		Debug.LogWarning("Language texture normal not set for button!");
	}
	UIButton button=GetComponent<UIButton>();
	// A missing hover sprite only matters when the button actually uses hover or pressed sprites.
	if(button!=null && (button.hoverSprite2D!=null || button.pressedSprite2D!=null))
	{
		if(ChineseTexture_Hover==null)
		{
			Debug.LogWarning("Language texture hover not set for button!");
		}
	}
	NGameConstants.ELanguage curLang=GeneralManager.Instance.GameLanguage;
	if(button!=null)
	switch(curLang)
	{
	// The pressed state reuses the hover sprite, and the disabled state reuses the normal sprite.
	case NGameConstants.ELanguage.Chinese:
		button.normalSprite2D=ChineseTexture_Normal;
		button.hoverSprite2D=ChineseTexture_Hover;
		button.pressedSprite2D=ChineseTexture_Hover;
		button.disabledSprite2D=ChineseTexture_Normal;
		break;
	default:
	  break;
	}

	//but also check if it's a normal UI2DSprite without button state sprites
	UI2DSprite sprite=GetComponent<UI2DSprite>();
	if(sprite!=null)
	{
		NGameConstants.ELanguage lang=GeneralManager.Instance.GameLanguage;
		switch(lang)
		{
		case NGameConstants.ELanguage.Chinese:
			sprite.sprite2D=ChineseTexture_Normal;
			break;
		default:
			
			break;
		}
	}
	}

	public void ForceRecheck()
	{
		Start();
	}

	public void TryRestoreOriginal()
	{
		TextureByLanguage_SaveOriginalHelper textureByLanguageHelper=GetComponent<TextureByLanguage_SaveOriginalHelper>();
		if(textureByLanguageHelper!=null)
		{
			UIButton button=GetComponent<UIButton>();
			if(button!=null)
			{
			button.normalSprite2D=textureByLanguageHelper.OriginalTexture;
			button.hoverSprite2D=textureByLanguageHelper.OriginalTexture_Hover;
			// Pressed and disabled sprites are restored only when they are already set, so buttons
			// without those states stay without them.
			if(button.pressedSprite2D!=null)
			{
				button.pressedSprite2D=textureByLanguageHelper.OriginalTexture_Hover;
			}
			if(button.disabledSprite2D!=null)
			{
				button.disabledSprite2D=textureByLanguageHelper.OriginalTexture;
			}
			}

			UI2DSprite sprite=GetComponent<UI2DSprite>();
			if(sprite!=null)
			{
				sprite.sprite2D=textureByLanguageHelper.OriginalTexture;
			}
		}

	}
}
