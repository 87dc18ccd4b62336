/*
 * Plays one pooled emoji: Float sets the sprite and restarts its fade and move tweens. When the
 * move tween finishes, the instance returns itself to the EmojiWheel pool that SetEmojiWheel
 * registered.
 */
using UnityEngine;

public class FloatEmoji : MonoBehaviour
{
	[SerializeField]
	private TweenAlpha mAlphaTween;

	[SerializeField]
	private TweenPosition mPositionTween;

	public UI2DSprite mSpriteComp;

	private EmojiWheel mEmojiWheel;

	public void SetEmojiWheel(EmojiWheel to)
	{
		mEmojiWheel = to;
	}

	public void ReturnToPool()
	{
		mEmojiWheel.ReturnToPool(this);
	}

	public void Float(Sprite sprite)
	{
		mSpriteComp.sprite2D = sprite;
		mAlphaTween.ResetAndPlayForward();
		mPositionTween.ResetAndPlayForward();
		mPositionTween.SetOnFinished(new EventDelegate.Callback(ReturnToPool));
	}
}
