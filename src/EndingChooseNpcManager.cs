/*
 * Runs the ending screen where the current player picks one NPC from a row of sprites, or NONE,
 * and then confirms or cancels the choice. Awake copies the base or DlcST sprite, layout-reference
 * and button arrays into index-aligned mCurrent arrays, and every later method indexes those
 * arrays. Indices 0 to 7 stand for fixed NPCs, and the last entry is the player's own NONE slot.
 * Hover callbacks fan the row out around one sprite. Select callbacks go to the online player or
 * straight to the L_ methods, which fade the row out and slide in a confirm panel. Confirm passes
 * mNpcChosen to GameManager, while cancel slides the panel away and fades the row back in.
 */
using UnityEngine;
using System;
using System.Collections;
using NGameConstants;

public class EndingChooseNpcManager : MonoBehaviour
{
	#region [CLASSES]
	/// <summary>
	/// One selectable slot in the row. The Inspector supplies cSprite, cOutlineParent and the
	/// optional cMoodSprite, and Awake fills the hidden fields from cSprite so that hover and reset
	/// code can restore each slot to its starting look.
	/// </summary>
	[Serializable]
	public class CNpcPromSprite
	{
		public UI2DSprite cSprite;
		public GameObject cOutlineParent;
		/// <summary>
		/// When set, this sprite replaces cSprite's image while the slot is hovered, and
		/// cDefaultSprite is put back when the slot loses hover; leaving it null keeps one image.
		/// </summary>
		public Sprite cMoodSprite;
		[HideInInspector] public Sprite cDefaultSprite;
		/// <summary>
		/// Taken from the sprite GameObject's name and used as the key for
		/// GetCharacterNameInLanguage when the slot is hovered.
		/// </summary>
		[HideInInspector] public string cNpcName;
		[HideInInspector] public TweenScale cTweenS;
		[HideInInspector] public TweenPosition cTweenP;
		[HideInInspector] public TweenColor cTweenC;
		[HideInInspector] public int cDefaultSpriteDepth;
		
		public CNpcPromSprite()
		{
		}
	}
	#endregion
	
	#region [REFERENCES]
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is only valid while this screen object exists.
	/// </summary>
	public static EndingChooseNpcManager Instance;
	/// <summary>
	/// Base-game slots, read in Awake only when ActiveExpansion is Vanilla; the three plain arrays
	/// must line up index by index with each other.
	/// </summary>
	[SerializeField] public CNpcPromSprite[] NpcPromSprites;
	/// <summary>
	/// Resting positions for each slot, matched to the sprites by index; hover and unhover tweens
	/// always aim at these rather than at the sprites' current positions.
	/// </summary>
	public UIWidget[] NpcPromSpritesReferences;
	public UIButton[] NpcPromButtons;
	/// <summary>
	/// DlcST counterpart of NpcPromSprites, used when ActiveExpansion is DlcST; the same index
	/// alignment applies to the two arrays after it.
	/// </summary>
	[SerializeField] public CNpcPromSprite[] NpcPromSprites_DlcST;
	public UIWidget[] NpcPromSpritesReferences_DlcST;
	public UIButton[] NpcPromButtons_DlcST;
	public UILabel LabelEndingChooseNpc;
	public GameObject ConfirmContainer;
	public UIWidget ConfirmContainerReference;
	public UILabel LabelEndingConfirmNpc;
	public UILabel LabelHelperAskNone;
	public UI2DSprite SelectionCircle;
	public UI2DSprite NpcNameBox;
	public UILabel NpcNameLabel;
	public UI2DSprite NpcNameArrow;
	public UIWidget NpcNameBoxReference;
	public UIWidget ConfirmPlayerToPromReference;
	public UIWidget ConfirmNpcToPromReference;
	public UI2DSprite ConfirmPlayerToPromSprite;
	public UI2DSprite ConfirmNpcToPromSprite;
	public UIButton ConfirmButtonYes;
	public UIButton ConfirmButtonNo;
	public Sprite SelectionCirleSprite_Blue;
	public Sprite SelectionCirleSprite_Green;
	public Sprite SelectionCirleSprite_Red;
	public Sprite SelectionCirleSprite_Yellow;
	public Sprite CharacterSprite_Blue;
	public Sprite CharacterSprite_Green;
	public Sprite CharacterSprite_Red;
	public Sprite CharacterSprite_Yellow;
	
	// Tweens
	private TweenPosition mSelectionCircleTweenP;
	/// <summary>
	/// Hovering fades the selection circle in, and unhovering or reset takes it back to invisible.
	/// </summary>
	private TweenAlpha mSelectionCircleTweenA;
	private TweenPosition mNpcNameTweenP;
	private TweenAlpha mNpcNameTweenA;
	private TweenPosition mConfirmContainerTweenP;
	private TweenPosition mConfirmPlayerToPromTweenP;
	private TweenPosition mConfirmNpcToPromTweenP;
	
	// Current Assets
	private CNpcPromSprite[] mCurrentNpcPromSprites;
	/// <summary>
	/// Index i holds the rest position for mCurrentNpcPromSprites[i], so both arrays need the same
	/// length and order.
	/// </summary>
	private UIWidget[] mCurrentNpcPromSpritesReferences;
	private UIButton[] mCurrentNpcPromButtons;
	/// <summary>
	/// Filled from the active buttons in Awake and read by CoUnhoverSprite to test whether the
	/// mouse is still over any button.
	/// </summary>
	private Collider[] mCurrentNpcPromButtonsColliders;
	#endregion
	
	#region [FIELDS]
	// Store the last NPC chosen to pass to Game Manager
	private string mNpcChosen = string.Empty;
	
