/*
 * Shows a keyboard-and-mouse or a controller icon on this UI2DSprite to match InputManager's
 * current control type. It swaps only after the new type has held for mChangeIconCooldown seconds,
 * so brief mixed input does not make the icon flicker. OnEnable picks the icon at once and Update
 * runs the debounce timer. LateUpdate can then hide the icon in online play, depending on the
 * server or turn flags.
 */
using UnityEngine;

public class ButtonTextureByPlatform : MonoBehaviour {

	/// <summary>
	/// Static, so every instance shares the same delay.
	/// </summary>
	static public float mChangeIconCooldown = 0.5f;

	public bool OnlineEnableForServer 		= false;
	public bool OnlineEnableForMyTurn 		= false;

	public Sprite PcSprite;
	public Sprite ControllerSprite;
	public Sprite SwitchSprite;
	public Sprite Ps4Sprite;
	public Sprite XboxOneSprite;

	public float PcSpriteAspect 		= 1;
	public float ControllerSpriteAspect = 1;
	public float SwitchSpriteAspect 	= 1;
	public float Ps4SpriteAspect 		= 1;
	public float XboxOneSpriteAspect 	= 1;

	UI2DSprite mSprite;

	bool mIsController 		= false;
	float mChangeTimer 	= 0;
	bool mTimerCounting = false;

	void OnEnable()
	{
		mSprite = GetComponent<UI2DSprite>();

		if(!InputManager.Instance.IsCurrentControlTypeController())
			SetPc();
		else
			SetGenericController();

	}

	void Update() 
	{
		if(mSprite != null)
		{

			if(mTimerCounting)
				mChangeTimer += Time.deltaTime;

			if(mIsController)
			{

				// The control type now disagrees with the icon, so timing starts. Example: after a
				// mouse move at t=0, the icon switches to PC at t=0.5 s only if control is still
				// not a controller then; otherwise the timer resets.
				if(!mTimerCounting)
				{
					
					if(!InputManager.Instance.IsCurrentControlTypeController())
						mTimerCounting = true;
					
				}
				else
				{
					
					if(mChangeTimer >= mChangeIconCooldown)
					{
						if(!InputManager.Instance.IsCurrentControlTypeController())
							SetPc();
						else
						{
							mChangeTimer = 0;
							mTimerCounting = false;
						}
						
					}
					
				}

			}
			else
			{

				if(!mTimerCounting)
				{
					if(InputManager.Instance.IsCurrentControlTypeController())
						mTimerCounting = true;
				}
				else
				{
					if(mChangeTimer >= mChangeIconCooldown)
					{
						if(InputManager.Instance.IsCurrentControlTypeController())
							SetGenericController();
						else
						{
							mChangeTimer = 0;
							mTimerCounting = false;
						}
					}
				}
			}
		}

	}

	void LateUpdate()
	{
		// Outside online mode, or with a manager missing, the enabled state is left as it is.
		if (OnlineEnableForServer) {
			if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode && GeneralManager.Instance.LocalOnlinePlayer != null)
				mSprite.enabled = GeneralManager.Instance.LocalOnlinePlayer.isServer;
		} else if (OnlineEnableForMyTurn) {
			if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode && GameManager.Instance != null)
				mSprite.enabled = GeneralManager.Instance.GetPlayerLocalNumber (GameManager.Instance.CurrentPlayerColor, true) != -1;
		}
	}

	void SetPc()
	{
		mChangeTimer 	= 0;
		mTimerCounting 	= false;
		mSprite.sprite2D = PcSprite;
		mSprite.aspectRatio = PcSpriteAspect;
		mIsController = false;
	}

	void SetGenericController()
	{
		mSprite.sprite2D = ControllerSprite;
		mSprite.aspectRatio = ControllerSpriteAspect;
		mIsController = true;
	}

	/// <summary>
	/// Unlike SetPc and SetGenericController, these leave mIsController and the timer untouched.
	/// </summary>
	void SetSwitch()
	{
		mSprite.sprite2D = SwitchSprite;
		mSprite.aspectRatio = SwitchSpriteAspect;
	}

	void SetPs4()
	{
		mSprite.sprite2D = Ps4Sprite;
		mSprite.aspectRatio = Ps4SpriteAspect;
	}

	void SetXboxOne()
	{
		mSprite.sprite2D = XboxOneSprite;
		mSprite.aspectRatio = XboxOneSpriteAspect;
	}

}
