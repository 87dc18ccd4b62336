using UnityEngine;

public class Credits_pm_OverlayHelper : MonoBehaviour {

	public UI2DSprite ThisOverlaySprite;
	public UI2DSprite SpriteBgToCheck;
	public Sprite SpriteToEnableOverlay;
	
	// Update is called once per frame
	void Update () {
		// The overlay shows only while the checked background shows that exact sprite asset.
		ThisOverlaySprite.enabled = SpriteBgToCheck.sprite2D == SpriteToEnableOverlay;
	}
}