	/// <summary>
	/// Taken from NpcNameLabel's scene text in Start, then shown when the last (NONE) slot is
	/// hovered.
	/// </summary>
	private string mNoneOfThemString;
	/// <summary>
	/// Holds the confirm label text as set in the scene; it must contain the NPC placeholder,
	/// because showing the panel overwrites the label and hiding it restores this copy.
	/// </summary>
	private string mConfirmNpcLabelDefaultString;
	/// <summary>
	/// Taken from the helper label in Start even though Awake has already hidden that label; used
	/// as the confirm question when NONE is picked.
	/// </summary>
	private string mAskNoneString;
	
	// Depth above all prom sprites, computed in awake
	private int mOverDepth;
	#endregion
	
	#region [MONOBEHAVIOUR METHODS]
	/// <summary>
	/// Chooses the slot set for the active expansion, caches each slot's tweens, depth, name and
	/// default image, and computes mOverDepth. It runs before Start, which reads the label texts.
	/// </summary>
	private void Awake()
	{
		// Registered first so other objects can reach this screen through Instance.
		Instance = this;
		
		// Depending on game expansion, set active npc sprites and references
		if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
		{
			// Each array is copied element by element into a new mCurrent array, so later code
			// reads only the mCurrent arrays, whichever expansion is active.
			mCurrentNpcPromSprites = new CNpcPromSprite[NpcPromSprites_DlcST.Length];
			for (int i = 0; i < NpcPromSprites_DlcST.Length; i++)
			{
				mCurrentNpcPromSprites[i] = NpcPromSprites_DlcST[i];
			}
			
			mCurrentNpcPromSpritesReferences = new UIWidget[NpcPromSpritesReferences_DlcST.Length];
			for (int i = 0; i < NpcPromSpritesReferences_DlcST.Length; i++)
			{
				mCurrentNpcPromSpritesReferences[i] = NpcPromSpritesReferences_DlcST[i];
			}
			
			mCurrentNpcPromButtons = new UIButton[NpcPromButtons_DlcST.Length];
			for (int i = 0; i < NpcPromButtons_DlcST.Length; i++)
			{
				mCurrentNpcPromButtons[i] = NpcPromButtons_DlcST[i];
			}
			
			// Colliders are looked up once here so CoUnhoverSprite does not call GetComponent on
			// every unhover.
			mCurrentNpcPromButtonsColliders = new Collider[NpcPromButtons_DlcST.Length];
			for (int i = 0; i < NpcPromButtons_DlcST.Length; i++)
			{
				mCurrentNpcPromButtonsColliders[i] = NpcPromButtons_DlcST[i].GetComponent<Collider>();
			}
		}
		else if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.Vanilla)
		{
			mCurrentNpcPromSprites = new CNpcPromSprite[NpcPromSprites.Length];
			for (int i = 0; i < NpcPromSprites.Length; i++)
			{
				mCurrentNpcPromSprites[i] = NpcPromSprites[i];
			}
			
			mCurrentNpcPromSpritesReferences = new UIWidget[NpcPromSpritesReferences.Length];
			for (int i = 0; i < NpcPromSpritesReferences.Length; i++)
			{
				mCurrentNpcPromSpritesReferences[i] = NpcPromSpritesReferences[i];
			}
			
			mCurrentNpcPromButtons = new UIButton[NpcPromButtons.Length];
			for (int i = 0; i < NpcPromButtons.Length; i++)
			{
				mCurrentNpcPromButtons[i] = NpcPromButtons[i];
			}
			
			mCurrentNpcPromButtonsColliders = new Collider[NpcPromButtons.Length];
			for (int i = 0; i < NpcPromButtons.Length; i++)
			{
				mCurrentNpcPromButtonsColliders[i] = NpcPromButtons[i].GetComponent<Collider>();
			}
		}
		else
		{
			// For any other expansion value only this error is logged, and the mCurrent arrays are
			// left unassigned.
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Unsupported expansion! " + GeneralManager.Instance.ActiveExpansion, true, false);
		}
		
		// Set the overdepth, and store references and defaults for prom points
		mOverDepth = 0;
		// Each slot's starting depth and image are stored so hover can change them and unhover can
		// put them back.
		for (int i = 0; i < mCurrentNpcPromSprites.Length; i++)
		{
			mCurrentNpcPromSprites[i].cTweenS = mCurrentNpcPromSprites[i].cSprite.GetComponent<TweenScale>();
			mCurrentNpcPromSprites[i].cTweenP = mCurrentNpcPromSprites[i].cSprite.GetComponent<TweenPosition>();
			mCurrentNpcPromSprites[i].cTweenC = mCurrentNpcPromSprites[i].cSprite.GetComponent<TweenColor>();
			mCurrentNpcPromSprites[i].cDefaultSpriteDepth = mCurrentNpcPromSprites[i].cSprite.depth;
			mCurrentNpcPromSprites[i].cNpcName = mCurrentNpcPromSprites[i].cSprite.name;
			mCurrentNpcPromSprites[i].cDefaultSprite = mCurrentNpcPromSprites[i].cSprite.sprite2D;
			
			// Keeps the highest depth found. For example, depths 3, 5 and 4 leave 5 here, which
			// the increment after the loop makes 6, so the hovered sprite draws above all others.
			if (mCurrentNpcPromSprites[i].cSprite.depth > mOverDepth)
			{
				mOverDepth = mCurrentNpcPromSprites[i].cSprite.depth;
			}
		}
		
		// Hovered sprite should be above in depth...
		mOverDepth++;
		
		// Finally set tweens
		mSelectionCircleTweenP = SelectionCircle.GetComponent<TweenPosition>();
		// Each widget is expected to carry these tween components. The hover, unhover and confirm
		// methods only retarget and replay them.
		mSelectionCircleTweenA = SelectionCircle.GetComponent<TweenAlpha>();
		mNpcNameTweenP = NpcNameBox.GetComponent<TweenPosition>();
		mNpcNameTweenA = NpcNameBox.GetComponent<TweenAlpha>();
		mConfirmContainerTweenP = ConfirmContainer.GetComponent<TweenPosition>();
		mConfirmPlayerToPromTweenP = ConfirmPlayerToPromSprite.GetComponent<TweenPosition>();
		mConfirmNpcToPromTweenP = ConfirmNpcToPromSprite.GetComponent<TweenPosition>();
		
