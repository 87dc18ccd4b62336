/*
 * Sets the UI2DSprite's sprite to ChineseTexture when the game language is Chinese and leaves it
 * alone otherwise. ForceRecheck runs the check again, and TryRestoreOriginal restores the sprite
 * recorded by TextureByLanguage_SaveOriginalHelper, doing nothing without that helper.
 */
using UnityEngine;

public class TextureByLanguage_UiSprite : MonoBehaviour {

	public Sprite ChineseTexture;
	
	// Use this for initialization
	void Start () {
		if(ChineseTexture==null)
		{
			Debug.LogWarning("Language texture not set for sprite!");
		}
		UI2DSprite sprite=GetComponent<UI2DSprite>();
		
		NGameConstants.ELanguage lang=GeneralManager.Instance.GameLanguage;
		switch(lang)
		{
		case NGameConstants.ELanguage.Chinese:
			// A missing ChineseTexture only logs a warning, so under Chinese the sprite is set to
			// null.
			sprite.sprite2D=ChineseTexture;
			break;
		default:
			
			break;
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
			GetComponent<UI2DSprite>().sprite2D=textureByLanguageHelper.OriginalTexture;
		}
	}
}
