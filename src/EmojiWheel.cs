/*
 * Runs the online emote wheel: each frame Update refreshes which colour slots are local, polls one
 * input source (a player's controller, the shared controller, mouse or keyboard), fades the wheel,
 * and turns its arrow and highlight toward the chosen direction. Releasing a held direction or
 * pressing a number key calls ShowLocal. ShowLocal enforces a cooldown, floats an emoji from a
 * fixed pool, and sends the anchor, direction and emoji index to the network. ShowFromRPC shows
 * received emojis for anchors with no local controller, and pooled emojis come back through
 * ReturnToPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EmojiWheel : MonoBehaviour
{
	[SerializeField]
	private List<Sprite> mRadEmojis;

	[SerializeField]
	private List<Sprite> mInsultEmojis;

	[SerializeField]
	private List<Sprite> mSexyEmojis;

	[SerializeField]
	private List<Sprite> mLameEmojis;

	[SerializeField]
	private List<UIWidget> mAnchors;

	[SerializeField]
	private FloatEmoji mFloatPrefab;

	[SerializeField]
	private UIWidget mEmojiPoolWidget;

	[SerializeField]
	private GameObject mParent;

	[SerializeField]
	private Transform mCenterWidget;

	[SerializeField]
	private int mEmojiPoolSize = 40;

	[SerializeField]
	private List<UI2DSprite> mDisplayedSprites;

	[SerializeField]
	private float mEmoteCooldown = 0.25f;

	public UIWidget EmojiWheel_ReferenceDown;

	public UIWidget EmojiWheel_ReferenceUp;

	public UIWidget EmojiDisplay_ReferenceDown;

	public UIWidget EmojiDisplay_ReferenceUp;

	public AdjustToWidget EmojiWheel_AdjustToWidget;

	public AdjustToWidget EmojiDisplay_AdjustToWidget;

	public Sprite ArrowSprite;

	public Sprite CrossSprite;

	public UI2DSprite HighlightUiSprite;

	public UI2DSprite CenterUiSprite;

	/// <summary>
	/// Used as a stack where slots from mFirstFree up are free. Show hands out slot mFirstFree and
	/// advances it; ReturnToPool steps back and stores the returned instance there.
	/// </summary>
	private FloatEmoji[] mEmojiPool;

	/// <summary>
	/// Equals the pool size when every emoji is in flight, and then Show does nothing.
	/// </summary>
	private int mFirstFree;

	/// <summary>
	/// Row is colour slot and column is direction; each value picks an entry in that direction's
	/// list. Values are rolled once as 0 to 3, since the int Random.Range excludes its upper bound.
	/// </summary>
	private int[][] mEmojisToUse;

	private TweenAlpha mTweenAlpha;

	private InputManager.AnalogDirection lastDirection = InputManager.AnalogDirection.Neutral;

	private bool mWasMouseShowing;

	/// <summary>
	/// Slots 0 to 3 are colours, each holding a controller number (local number minus 1) or -1 when
	/// that colour is not local. Slot 4 is the shared slot and is always controller 4, whose axis
	/// suffix is empty.
	/// </summary>
	private int[] mLocalPlayerControllers = new int[5];

	private Vector3 mouseStartPos = Vector3.zero;

	private string[] mPostfixes = new string[5] { "_P1", "_P2", "_P3", "_P4", string.Empty };

	/// <summary>
	/// Trigger state from the previous poll, indexed by controller rather than slot; its change
	/// from true to false is what fires the emoji.
	/// </summary>
	private bool[] mWasShowing = new bool[5];

	/// <summary>
	/// Indexed by direction value, so direction 0 takes mRadEmojis; the same index travels over the
	/// network as the type.
	/// </summary>
	private List<Sprite>[] mEmojiLists;

	private float mKeyboardShowTimer = -1f;

	private float mEmoteCooldownTimer;

	/// <summary>
	/// Lowest local colour index, used as the anchor and emoji set for shared, mouse and keyboard
	/// input. Recomputed on each call to GetControllerNumbers; stays 3 when no colour is local.
	/// </summary>
	private int mSharePlayer = 3;

	/// <summary>
	/// This source is polled alone each frame while it reports input; once it stops, Update rescans
	/// every source.
	/// </summary>
	private ShowMethod mShowMethod = ShowMethod.NONE;

	private bool mIsShowingFlag;

	private void Awake()
	{
		mTweenAlpha = base.transform.parent.GetComponent<TweenAlpha>();
		mEmojiPool = new FloatEmoji[mEmojiPoolSize];
		for (int i = 0; i < mEmojiPoolSize; i++)
		{
			mEmojiPool[i] = UnityEngine.Object.Instantiate(mFloatPrefab, mEmojiPoolWidget.transform);
			mEmojiPool[i].SetEmojiWheel(this);
		}
		mEmojisToUse = new int[4][];
		for (int j = 0; j < 4; j++)
		{
			mEmojisToUse[j] = new int[4];
			for (int k = 0; k < 4; k++)
			{
				mEmojisToUse[j][k] = UnityEngine.Random.Range(0, 4);
			}
		}
		mEmojiLists = new List<Sprite>[4] { mRadEmojis, mInsultEmojis, mSexyEmojis, mLameEmojis };
	}

	private void Start()
	{
		if (EmojiWheel_AdjustToWidget != null && EmojiWheel_ReferenceDown != null)
		{
			EmojiWheel_AdjustToWidget.SetReferenceWidget(EmojiWheel_ReferenceDown, false, false);
		}
		if (EmojiDisplay_AdjustToWidget != null && EmojiDisplay_ReferenceDown != null)
		{
			EmojiDisplay_AdjustToWidget.SetReferenceWidget(EmojiDisplay_ReferenceDown, false, false);
		}
		mIsShowingFlag = false;
		mTweenAlpha.Sample(0f, true);
		mTweenAlpha.enabled = false;
	}

	/// <summary>
	/// Arguments come from a remote peer, so each index is range-checked and bad values are
	/// ignored. Only anchors with no local controller (-1) are shown, since ShowLocal already
	/// showed local emojis. Slot 4 always maps to controller 4, so it never shows here.
	/// </summary>
	public void ShowFromRPC(int anchor, int type, int emojiToShow)
	{
		if (anchor < 0 || anchor >= mLocalPlayerControllers.Length || anchor >= mAnchors.Count)
		{
			return;
		}
		if (type < 0 || type >= mEmojiLists.Length || mEmojiLists[type] == null)
		{
			return;
		}
		if (emojiToShow < 0 || emojiToShow >= mEmojiLists[type].Count)
		{
			return;
		}
		if (mLocalPlayerControllers[anchor] == -1)
		{
			Show(mEmojiLists[type][emojiToShow], anchor);
		}
	}

	private void ShowLocal(int dirInt, int emojiToUse, int anchor)
	{
		// Example: with the 0.25 s default, a send at 10.00 s blocks further sends until 10.25 s;
		// blocked requests neither show nor send.
		if (!(Time.realtimeSinceStartup < mEmoteCooldownTimer))
		{
			mEmoteCooldownTimer = Time.realtimeSinceStartup + mEmoteCooldown;
			Show(mEmojiLists[dirInt][emojiToUse], anchor);
			if (GeneralManager.Instance != null && GeneralManager.Instance.LocalOnlinePlayer != null)
			{
				GeneralManager.Instance.LocalOnlinePlayer.SendShowEmoji(anchor, dirInt, emojiToUse);
			}
		}
	}

	public void ReturnToPool(FloatEmoji toReturn)
	{
		// Decrement first: the slot just below the free index becomes free again and holds the
		// returned instance.
		mFirstFree--;
		mEmojiPool[mFirstFree] = toReturn;
		mEmojiPool[mFirstFree].transform.parent = mEmojiPoolWidget.transform;
	}

	/// <summary>
	/// Holding the triggers shows the wheel, aimed by the right stick; releasing them while the
	/// stick is still off-centre fires that direction's emoji. Returns whether the triggers are
	/// held, and false for a non-local slot.
	/// </summary>
	private bool CheckInput(int player, ref InputManager.AnalogDirection directionToShow, out Vector3 aArrowVector)
	{
		aArrowVector = Vector3.zero;
		directionToShow = InputManager.AnalogDirection.Neutral;
		int controller = mLocalPlayerControllers[player];
		if (controller == -1)
		{
			return false;
		}
		string axisPostfix = mPostfixes[controller];
		bool triggersHeld = Input.GetAxis("Triggers" + axisPostfix) > 0f;
		InputManager.AnalogDirection rightDirectionPressed = InputManager.Instance.GetRightDirectionPressed(controller);
		if (triggersHeld && rightDirectionPressed != InputManager.AnalogDirection.Neutral)
		{
			directionToShow = rightDirectionPressed;
			aArrowVector = InputManager.Instance.GetRightDirectionVector(controller);
		}
		if (!triggersHeld && mWasShowing[controller] && rightDirectionPressed != InputManager.AnalogDirection.Neutral)
		{
			// The shared slot uses mSharePlayer's emoji set and anchor.
			int emojiPlayer = ((player == (int)ShowMethod.CONTROLLER_SHARE) ? mSharePlayer : player);
			ShowLocal((int)rightDirectionPressed, mEmojisToUse[emojiPlayer][(int)rightDirectionPressed], emojiPlayer);
		}
		mWasShowing[controller] = triggersHeld;
		return triggersHeld;
	}

	/// <summary>
	/// Handles a middle-button drag: pressing records the start point, and releasing after dragging
	/// past 7 pixels sends the emoji for the drag's sector. The direction logic also runs on the
	/// release frame, because mWasMouseShowing is still true then.
	/// </summary>
	private bool CheckMouseInput(ref InputManager.AnalogDirection directionToShow, out Vector3 aArrowVector)
	{
		bool mouseButton = Input.GetMouseButton(2);
		if (!mWasMouseShowing && mouseButton)
		{
			mouseStartPos = Input.mousePosition;
		}
		Vector2 vector = (Vector2)Input.mousePosition - (Vector2)mouseStartPos;
		vector.Normalize();
		aArrowVector = Vector3.zero;
		InputManager.AnalogDirection analogDirection = InputManager.AnalogDirection.Neutral;
		directionToShow = InputManager.AnalogDirection.Neutral;
		if (mouseButton || mWasMouseShowing)
		{
			if (Vector3.Distance(Input.mousePosition, mouseStartPos) > 7f)
			{
				aArrowVector = ((Vector3)vector).normalized;
				float upDot = Vector2.Dot(vector, Vector2.up);
				// 0.7071 is cos 45°, which splits the circle into four 90° sectors. Example: a
				// drag of (10, 3) is about 10.4 pixels, past 7. Its unit vector (0.958, 0.287) has
				// an up dot of 0.287, which is neither Up nor Down, and x > 0 picks Right.
				if (upDot > 0.7071f)
				{
					analogDirection = InputManager.AnalogDirection.Up;
				}
				else if (upDot < -0.7071f)
				{
					analogDirection = InputManager.AnalogDirection.Down;
				}
				else if (vector.x > 0f)
				{
					analogDirection = InputManager.AnalogDirection.Right;
				}
				else
				{
					analogDirection = InputManager.AnalogDirection.Left;
				}
			}
			directionToShow = analogDirection;
		}
		if (mWasMouseShowing && !mouseButton && analogDirection != InputManager.AnalogDirection.Neutral)
		{
			ShowLocal((int)analogDirection, mEmojisToUse[mSharePlayer][(int)analogDirection], mSharePlayer);
		}
		mWasMouseShowing = mouseButton;
		return mouseButton;
	}

	/// <summary>
	/// Keys 1 to 4, on the top row or keypad, pick direction 0 to 3 with the arrow pointing up,
	/// right, down or left, and send at once on key-down. Returns true for 0.5 s after the last
	/// press, which keeps the wheel shown.
	/// </summary>
	private bool CheckKeyboardInput(ref InputManager.AnalogDirection directionToShow, out Vector3 aArrowVector)
	{
		int result = -1;
		aArrowVector = Vector3.zero;
		if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
		{
			result = 0;
			aArrowVector = Vector3.up;
		}
		if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
		{
			result = 1;
			aArrowVector = Vector3.right;
		}
		if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
		{
			result = 2;
			aArrowVector = -Vector3.up;
		}
		// Later checks overwrite earlier ones, so among keys pressed in the same frame the highest
		// number wins.
		if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
		{
			result = 3;
			aArrowVector = -Vector3.right;
		}
		if (result != -1)
		{
			directionToShow = (InputManager.AnalogDirection)result;
			mKeyboardShowTimer = Time.realtimeSinceStartup + 0.5f;
			ShowLocal(result, mEmojisToUse[mSharePlayer][result], mSharePlayer);
		}
		return Time.realtimeSinceStartup < mKeyboardShowTimer;
	}

	/// <summary>
	/// Does nothing while every pooled emoji is in flight.
	/// </summary>
	private void Show(Sprite toShow, int anchor)
	{
		if (mFirstFree < 0 || mFirstFree >= mEmojiPool.Length)
		{
			return;
		}
		mEmojiPool[mFirstFree].transform.parent = mAnchors[anchor].transform;
		mEmojiPool[mFirstFree].mSpriteComp.width = mAnchors[anchor].width;
		mEmojiPool[mFirstFree++].Float(toShow);
	}

	/// <summary>
	/// Rebuilt every frame. Example: if only colours 1 and 2 are local, with local numbers 1 and 2,
	/// the map becomes [-1, 0, 1, -1, 4] and mSharePlayer becomes 1.
	/// </summary>
	private void GetControllerNumbers()
	{
		mSharePlayer = 3;
		for (int i = 0; i <= 3; i++)
		{
			int playerLocalNumber = GeneralManager.Instance.GetPlayerLocalNumber((NGameConstants.EPlayerColor)i, true);
			mLocalPlayerControllers[i] = (playerLocalNumber != -1) ? (playerLocalNumber - 1) : -1;
			if (playerLocalNumber != -1)
			{
				mSharePlayer = Mathf.Min(i, mSharePlayer);
			}
		}
		mLocalPlayerControllers[4] = 4;
	}

	private void SetSpritesTo(ShowMethod showMethod)
	{
		// Controller slots 0 to 3 use their own row; the shared, mouse, keyboard and none methods
		// use mSharePlayer's row. Displayed sprite i shows direction i's choice, so at most four
		// sprites can be listed.
		int emojiSetPlayer = (int)((showMethod < ShowMethod.CONTROLLER_SHARE) ? showMethod : ((ShowMethod)mSharePlayer));
		for (int i = 0; i < mDisplayedSprites.Count; i++)
		{
			mDisplayedSprites[i].sprite2D = mEmojiLists[i][mEmojisToUse[emojiSetPlayer][i]];
		}
	}

	/// <summary>
	/// Moves both layout followers to the Up references; ChangeReferenceDown restores the Down ones
	/// that Start sets. Any follower or reference that is unset is skipped.
	/// </summary>
	public void ChangeReferenceUp()
	{
		if (EmojiWheel_AdjustToWidget != null && EmojiWheel_ReferenceUp != null)
		{
			EmojiWheel_AdjustToWidget.SetReferenceWidget(EmojiWheel_ReferenceUp, false, false);
		}
		if (EmojiDisplay_AdjustToWidget != null && EmojiDisplay_ReferenceUp != null)
		{
			EmojiDisplay_AdjustToWidget.SetReferenceWidget(EmojiDisplay_ReferenceUp, false, false);
		}
	}

	public void ChangeReferenceDown()
	{
		if (EmojiWheel_AdjustToWidget != null && EmojiWheel_ReferenceDown != null)
		{
			EmojiWheel_AdjustToWidget.SetReferenceWidget(EmojiWheel_ReferenceDown, false, false);
		}
		if (EmojiDisplay_AdjustToWidget != null && EmojiDisplay_ReferenceDown != null)
		{
			EmojiDisplay_AdjustToWidget.SetReferenceWidget(EmojiDisplay_ReferenceDown, false, false);
		}
	}

	private void Update()
	{
		if (GeneralManager.Instance == null || !GeneralManager.Instance.IsInOnlineMode)
		{
			mParent.SetActive(false);
			return;
		}
		bool inputFound = false;
		GetControllerNumbers();
		// Starts from the last direction. CheckInput and CheckMouseInput reset it to neutral, but
		// CheckKeyboardInput leaves it untouched, so in keyboard mode the highlight holds on the
		// last key during its 0.5 s window.
		InputManager.AnalogDirection directionToShow = lastDirection;
		Vector3 aArrowVector = Vector3.zero;
		switch (mShowMethod)
		{
		case ShowMethod.CONTROLLER_0:
		case ShowMethod.CONTROLLER_1:
		case ShowMethod.CONTROLLER_2:
		case ShowMethod.CONTROLLER_3:
		case ShowMethod.CONTROLLER_SHARE:
			inputFound = CheckInput((int)mShowMethod, ref directionToShow, out aArrowVector);
			break;
		case ShowMethod.KEYBOARD:
			inputFound = CheckKeyboardInput(ref directionToShow, out aArrowVector);
			break;
		case ShowMethod.MOUSE:
			inputFound = CheckMouseInput(ref directionToShow, out aArrowVector);
			break;
		}
		// Scan order is controllers, then mouse, then keyboard. A release that ended the previous
		// method already cleared its was-showing state, so polling that source again here sends no
		// second emoji.
		if (!inputFound)
		{
			mShowMethod = ShowMethod.NONE;
			if (GeneralManager.Instance.CurrentInputControlMode == NGameConstants.EInputControlMode.Each)
			{
				// Per-player mode polls slots 0 to 4, the shared slot included, and the first held
				// one takes over; later slots go unpolled this frame.
				for (int i = 0; i < mLocalPlayerControllers.Length; i++)
				{
					inputFound = CheckInput(i, ref directionToShow, out aArrowVector);
					if (inputFound && mShowMethod == ShowMethod.NONE)
					{
						mShowMethod = (ShowMethod)i;
						break;
					}
				}
			}
			else
			{
				inputFound = CheckInput((int)ShowMethod.CONTROLLER_SHARE, ref directionToShow, out aArrowVector);
				if (inputFound)
				{
					mShowMethod = ShowMethod.CONTROLLER_SHARE;
				}
			}
			if (!inputFound)
			{
				inputFound = CheckMouseInput(ref directionToShow, out aArrowVector);
				if (inputFound)
				{
					mShowMethod = ShowMethod.MOUSE;
				}
			}
			if (!inputFound)
			{
				inputFound = inputFound || CheckKeyboardInput(ref directionToShow, out aArrowVector);
				if (inputFound)
				{
					mShowMethod = ShowMethod.KEYBOARD;
				}
			}
		}
		SetSpritesTo(mShowMethod);
		if (inputFound)
		{
			// The flag plays the fade forward once when input begins and reverses it once when
			// input ends.
			if (!mIsShowingFlag)
			{
				mIsShowingFlag = true;
				mTweenAlpha.PlayForward();
			}
		}
		else if (mIsShowingFlag)
		{
			mIsShowingFlag = false;
			mTweenAlpha.PlayReverse();
		}
		if (aArrowVector != Vector3.zero)
		{
			CenterUiSprite.sprite2D = ArrowSprite;
			if (mCenterWidget != null)
			{
				Quaternion rotation = mCenterWidget.rotation;
				// The vector is turned 90° about z before becoming the up axis, so a rightward
				// vector gives the identity rotation, meaning the arrow art points right when
				// unrotated.
				rotation.SetLookRotation(Vector3.forward, Quaternion.Euler(0f, 0f, 90f) * aArrowVector);
				mCenterWidget.rotation = rotation;
			}
		}
		else
		{
			CenterUiSprite.sprite2D = CrossSprite;
			if (mCenterWidget != null)
			{
				mCenterWidget.rotation = Quaternion.identity;
			}
		}
		switch (directionToShow)
		{
		case InputManager.AnalogDirection.Up:
		{
			HighlightUiSprite.enabled = true;
			Quaternion rotation2 = mCenterWidget.rotation;
			rotation2.SetLookRotation(Vector3.forward, Vector3.up);
			HighlightUiSprite.transform.rotation = rotation2;
			break;
		}
		case InputManager.AnalogDirection.Down:
		{
			HighlightUiSprite.enabled = true;
			Quaternion rotation4 = mCenterWidget.rotation;
			rotation4.SetLookRotation(Vector3.forward, Vector3.down);
			HighlightUiSprite.transform.rotation = rotation4;
			break;
		}
		case InputManager.AnalogDirection.Right:
		{
			HighlightUiSprite.enabled = true;
			Quaternion rotation3 = mCenterWidget.rotation;
			rotation3.SetLookRotation(Vector3.forward, Vector3.right);
			HighlightUiSprite.transform.rotation = rotation3;
			break;
		}
		case InputManager.AnalogDirection.Left:
		{
			HighlightUiSprite.enabled = true;
			Quaternion rotation5 = mCenterWidget.rotation;
			rotation5.SetLookRotation(Vector3.forward, Vector3.left);
			HighlightUiSprite.transform.rotation = rotation5;
			break;
		}
		default:
			HighlightUiSprite.enabled = false;
			break;
		}
		if (directionToShow != InputManager.AnalogDirection.Neutral)
		{
			lastDirection = directionToShow;
		}
	}

	private IEnumerator KeyBoardFeedBack()
	{
		yield break;
	}

	/// <summary>
	/// Values 0 to 3 match the colour slots and 4 matches the shared slot, so the code casts
	/// between ints and these values.
	/// </summary>
	private enum ShowMethod
	{
		CONTROLLER_0,
		CONTROLLER_1,
		CONTROLLER_2,
		CONTROLLER_3,
		CONTROLLER_SHARE,
		MOUSE,
		KEYBOARD,
		NONE
	}
}