		// Always disable helper ask none
		LabelHelperAskNone.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs after Awake, once the scene label texts are in place, and stores them before any of
	/// them is overwritten.
	/// </summary>
	private void Start()
	{
		// The name label's text in the scene is kept as the NONE caption, and the label is then
		// cleared so it starts empty.
		mNoneOfThemString = NpcNameLabel.text;
		NpcNameLabel.text = string.Empty;
		
		mAskNoneString = LabelHelperAskNone.text;
		mConfirmNpcLabelDefaultString = LabelEndingConfirmNpc.text;
	}
	#endregion
	
	#region [METHODS]
	/// <summary>
	/// Puts the choose screen back into its starting state without any animation. Sample(0, true)
	/// snaps the color and scale tweens to their first frame, and disabling the position tween
	/// before snapping stops it from moving the sprite off its reference again.
	/// </summary>
	public void ResetEndingChooseNpc()
	{
		LabelEndingChooseNpc.alpha = 1.0f;
		ConfirmContainer.SetActive(false);
		for (int i = 0; i < mCurrentNpcPromSprites.Length; i++)
		{
			mCurrentNpcPromSprites[i].cSprite.alpha = 1.0f;
			mCurrentNpcPromSprites[i].cOutlineParent.SetActive(false);
			mCurrentNpcPromSprites[i].cTweenC.Sample(0.0f, true);
			mCurrentNpcPromSprites[i].cTweenS.Sample(0.0f, true);
			mCurrentNpcPromSprites[i].cTweenP.enabled = false;
			mCurrentNpcPromSprites[i].cSprite.transform.localPosition = mCurrentNpcPromSpritesReferences[i].transform.localPosition;
		}
		// Clears both confirm images and the stored choice, and snaps the circle and name box
		// alpha tweens to their first frame.
		ConfirmPlayerToPromSprite.sprite2D = null;
		ConfirmNpcToPromSprite.sprite2D = null;
		mNpcChosen = string.Empty;
		mSelectionCircleTweenA.Sample(0.0f, true);
		mNpcNameTweenA.Sample(0.0f, true);
	}
	#endregion
	
	#region [BUTTON HELPERS]
	/// <summary>
	/// Turns every row button on or off. When enabling, it also sets button 0 as UICamera's default
	/// navigation target.
	/// </summary>
	public void EnableOrDisableAllButtons(bool aEnableOrDisable)
	{
		for (int i = 0; i < mCurrentNpcPromButtons.Length; i++)
		{
			mCurrentNpcPromButtons[i].isEnabled = aEnableOrDisable;
		}
		
		if (aEnableOrDisable)
		{
			// With controller or keyboard input, stale hover and selection are cleared so
			// navigation starts again from the default object; mouse users keep whatever is under
			// the cursor.
			if (!InputManager.Instance.IsCurrentControlTypeMouse())
			{
				UICamera.hoveredObject = null;
				UICamera.selectedObject = null;
			}
			// Uses index 0, so this needs at least one active button.
			UICamera.defaultNavigationObject = mCurrentNpcPromButtons[0].gameObject;
		}
	}
	
	/// <summary>
	/// Same pattern for the Yes and No buttons. When enabling for non-mouse input it hovers and
	/// selects Yes directly instead of leaving the choice empty.
	/// </summary>
	public void EnableOrDisableConfirmButtons(bool aEnableOrDisable)
	{
		ConfirmButtonYes.isEnabled = aEnableOrDisable;
		ConfirmButtonNo.isEnabled = aEnableOrDisable;
		
		if (aEnableOrDisable)
		{
			if (!InputManager.Instance.IsCurrentControlTypeMouse())
			{
				UICamera.hoveredObject = null;
				UICamera.hoveredObject = ConfirmButtonYes.gameObject;
				UICamera.selectedObject = ConfirmButtonYes.gameObject;
			}
			UICamera.defaultNavigationObject = ConfirmButtonYes.gameObject;
		}
	}
	#endregion
	
	#region [TWEEN METHODS]
	/// <summary>
	/// Starts the fade-out coroutine and returns at once; the buttons are disabled on the
	/// coroutine's first step.
	/// </summary>
	public void FadeOutEndingChooseNpc()
	{
		StartCoroutine(CoFadeOutEndingChooseNpc());
	}
	
	/// <summary>
	/// Lowers the alpha of the title and all slots by 3 per second, so the fade takes about a third
	/// of a second. At 60 fps each frame removes about 0.05, which gives about 20 frames. The alpha
	/// is then forced to exactly 0 and all outlines are hidden, because the loop may stop on a
	/// value just above zero.
	/// </summary>
	private IEnumerator CoFadeOutEndingChooseNpc()
	{
		EnableOrDisableAllButtons(false);
		float lAlpha = 1.0f;
		while (lAlpha > 0.0f)
		{
			LabelEndingChooseNpc.alpha = lAlpha;
			for (int i = 0; i < mCurrentNpcPromSprites.Length; i++)
			{
				mCurrentNpcPromSprites[i].cSprite.alpha = lAlpha;
			}
			lAlpha -= 3.0f * Time.deltaTime;
			yield return null;
		}
		LabelEndingChooseNpc.alpha = 0.0f;
		for (int i = 0; i < mCurrentNpcPromSprites.Length; i++)
		{
			mCurrentNpcPromSprites[i].cSprite.alpha = 0.0f;
			mCurrentNpcPromSprites[i].cOutlineParent.SetActive(false);
		}
	}
	
