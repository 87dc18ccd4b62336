/*
 * Turns the UI2DSprite on the same object on or off. It fetches the sprite lazily, so EnableSprite
 * and DisableSprite also work if called before Start.
 */
using UnityEngine;

public class ThisSpriteEnabler : MonoBehaviour {
	
	private UI2DSprite mSprite;
	
	void Start()
	{
		GetSprite();
	}
	
    private void GetSprite()
    {
		mSprite=GetComponent<UI2DSprite>();
	}	
	
	public void EnableSprite()
	{
		if(mSprite==null)
		{
			GetSprite();
		}
		mSprite.enabled=true;
	}
	
	public void DisableSprite()
	{
		if(mSprite==null)
		{
			GetSprite();
		}
		mSprite.enabled=false;
	}
}
