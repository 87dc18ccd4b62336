// Stand-in for the UI plug-in's buttons and event components (UIButtonColor, UIButton,
// UIEventTrigger, UIKeyNavigation, BetterList): state, sprites per state, and the handler lists
// they run. In an online game buttons and event triggers register by name with GeneralManager;
// on the machine with the focus, their clicks, states and hovers also go out through the local
// online player, and the other machines replay them by name.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color		defaultColor;
	public Color		hover;
	public Color		pressed;
	public Color		disabledColor;

	protected State		mState;

	public State state
	{
		get { return mState; }
	}

	public virtual void SetState(State aState, bool aInstant)
	{
		mState = aState;
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate>	onClick		= new List<EventDelegate>();
	public Sprite				normalSprite2D;
	public Sprite				hoverSprite2D;
	public Sprite				pressedSprite2D;
	public Sprite				disabledSprite2D;

	private bool				mIsEnabled	= true;

	/// <summary>
	/// False while the component is disabled; a change shows the Normal or Disabled state.
	/// </summary>
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (mIsEnabled == value)
				return;
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public void HelperEnableButton()
	{
		mIsEnabled = true;
		SetState(State.Normal, true);
	}

	public void HelperDisableButton()
	{
		mIsEnabled = false;
		SetState(State.Disabled, true);
	}

	/// <summary>
	/// Shows the state's sprite on this object's sprite, where the button has one for it.
	/// </summary>
	public override void SetState(State aState, bool aInstant)
	{
		base.SetState(aState, aInstant);
		Sprite tSprite = aState == State.Hover ? hoverSprite2D : aState == State.Pressed ? pressedSprite2D : aState == State.Disabled ? disabledSprite2D : normalSprite2D;
		UI2DSprite tTarget = GetComponent<UI2DSprite>();
		if (tSprite != null && tTarget != null)
			tTarget.sprite2D = tSprite;
		OnlinePlayer tSender = OnlineSender(this);
		if (tSender != null)
			tSender.N_SetButtonState(Network.player.guid, name, (int)aState, aInstant);
	}

	public void OnClick()
	{
		if (!isEnabled)
			return;
		OnlinePlayer tSender = OnlineSender(this);
		EventDelegate.Execute(onClick);
		if (tSender != null)
			tSender.N_OnClickButton(Network.player.guid, name);
	}

	void OnEnable()
	{
		if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
			GeneralManager.Instance.RegisterOnlineButton(name, this);
	}

	void OnDisable()
	{
		if (IsRegisteredOnline(this))
			GeneralManager.Instance.UnregisterOnlineButton(name);
	}

	/// <summary>
	/// True while online when aWidget is the button or event trigger registered under its name.
	/// </summary>
	internal static bool IsRegisteredOnline(MonoBehaviour aWidget)
	{
		GeneralManager tManager = GeneralManager.Instance;
		if (tManager == null || !tManager.IsInOnlineMode)
			return false;
		return aWidget is UIEventTrigger ? tManager.GetOnlineUITriggerByName(aWidget.name) == aWidget : tManager.GetOnlineButtonByName(aWidget.name) == aWidget;
	}

	/// <summary>
	/// The local online player, when aWidget is registered online and this machine has the focus;
	/// otherwise null, as on a machine that replays what the focused one sent.
	/// </summary>
	internal static OnlinePlayer OnlineSender(MonoBehaviour aWidget)
	{
		GeneralManager tManager = GeneralManager.Instance;
		bool tShares = IsRegisteredOnline(aWidget) && tManager.LocalOnlinePlayer != null && tManager.GetCurrentOnlineClientOnFocus() == Network.player.guid;
		return tShares ? tManager.LocalOnlinePlayer : null;
	}

	void OnHover(bool aIsOver)
	{
		if (isEnabled)
			SetState(aIsOver ? State.Hover : State.Normal, false);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate>	onHoverOver	= new List<EventDelegate>();
	public List<EventDelegate>	onHoverOut	= new List<EventDelegate>();

	public void OnHover(bool aIsOver)
	{
		EventDelegate.Execute(aIsOver ? onHoverOver : onHoverOut);
		OnlinePlayer tSender = UIButton.OnlineSender(this);
		if (tSender != null)
			tSender.N_SetUITriggerHover(Network.player.guid, name, aIsOver);
	}

	void OnEnable()
	{
		if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
			GeneralManager.Instance.RegisterOnlineUITrigger(name, this);
	}

	void OnDisable()
	{
		if (UIButton.IsRegisteredOnline(this))
			GeneralManager.Instance.UnregisterOnlineUITrigger(name);
	}
}

public class UIKeyNavigation : MonoBehaviour
{
	/// <summary>
	/// The enabled navigation components, in the order they were enabled.
	/// </summary>
	public static BetterList<UIKeyNavigation>	list	= new BetterList<UIKeyNavigation>();

	public GameObject	onUp;
	public GameObject	onDown;
	public GameObject	onLeft;
	public GameObject	onRight;

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>
	/// An arrow key hovers and selects the neighbour set for that direction, if any.
	/// </summary>
	void OnKey(KeyCode aKey)
	{
		GameObject tNext = aKey == KeyCode.UpArrow ? onUp : aKey == KeyCode.DownArrow ? onDown : aKey == KeyCode.LeftArrow ? onLeft : aKey == KeyCode.RightArrow ? onRight : null;
		if (tNext == null)
			return;
		UICamera.hoveredObject	= tNext;
		UICamera.selectedObject	= tNext;
	}
}

public class BetterList<T> : List<T>
{
	public int size
	{
		get { return Count; }
	}
}