	/// <summary>
	/// Colors the row for aCurrentPlayer and then fades it in. It needs at least seven slots; with
	/// fewer it logs an error and shows nothing.
	/// </summary>
	public void FadeInEndingChooseNpc (EPlayerColor aCurrentPlayer)
	{
		if (mCurrentNpcPromSprites.Length < 7)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR. Npc prom sprites not set!", true, false);
			return;
		}
		
		// The NONE slot is the last entry. Its outline children are searched with includeInactive
		// true because the outline is usually hidden at this point, and each of them gets the
		// player's character image.
		UI2DSprite[] lNoneOfThemArrows = mCurrentNpcPromSprites[mCurrentNpcPromSprites.Length - 1].cOutlineParent.GetComponentsInChildren<UI2DSprite>(true);
		
		// Only the four listed colors change the images; any other value keeps the previous images
		// and still fades in.
		switch (aCurrentPlayer)
		{
			case EPlayerColor.Blue:
				SelectionCircle.sprite2D = SelectionCirleSprite_Blue;
				mCurrentNpcPromSprites[mCurrentNpcPromSprites.Length - 1].cSprite.sprite2D = CharacterSprite_Blue;
				for (int i = 0; i < lNoneOfThemArrows.Length; i++) lNoneOfThemArrows[i].sprite2D = CharacterSprite_Blue;
				NpcNameArrow.sprite2D = EventManager.Instance.SpriteOptionArrow_Blue;
			break;
			
			case EPlayerColor.Green:
				SelectionCircle.sprite2D = SelectionCirleSprite_Green;
				mCurrentNpcPromSprites[mCurrentNpcPromSprites.Length - 1].cSprite.sprite2D = CharacterSprite_Green;
				for (int i = 0; i < lNoneOfThemArrows.Length; i++) lNoneOfThemArrows[i].sprite2D = CharacterSprite_Green;
				NpcNameArrow.sprite2D = EventManager.Instance.SpriteOptionArrow_Green;
			break;
			
			case EPlayerColor.Red:
				SelectionCircle.sprite2D = SelectionCirleSprite_Red;
				mCurrentNpcPromSprites[mCurrentNpcPromSprites.Length - 1].cSprite.sprite2D = CharacterSprite_Red;
				for (int i = 0; i < lNoneOfThemArrows.Length; i++) lNoneOfThemArrows[i].sprite2D = CharacterSprite_Red;
				NpcNameArrow.sprite2D = EventManager.Instance.SpriteOptionArrow_Red;
			break;
			
			case EPlayerColor.Yellow:
				SelectionCircle.sprite2D = SelectionCirleSprite_Yellow;
				mCurrentNpcPromSprites[mCurrentNpcPromSprites.Length - 1].cSprite.sprite2D = CharacterSprite_Yellow;
				for (int i = 0; i < lNoneOfThemArrows.Length; i++) lNoneOfThemArrows[i].sprite2D = CharacterSprite_Yellow;
				NpcNameArrow.sprite2D = EventManager.Instance.SpriteOptionArrow_Yellow;
			break;
		}
		
		StartCoroutine(CoFadeInEndingChooseNpc());
	}
	
	/// <summary>
	/// Mirror of the fade-out: alpha rises by 3 per second from 0 and is forced to 1 at the end.
	/// Only then are the row buttons enabled, so nothing can be picked while the row is partly
	/// transparent.
	/// </summary>
	private IEnumerator CoFadeInEndingChooseNpc()
	{
		EnableOrDisableAllButtons(false);
		float lAlpha = 0.0f;
		while (lAlpha < 1.0f)
		{
			LabelEndingChooseNpc.alpha = lAlpha;
			for (int i = 0; i < mCurrentNpcPromSprites.Length; i++)
			{
				mCurrentNpcPromSprites[i].cSprite.alpha = lAlpha;
			}
			lAlpha += 3.0f * Time.deltaTime;
			yield return null;
		}
		LabelEndingChooseNpc.alpha = 1.0f;
		for (int i = 0; i < mCurrentNpcPromSprites.Length; i++)
		{
			mCurrentNpcPromSprites[i].cSprite.alpha = 1.0f;
		}
		
		EnableOrDisableAllButtons(true);
	}
	#endregion
	
	#region [SPRITE HOVER & UNHOVER METHODS]
	/// <summary>
	/// The hover callbacks map each NPC to a fixed slot index, and these must match the order of
	/// the sprite array and the indices used in CoShowConfirmScreenForNpcAndPlayer.
	/// </summary>
	public void HoverNpcDamien()
	{
		ManageTweenHoverFromSprite(0);
	}
	public void HoverNpcPolly()
	{
		ManageTweenHoverFromSprite(1);
	}
	public void HoverNpcScott()
	{
		ManageTweenHoverFromSprite(2);
	}
	public void HoverNpcVera()
	{
		ManageTweenHoverFromSprite(3);
	}
	public void HoverNpcMiranda()
	{
		ManageTweenHoverFromSprite(4);
	}
	public void HoverNpcLiam()
	{
		ManageTweenHoverFromSprite(5);
	}
	public void HoverNpcCalculester()
	{
		ManageTweenHoverFromSprite(6);
	}
	public void HoverNpcZoe()
	{
		ManageTweenHoverFromSprite(7);
	}
	/// <summary>
	/// NONE uses the last button index, which assumes the button array and the sprite array have
	/// the same length.
	/// </summary>
	public void HoverNpcNone()
	{
		ManageTweenHoverFromSprite(mCurrentNpcPromButtons.Length - 1);
	}
	
	/// <summary>
	/// aForceUnhover skips the input-state and mouse checks in CoUnhoverSprite, which is how a
	/// selection always clears hover.
	/// </summary>
	public void UnhoverNpcs(bool aForceUnhover = false)
	{
		ManageTweenUnhoverSprite(aForceUnhover);
	}
	
	/// <summary>
	/// Fans the row around one slot. Slots before the index shrink, tint and slide left by one
	/// reference width, and slots after it do the same to the right. The hovered slot scales up,
	/// goes back to its reference spot, shows its outline and moves to mOverDepth. Each position
	/// tween starts from the sprite's current spot, so hovering a new slot mid-animation continues
	/// smoothly.
	/// </summary>
	private void ManageTweenHoverFromSprite(int aSpriteIndex)
	{
		// Move the sprites before the hovered one aside
		for (int i = 0; i < aSpriteIndex; i++)
		{
			mCurrentNpcPromSprites[i].cTweenS.PlayReverse();
			mCurrentNpcPromSprites[i].cTweenP.from = mCurrentNpcPromSprites[i].cSprite.transform.localPosition;
			// For example, a reference at x = 100 with width 120 sends that sprite to x = -20
			// while another slot to its right is hovered.
			mCurrentNpcPromSprites[i].cTweenP.to = mCurrentNpcPromSpritesReferences[i].transform.localPosition - Vector3.right * mCurrentNpcPromSpritesReferences[i].width;
			mCurrentNpcPromSprites[i].cTweenP.ResetAndPlayForward();
			mCurrentNpcPromSprites[i].cTweenC.PlayForward();
			mCurrentNpcPromSprites[i].cOutlineParent.SetActive(false);
			// Depth and image are restored here because an earlier hover may have raised this slot
			// or swapped in its mood image.
			mCurrentNpcPromSprites[i].cSprite.depth = mCurrentNpcPromSprites[i].cDefaultSpriteDepth;
			if(mCurrentNpcPromSprites[i].cMoodSprite != null)
			{
				mCurrentNpcPromSprites[i].cSprite.sprite2D = mCurrentNpcPromSprites[i].cDefaultSprite;
			}
		}
		mCurrentNpcPromSprites[aSpriteIndex].cTweenS.PlayForward();
		mCurrentNpcPromSprites[aSpriteIndex].cTweenP.from = mCurrentNpcPromSprites[aSpriteIndex].cSprite.transform.localPosition;
		mCurrentNpcPromSprites[aSpriteIndex].cTweenP.to = mCurrentNpcPromSpritesReferences[aSpriteIndex].transform.localPosition;
		mCurrentNpcPromSprites[aSpriteIndex].cTweenP.ResetAndPlayForward();
		mCurrentNpcPromSprites[aSpriteIndex].cTweenC.PlayReverse();
		mCurrentNpcPromSprites[aSpriteIndex].cOutlineParent.SetActive(true);
		mCurrentNpcPromSprites[aSpriteIndex].cSprite.depth = mOverDepth;
		if(mCurrentNpcPromSprites[aSpriteIndex].cMoodSprite != null)
		{
			mCurrentNpcPromSprites[aSpriteIndex].cSprite.sprite2D = mCurrentNpcPromSprites[aSpriteIndex].cMoodSprite;
		}
		
		// The selection circle fades in and slides to 80 units above the hovered slot's reference
		// position.
		mSelectionCircleTweenA.PlayForward();
		mSelectionCircleTweenP.from = mSelectionCircleTweenP.transform.localPosition;
		mSelectionCircleTweenP.to = mCurrentNpcPromSpritesReferences[aSpriteIndex].transform.localPosition + Vector3.up * 80.0f;
		mSelectionCircleTweenP.ResetAndPlayForward();
		
		mNpcNameTweenA.PlayForward();
		mNpcNameTweenP.from = mNpcNameTweenP.transform.localPosition;
		// The name box follows the hovered slot's x position but always keeps the y of
		// NpcNameBoxReference.
		mNpcNameTweenP.to = new Vector3(mCurrentNpcPromSpritesReferences[aSpriteIndex].transform.localPosition.x, NpcNameBoxReference.transform.localPosition.y, 0.0f);
		mNpcNameTweenP.ResetAndPlayForward();
		// Only the last slot is NONE. Every other slot shows its name localized from cNpcName.
		if (aSpriteIndex < mCurrentNpcPromSprites.Length - 1)
		{
			NpcNameLabel.text = NGameConstants.GameConstants.GetCharacterNameInLanguage(GeneralManager.Instance.GameLanguage, mCurrentNpcPromSprites[aSpriteIndex].cNpcName);
		}
		else
		{
			NpcNameLabel.text = mNoneOfThemString;
		}
		
		for (int i = aSpriteIndex + 1; i < mCurrentNpcPromSprites.Length; i++)
		{
			mCurrentNpcPromSprites[i].cTweenS.PlayReverse();
			mCurrentNpcPromSprites[i].cTweenP.from = mCurrentNpcPromSprites[i].cSprite.transform.localPosition;
			mCurrentNpcPromSprites[i].cTweenP.to = mCurrentNpcPromSpritesReferences[i].transform.localPosition + Vector3.right * mCurrentNpcPromSpritesReferences[i].width;
			mCurrentNpcPromSprites[i].cTweenP.ResetAndPlayForward();
			mCurrentNpcPromSprites[i].cTweenC.PlayForward();
			mCurrentNpcPromSprites[i].cOutlineParent.SetActive(false);
			mCurrentNpcPromSprites[i].cSprite.depth = mCurrentNpcPromSprites[i].cDefaultSpriteDepth;
			if(mCurrentNpcPromSprites[i].cMoodSprite != null)
			{
				mCurrentNpcPromSprites[i].cSprite.sprite2D = mCurrentNpcPromSprites[i].cDefaultSprite;
			}
		}
	}
	
	/// <summary>
	/// The work is done in a coroutine because it has to wait one frame before testing the mouse.
	/// </summary>
	private void ManageTweenUnhoverSprite(bool aForceUnhover)
	{
		StartCoroutine(CoUnhoverSprite(aForceUnhover));
	}
	
	/// <summary>
	/// Unless forced, it does nothing while input is fully disabled or when a non-mouse control
	/// type is active. After one frame it checks whether the mouse lies inside any button
	/// collider's bounds. If it does, it assumes a new hover has already arranged the row and
	/// leaves it alone. Otherwise it returns every slot to its rest position, scale, tint, depth
	/// and default image, and fades out the circle and name box.
	/// </summary>
	private IEnumerator CoUnhoverSprite(bool aForceUnhover)
	{
		if (aForceUnhover || !InputManager.Instance.IsFullyDisabled)
		{
			if (aForceUnhover || InputManager.Instance.IsCurrentControlTypeMouse())
			{
				yield return null;
				bool lMouseInsideAnyCollider = false;
				for (int i = 0; i < mCurrentNpcPromButtonsColliders.Length; i++)
				{
					if (mCurrentNpcPromButtonsColliders[i].bounds.Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
					{
						lMouseInsideAnyCollider = true;
						break;
					}
				}
				
				if (!lMouseInsideAnyCollider)
				{
					// Reset all tweens
					for (int i = 0; i < mCurrentNpcPromSprites.Length; i++)
					{
						mCurrentNpcPromSprites[i].cTweenS.PlayReverse();
						mCurrentNpcPromSprites[i].cTweenP.from = mCurrentNpcPromSprites[i].cSprite.transform.localPosition;
						mCurrentNpcPromSprites[i].cTweenP.to = mCurrentNpcPromSpritesReferences[i].transform.localPosition;
						mCurrentNpcPromSprites[i].cTweenP.ResetAndPlayForward();
						mCurrentNpcPromSprites[i].cTweenC.PlayReverse();
						mCurrentNpcPromSprites[i].cOutlineParent.SetActive(false);
						mCurrentNpcPromSprites[i].cSprite.depth = mCurrentNpcPromSprites[i].cDefaultSpriteDepth;
						if(mCurrentNpcPromSprites[i].cMoodSprite != null)
						{
							mCurrentNpcPromSprites[i].cSprite.sprite2D = mCurrentNpcPromSprites[i].cDefaultSprite;
						}
					}
					mSelectionCircleTweenA.PlayReverse();
					mNpcNameTweenA.PlayReverse();
				}
			}
		}
	}
	#endregion
	
	#region [BUTTON CALLBACKS]
	/// <summary>
	/// Each select callback sends its NPC's upper-case key through the online player when a
	/// LocalOnlinePlayer exists, and otherwise calls L_SelectNpc directly. These keys must match
	/// the cases in L_SelectNpc and CoShowConfirmScreenForNpcAndPlayer.
	/// </summary>
	public void SelectNpcDamien()
	{
		// Send event or locally do
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("DAMIEN");
		}
		else
		{
			L_SelectNpc("DAMIEN");
		}
	}
	
	public void SelectNpcPolly()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("POLLY");
		}
		else
		{
			L_SelectNpc("POLLY");
		}
	}
	
	public void SelectNpcScott()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("SCOTT");
		}
		else
		{
			L_SelectNpc("SCOTT");
		}
	}
	
	public void SelectNpcVera()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("VERA");
		}
		else
		{
			L_SelectNpc("VERA");
		}
	}
	
	public void SelectNpcMiranda()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("MIRANDA");
		}
		else
		{
			L_SelectNpc("MIRANDA");
		}
	}
	
	public void SelectNpcLiam()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("LIAM");
		}
		else
		{
			L_SelectNpc("LIAM");
		}
	}
	
	public void SelectNpcZoe()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("ZOE");
		}
		else
		{
			L_SelectNpc("ZOE");
		}
	}
	
	public void SelectNpcCalculester()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("CALCULESTER");
		}
		else
		{
			L_SelectNpc("CALCULESTER");
		}
	}
	
	public void SelectNpcNone()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_SelectNpc("NONE");
		}
		else
		{
			L_SelectNpc("NONE");
		}
	}
	
	/// <summary>
	/// Local handling of a pick. It clears UI focus, force-unhovers the row, starts the
	/// confirm-panel coroutine, stores the key and plays a greeting chosen at random.
	/// </summary>
	public void L_SelectNpc(string aNpcName)
	{
		// Clear UI hover and selection
		UICamera.SetHoveredObjectToNull();
		UICamera.selectedObject = null;
		
		// Unhover and play UI animation
		UnhoverNpcs(true);
		// The coroutine runs its first part right away and sets mNpcChosen itself before it first
		// waits.
		StartCoroutine(CoShowConfirmScreenForNpcAndPlayer(aNpcName));
		
		// Store the npc chosen and play audio
		mNpcChosen = aNpcName;
		switch (aNpcName)
		{
			case "DAMIEN":
				// Random.value lies in [0, 1], so the three clips split about 33%, 33% and 34%.
				// For example, 0.5 fails the first test and passes the second, which plays the
				// middle clip. ZOE splits in quarters and CALCULESTER in halves.
				float lRandom = UnityEngine.Random.value;
				if (lRandom < 0.33f)
				{
					AudioController.Play("D_heynoob");
				}
				else if (lRandom < 0.66f)
				{
					AudioController.Play("D_wassup");
				}
				else
				{
					AudioController.Play("D_yo");
				}
			break;
			
			case "POLLY":
			
				lRandom = UnityEngine.Random.value;
				if (lRandom < 0.33f)
				{
					AudioController.Play("P_heyboo");
				}
				else if (lRandom < 0.66f)
				{
					AudioController.Play("P_hiii");
				}
				else
				{
					AudioController.Play("P_pollytime");
				}
				
			break;
			
			case "SCOTT":
				
				lRandom = UnityEngine.Random.value;
				if (lRandom < 0.33f)
				{
					AudioController.Play("S_heybro");
				}
				else if (lRandom < 0.66f)
				{
					AudioController.Play("S_howdy");
				}
				else
				{
					AudioController.Play("Sex_howl");
				}
			break;
			
			case "VERA":
				
				lRandom = UnityEngine.Random.value;
				if (lRandom < 0.33f)
				{
					AudioController.Play("V_heythere");
				}
				else if (lRandom < 0.66f)
				{
					AudioController.Play("V_heyyou");
				}
				else
				{
					AudioController.Play("V_hi");
				}
			break;
			
			case "MIRANDA":
				
				lRandom = UnityEngine.Random.value;
				if (lRandom < 0.33f)
				{
					AudioController.Play("M_huzzah");
				}
				else if (lRandom < 0.66f)
				{
					AudioController.Play("Mex_happysurprise");
				}
				else
				{
					AudioController.Play("Mex_sing");
				}
			break;
			
			case "LIAM":
				
				lRandom = UnityEngine.Random.value;
				if (lRandom < 0.33f)
				{
					AudioController.Play("L_howironic");
				}
				else if (lRandom < 0.66f)
				{
					AudioController.Play("L_ohhey");
				}
				else
				{
					AudioController.Play("L_welcometoliam");
				}
			break;
			
			case "ZOE":
				
				lRandom = UnityEngine.Random.value;
				if (lRandom < 0.25f)
				{
					AudioController.Play("Z_eee");
				}
				else if (lRandom < 0.50f)
				{
					AudioController.Play("Z_heya");
				}
				else if (lRandom < 0.75f)
				{
					AudioController.Play("Z_zoein");
				}
				else
				{
					AudioController.Play("Zex_happy");
				}
			break;
			
			case "CALCULESTER":
				
				lRandom = UnityEngine.Random.value;
				if (lRandom < 0.5f)
				{
					AudioController.Play("CL2_myname");
				}
				else
				{
					AudioController.Play("CL2ex_heart");
				}
			break;
			
			// For NONE there is no NPC voice, so the selection sound for the current player's
			// color is played instead.
			case "NONE":
				
			switch (GameManager.Instance.CurrentPlayerColor)
			{
				case EPlayerColor.Blue:
					AudioController.Play("BLUE_SELECT");
				break;
				
				case EPlayerColor.Green:
					AudioController.Play("GREEN_SELECT");
				break;
				
				case EPlayerColor.Red:
					AudioController.Play("RED_SELECT");
				break;
				
				case EPlayerColor.Yellow:
					AudioController.Play("YELLOW_SELECT");
				break;
			}
			
			break;
		}
	}
	
	/// <summary>
	/// Routes the stored choice through the online player when there is one, and otherwise confirms
	/// it locally.
	/// </summary>
	public void ConfirmNpcChosen()
	{
		// Send event or locally do
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_EndingChooseNpc_ConfirmNpcChosen(mNpcChosen);
		}
		else
		{
			L_ConfirmNpcChosen(mNpcChosen);
		}
	}
	
	/// <summary>
	/// Stores the key again, because on the online path the argument may not come from this
	/// instance's mNpcChosen. It then hides the panel without reopening the row and hands the
	/// choice to GameManager.
	/// </summary>
	public void L_ConfirmNpcChosen(string aNpcName)
	{
		// Store the npc chosen, disable stuff
		mNpcChosen = aNpcName;
		UICamera.SetHoveredObjectToNull();
		UICamera.selectedObject = null;
		StartCoroutine(CoHideConfirmScreen(false));
		
		// Pass the npc chosen
		GameManager.Instance.AdvanceTurnEndingChooseNpc(mNpcChosen);
		
		// Play audio
		AudioController.Play("UI_MenuConfirm");
	}
	
	/// <summary>
	/// Routes a cancel through the online player when there is one, and otherwise cancels locally.
	/// </summary>
	public void CancelChooseNpc()
	{
		if (GeneralManager.Instance.LocalOnlinePlayer != null)
		{
			GeneralManager.Instance.LocalOnlinePlayer.N_CancelChooseNpc();
		}
		else
		{
			L_CancelChooseNpc();
		}
	}
	
	/// <summary>
	/// Passes true to CoHideConfirmScreen, so the row fades back in and its buttons are enabled
	/// once the panel is gone.
	/// </summary>
	public void L_CancelChooseNpc()
	{
		// Set stuff
		UICamera.SetHoveredObjectToNull();
		UICamera.selectedObject = null;
		
		// Do the promosprite stuff (send back)
		StartCoroutine(CoHideConfirmScreen(true));
	}
	#endregion
	
	#region [IEnumerators]
	/// <summary>
	/// Timeline: the row starts fading out, and after 0.25 s the panel is activated, filled in and
	/// slid in with its buttons still disabled. After another 0.5 s, 0.75 s in all, Yes and No are
	/// enabled.
	/// </summary>
	private IEnumerator CoShowConfirmScreenForNpcAndPlayer (string aNpc)
	{
		//Set npc and start close
		mNpcChosen = aNpc;
		StartCoroutine(CoFadeOutEndingChooseNpc());
		
		// Wait a bit and open container
		yield return new WaitForSeconds(0.25f);
		ConfirmContainer.SetActive(true);
		
		// ask confirm text
		if (aNpc == "NONE")
		{
			// NONE replaces the whole label with the helper question. The color tag is closed by
			// NGUI's [-] tag.
			LabelEndingConfirmNpc.text = NGameConstants.GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) + mAskNoneString + "[-]";
		}
		else
		{
			// For other picks, the NPC placeholder in the current text is replaced with the key in
			// title case: "DAMIEN" becomes "D" + "amien", which is "Damien". This works only
			// because CoHideConfirmScreen restores the default text each time.
			LabelEndingConfirmNpc.text = NGameConstants.GameConstants.GetColorTagForPlayer(GameManager.Instance.CurrentPlayerColor) + 
				LabelEndingConfirmNpc.text.Replace("NPC", aNpc.Substring(0,1) + aNpc.Substring(1).ToLower()) + "[-]";
		}
		
		// Container tweens in
		mConfirmContainerTweenP.from = ConfirmContainerReference.transform.localPosition + Vector3.up * ConfirmContainerReference.height * 2.0f;
		// The panel starts two reference heights above its spot, 200 units higher for a height of
		// 100, and slides down to the reference.
		mConfirmContainerTweenP.to = ConfirmContainerReference.transform.localPosition;
		mConfirmContainerTweenP.ResetAndPlayForward();
		
		// Disable confirm buttons
		EnableOrDisableConfirmButtons(false);
		
		// Set the sprite for the player
		ConfirmPlayerToPromSprite.sprite2D = mCurrentNpcPromSprites[mCurrentNpcPromSprites.Length - 1].cSprite.sprite2D;
		
		// Npc sprite for the chosen one, none for nobody
		if (aNpc != null)
		{
			// The indices here must match the hover callbacks. A key that matches no case leaves
			// the previous image in place.
			switch (aNpc)
			{
				case "DAMIEN":
					ConfirmNpcToPromSprite.sprite2D = mCurrentNpcPromSprites[0].cSprite.sprite2D;
				break;
				
				case "POLLY":
					ConfirmNpcToPromSprite.sprite2D = mCurrentNpcPromSprites[1].cSprite.sprite2D;
				break;
				
				case "SCOTT":
					ConfirmNpcToPromSprite.sprite2D = mCurrentNpcPromSprites[2].cSprite.sprite2D;
				break;
				
				case "VERA":
					ConfirmNpcToPromSprite.sprite2D = mCurrentNpcPromSprites[3].cSprite.sprite2D;
				break;
				
				case "MIRANDA":
					ConfirmNpcToPromSprite.sprite2D = mCurrentNpcPromSprites[4].cSprite.sprite2D;
				break;
				
				case "LIAM":
					ConfirmNpcToPromSprite.sprite2D = mCurrentNpcPromSprites[5].cSprite.sprite2D;
				break;
				
				case "CALCULESTER":
					ConfirmNpcToPromSprite.sprite2D = mCurrentNpcPromSprites[6].cSprite.sprite2D;
				break;
				
				case "ZOE":
					ConfirmNpcToPromSprite.sprite2D = mCurrentNpcPromSprites[7].cSprite.sprite2D;
				break;
				
				case "NONE":
					ConfirmNpcToPromSprite.sprite2D = null;
				break;
			}
		}
		
		// Sprites tweens in
		mConfirmPlayerToPromTweenP.from = ConfirmPlayerToPromReference.transform.localPosition - Vector3.up * ConfirmPlayerToPromSprite.height;
		mConfirmPlayerToPromTweenP.to = ConfirmPlayerToPromReference.transform.localPosition;
		mConfirmPlayerToPromTweenP.ResetAndPlayForward();
		mConfirmNpcToPromTweenP.from = ConfirmNpcToPromReference.transform.localPosition - Vector3.up * ConfirmNpcToPromSprite.height;
		// CALCULESTER lands 3.5% of the image height lower than the others. For example, a height
		// of 400 places it 14 units below the reference.
		mConfirmNpcToPromTweenP.to = ConfirmNpcToPromReference.transform.localPosition + 
			(aNpc == "CALCULESTER" ? (Vector3.down * ConfirmNpcToPromSprite.height * 0.035f) : Vector3.zero);
		mConfirmNpcToPromTweenP.ResetAndPlayForward();
		
		// Wait a bit and enable again
		yield return new WaitForSeconds(0.5f);
		EnableOrDisableConfirmButtons(true);
	}
	
	/// <summary>
	/// Slides the panel up and both images down from wherever they are now, and disables Yes and
	/// No. After 0.25 s it restores the label template, deactivates the panel and clears both
	/// images. It fades the row back in only when aIsGoingBack is true.
	/// </summary>
	private IEnumerator CoHideConfirmScreen (bool aIsGoingBack)
	{
		// Container proceed out
		mConfirmContainerTweenP.from = mConfirmContainerTweenP.transform.localPosition;
		mConfirmContainerTweenP.to = ConfirmContainerReference.transform.localPosition + Vector3.up * ConfirmContainerReference.height * 2.0f;
		mConfirmContainerTweenP.ResetAndPlayForward();
		
		// Disable confirm buttons
		EnableOrDisableConfirmButtons(false);
		
		// Sprites tweens out
		mConfirmPlayerToPromTweenP.from = mConfirmPlayerToPromTweenP.transform.localPosition;
		mConfirmPlayerToPromTweenP.to = ConfirmPlayerToPromReference.transform.localPosition - Vector3.up * ConfirmPlayerToPromSprite.height;
		mConfirmPlayerToPromTweenP.ResetAndPlayForward();
		mConfirmNpcToPromTweenP.from = mConfirmNpcToPromTweenP.transform.localPosition;
		mConfirmNpcToPromTweenP.to = ConfirmNpcToPromReference.transform.localPosition - Vector3.up * ConfirmNpcToPromSprite.height;
		mConfirmNpcToPromTweenP.ResetAndPlayForward();
		
		// Wait a bit, close container
		yield return new WaitForSeconds(0.25f);
		
		// Reset text to default for next time
		LabelEndingConfirmNpc.text = mConfirmNpcLabelDefaultString;
		
		// Close container & sprites
		ConfirmContainer.SetActive(false);
		ConfirmPlayerToPromSprite.sprite2D = null;
		ConfirmNpcToPromSprite.sprite2D = null;
		
		// Cancel choose opens the menu again and reactivates the inputs
		if (aIsGoingBack)
		{
			StartCoroutine(CoFadeInEndingChooseNpc());
		}
	}
	#endregion
	
	#region [EVENTS]
	/// <summary>
	/// Clears the static reference so nothing keeps using a destroyed screen.
	/// </summary>
	void OnDestroy()
	{
		Instance = null;
	}
	#endregion
}
