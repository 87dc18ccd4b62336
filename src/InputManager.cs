/*
 * Turns Unity keyboard, mouse and joystick input into per-frame yes/no queries (advance text,
 * confirm, cancel, pause, face buttons, directions) and keeps NGUI's UICamera input switches in
 * step with a disabled state. Almost every query first checks IsFullyDisabled, which combines a
 * local flag with GeneralManager's input lock, and often the pause state. It then branches on
 * GeneralManager's CurrentInputControlMode: Share reads shared keys, mouse and any-pad axes, while
 * Each reads only the pad numbered by the current local player. Awake registers the single
 * Instance and caches the UI camera through UpdateUiCamera, which must have found a camera before
 * UpdateInputAllowedState or IsMouseAllowed run. Update handles pause toggling, the
 * missing-controller warning and stat boxes, and LateUpdate gives keyboard or controller users a
 * hovered widget when none is set.
 */
#region Using Declarations

using System.Collections;
using NGameConstants;
using UnityEngine;

#endregion

public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Result of GetDirectionPressed; Neutral means neither stick axis reached the 0.3 threshold.
	/// </summary>
	public enum AnalogDirection
	{
		Up = 0,
		Right = 1,
		Down = 2,
		Left = 3,
		Neutral = 4
	};

	/// <summary>
	/// Assigned in Awake by the first manager; SetEscKeyCancels and the delayed down-press
	/// coroutine read state through this reference rather than through this.
	/// </summary>
	public static InputManager Instance;

	/// <summary>
	/// Read only in Update; Awake sets it to Normal, and only InGameSchool currently adds behaviour
	/// there.
	/// </summary>
	private NGameConstants.EInputMode mInputMode;

	/// <summary>
	/// When true, Update stops toggling the pause; IsPauseKeyDown itself still reports presses.
	/// </summary>
	[SerializeField, HideInInspector]
	private bool mForbidPause;

	/// <summary>
	/// When true, Escape counts as a cancel in Share mode, and IsPauseKeyDown returns false on an
	/// Escape press so the same press is not also a pause.
	/// </summary>
	[HideInInspector, SerializeField]
	private bool mEscKeyCancels;

	[SerializeField, HideInInspector]
	public bool IgnoreEnterToSubmit;
	
	/// <summary>
	/// Cached by UpdateUiCamera from the first UIRoot; it stays null until a UIRoot with a Camera
	/// child exists.
	/// </summary>
	private UICamera mUiCamera;

	/// <summary>
	/// Ready-state icon in the online UI; null when the UI has no such panel, in which case the
	/// sprite updates are skipped.
	/// </summary>
	private UI2DSprite mOnlineReadySprite;
	/// <summary>
	/// First child of the ControllerWarning object; Update shows and hides it in Each mode.
	/// </summary>
	private GameObject mControllerWarningContainer;

	/// <summary>
	/// Assigned in the Inspector; the ready sprite shows while input is enabled and the not-ready
	/// sprite while it is disabled.
	/// </summary>
	public Sprite Online_SpriteReady;
	public Sprite Online_SpriteNotReady;

	/// <summary>
	/// Local disable flag. The public property ORs it with GeneralManager's lock, so clearing this
	/// alone does not re-enable input while the lock is set.
	/// </summary>
	private bool iIsFullyDisabled;

	/// <summary>
	/// Online, a true value applies at once and cancels any pending release, while a false value is
	/// delayed by 0.2 seconds through the coroutine. Offline, only a real change is applied. The
	/// UICamera refresh is skipped while GeneralManager locks input, since the getter would still
	/// report disabled.
	/// </summary>
	public bool IsFullyDisabled
	{
		get { return iIsFullyDisabled || GeneralManager.Instance.IsInputLocked; }
		set
		{
			if (GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
			{
				if (value)
				{
					StopCoroutine("CoUnsetFullyDisabledCooldown");

					iIsFullyDisabled = true;
					if (!GeneralManager.Instance.IsInputLocked)
					{
						UpdateInputAllowedState();
					}
				}
				else
				{
					// Stopping before starting means repeated false assignments restart the 0.2
					// second delay instead of running several releases.
					StopCoroutine("CoUnsetFullyDisabledCooldown");
					StartCoroutine("CoUnsetFullyDisabledCooldown");
				}
			}
			else if (iIsFullyDisabled != value)
			{
				iIsFullyDisabled = value;
				if (!GeneralManager.Instance.IsInputLocked)
				{
					UpdateInputAllowedState();
				}
			}
		}
	}

	//This forces everyone to potentially skip a cutscene, but it's preferable to forcibly unlocking their controls.
	private IEnumerator CoUnsetFullyDisabledCooldown()
	{
		// WaitForSeconds follows scaled time, so a time scale of zero holds the release until time
		// runs again.
		yield return new WaitForSeconds(0.2f);
		iIsFullyDisabled = false;
		if (!GeneralManager.Instance.IsInputLocked)
		{
			UpdateInputAllowedState();
		}
	}

	/// <summary>
	/// Clears both the local flag and GeneralManager's lock at once and refreshes immediately,
	/// skipping the online 0.2 second delay.
	/// </summary>
	public void ForceOverrideSetInputAllowed()
	{
		iIsFullyDisabled = false;
		GeneralManager.Instance.IsInputLocked = false;
		UpdateInputAllowedState();
	}

	/// <summary>
	/// Pushes the current disabled state to the cached UICamera and cursor; mUiCamera must already
	/// be set, and any other control mode leaves the camera untouched.
	/// </summary>
	public void UpdateInputAllowedState()
	{
		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			// Share mode: mouse, keyboard, touch, controller and cursor visibility all follow the
			// disabled state together.
			case NGameConstants.EInputControlMode.Share:

				mUiCamera.useMouse = !IsFullyDisabled;
				mUiCamera.useKeyboard = !IsFullyDisabled;
				mUiCamera.useTouch = !IsFullyDisabled;
				mUiCamera.useController = !IsFullyDisabled;

				GeneralManager.Instance.SetCursorVisible(!IsFullyDisabled);

				break;

			// Each mode: only the controller follows the disabled state; mouse, keyboard, touch
			// and cursor stay off, even when input is enabled.
			case NGameConstants.EInputControlMode.Each:

				mUiCamera.useMouse = false;
				mUiCamera.useKeyboard = false;
				mUiCamera.useTouch = false;
				mUiCamera.useController = !IsFullyDisabled;

				// Forcing NGUI's current key and scheme to controller makes its navigation treat
				// the next input as coming from a pad.
				UICamera.currentKey = KeyCode.JoystickButton0;
				UICamera.currentScheme = UICamera.ControlScheme.Controller;

				GeneralManager.Instance.SetCursorVisible(false);

				break;
		}

		// Only online mode shows the ready icon; offline, UpdateUiCamera clears its sprite
		// instead.
		if (GeneralManager.Instance.IsInOnlineMode && mOnlineReadySprite != null)
		{
			mOnlineReadySprite.sprite2D = IsFullyDisabled ? Online_SpriteNotReady : Online_SpriteReady;
		}
	}

	/// <summary>
	/// Only the first manager found keeps running and becomes Instance.
	/// </summary>
	private void Awake()
	{
		// A duplicate returns before it can overwrite Instance. Its component is destroyed here so
		// it never runs Update or LateUpdate.
		if (FindObjectsOfType<InputManager>().Length > 1)
		{
			Destroy(this);
			return;
		}

		Instance = this;

		// With aFromAwake true, UpdateUiCamera only caches references and skips re-applying the
		// disabled state.
		UpdateUiCamera(true);

		SetInputMode(NGameConstants.EInputMode.Normal);
	}

	/// <summary>
	/// Re-caches the camera, ready icon and warning container, for example after the UI hierarchy
	/// is replaced. With no usable UIRoot it returns at once and every cached reference keeps its
	/// old value. The first UIRoot must have a direct child named Camera, or the GetComponent call
	/// throws.
	/// </summary>
	public void UpdateUiCamera(bool aFromAwake)
	{
		//Also cache the camera component!
		if (UIRoot.list == null || UIRoot.list.Count <= 0 || UIRoot.list[0] == null)
		{
			return;
		}

		mUiCamera = UIRoot.list[0].transform.Find("Camera").GetComponent<UICamera>();

		// Sets the raw flag to the opposite value so the setter sees a change and runs
		// UpdateInputAllowedState on the new camera. Example: disabled true gives raw false, then
		// assigning true differs and is applied. Online, the false branch goes through the 0.2
		// second coroutine.
		if (!aFromAwake)
		{
			if (IsFullyDisabled)
			{
				iIsFullyDisabled = false;
				IsFullyDisabled = true;
			}
			else
			{
				iIsFullyDisabled = true;
				IsFullyDisabled = false;
			}
		}

		// The ready icon is looked up as Online_ReadyState_Panel then Online_ReadyState; if either
		// is missing, mOnlineReadySprite keeps its earlier value.
		Transform onlineReadyStateRoot = UIRoot.list[0].transform.Find("Online_ReadyState_Panel");
		if (onlineReadyStateRoot != null)
		{
			Transform onlineReadyState = onlineReadyStateRoot.Find("Online_ReadyState");
			if (onlineReadyState != null)
			{
				mOnlineReadySprite = onlineReadyState.GetComponent<UI2DSprite>();

				if (GeneralManager.Instance.IsInOnlineMode)
				{
					mOnlineReadySprite.sprite2D = IsFullyDisabled ? Online_SpriteNotReady : Online_SpriteReady;
				}
				else
				{
					mOnlineReadySprite.sprite2D = null;
				}
			}
		}

		// The warning starts hidden; Update decides later whether to show it. The found object
		// must have at least one child for GetChild(0).
		GameObject controllerWarningRoot = GameObject.Find("ControllerWarning");
		if (controllerWarningRoot != null)
		{
			mControllerWarningContainer = controllerWarningRoot.transform.GetChild(0).gameObject;
			mControllerWarningContainer.SetActive(false);
		}
	}

	// Management
	public void SetInputMode(NGameConstants.EInputMode aInputMode
	)
	{
		// Only stores the mode; its effect appears in the next Update.
		mInputMode = aInputMode;
	}

	// Helper methods
	public bool IsAdvanceTextKeyDown()
	{
		// False while disabled or paused. Share accepts Enter, keypad Enter, Space, left click, or
		// button 0 or 1 on any pad. Each accepts only buttons 0 and 1 of the current player's pad,
		// and any player number outside 1 to 4 ends in false. GetKeyDown is true only on the frame
		// of the press.
		if (IsFullyDisabled)
		{
			return false;
		}

		if (PauseHelper.Instance != null && PauseHelper.Instance.IsPaused())
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				//Modified to allow XBox A, XBox B and MouseButton0
				return (Input.GetKeyDown(KeyCode.Return) ||
						Input.GetKeyDown(KeyCode.KeypadEnter) ||
						Input.GetKeyDown(KeyCode.Space) ||
						Input.GetMouseButtonDown(0) ||
						Input.GetKeyDown(KeyCode.JoystickButton0) ||
						Input.GetKeyDown(KeyCode.JoystickButton1));

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetKeyDown(KeyCode.Joystick1Button0) ||
								Input.GetKeyDown(KeyCode.Joystick1Button1);

					case 2:

						return Input.GetKeyDown(KeyCode.Joystick2Button0) ||
								Input.GetKeyDown(KeyCode.Joystick2Button1);

					case 3:

						return Input.GetKeyDown(KeyCode.Joystick3Button0) ||
								Input.GetKeyDown(KeyCode.Joystick3Button1);

					case 4:

						return Input.GetKeyDown(KeyCode.Joystick4Button0) ||
								Input.GetKeyDown(KeyCode.Joystick4Button1);
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Passing true lets a caller read confirm while input is disabled. Unlike advance text there
	/// is no pause check, and Space and the mouse do not count.
	/// </summary>
	public bool IsConfirmKeyDown(bool aBypassDisabledInput = false)
	{
		if (IsFullyDisabled && !aBypassDisabledInput)
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				//Modified to allow xbox A
				return Input.GetKeyDown(KeyCode.Return) ||
						Input.GetKeyDown(KeyCode.KeypadEnter) ||
						Input.GetKeyDown(KeyCode.JoystickButton0);

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetKeyDown(KeyCode.Joystick1Button0);

					case 2:

						return Input.GetKeyDown(KeyCode.Joystick2Button0);

					case 3:

						return Input.GetKeyDown(KeyCode.Joystick3Button0);

					case 4:

						return Input.GetKeyDown(KeyCode.Joystick4Button0);
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// True on the frame the confirm key is released; uses the same keys as IsConfirmKeyDown but
	/// has no bypass.
	/// </summary>
	public bool IsConfirmKeyUp()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				//Modified to allow xbox A
				return Input.GetKeyUp(KeyCode.Return) ||
						Input.GetKeyUp(KeyCode.KeypadEnter) ||
						Input.GetKeyUp(KeyCode.JoystickButton0);

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetKeyUp(KeyCode.Joystick1Button0);

					case 2:

						return Input.GetKeyUp(KeyCode.Joystick2Button0);

					case 3:

						return Input.GetKeyUp(KeyCode.Joystick3Button0);

					case 4:

						return Input.GetKeyUp(KeyCode.Joystick4Button0);
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Left mouse button only, in every control mode, blocked by disable or pause.
	/// </summary>
	public bool IsMouseButtonDown()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		if (PauseHelper.Instance != null && PauseHelper.Instance.IsPaused())
		{
			return false;
		}

		return Input.GetMouseButtonDown(0);
	}

	/// <summary>
	/// No pause check here, so cancel still works inside the pause menu.
	/// </summary>
	public bool IsCancelKeyDown()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				// Escape is a cancel only after SetEscKeyCancels(true); otherwise it belongs to
				// IsPauseKeyDown, and only pad button 1 cancels.
				if (mEscKeyCancels &&
					Input.GetKeyDown(KeyCode.Escape))
				{
					return true;
				}

				//Modify to allow alt controls
				return Input.GetKeyDown(KeyCode.JoystickButton1);

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetKeyDown(KeyCode.Joystick1Button1);

					case 2:

						return Input.GetKeyDown(KeyCode.Joystick2Button1);

					case 3:

						return Input.GetKeyDown(KeyCode.Joystick3Button1);

					case 4:

						return Input.GetKeyDown(KeyCode.Joystick4Button1);
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Pad button 2 of any pad in Share mode, or of the current player's pad in Each mode; blocked
	/// by disable or pause.
	/// </summary>
	public bool IsJoystickXButtonDown()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		if (PauseHelper.Instance != null && PauseHelper.Instance.IsPaused())
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.JoystickButton2);

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetKeyDown(KeyCode.Joystick1Button2);

					case 2:

						return Input.GetKeyDown(KeyCode.Joystick2Button2);

					case 3:

						return Input.GetKeyDown(KeyCode.Joystick3Button2);

					case 4:

						return Input.GetKeyDown(KeyCode.Joystick4Button2);
				}

				break;
		}

		return false;
	}

	public bool IsJoystickYButtonDown()
	{
		// Same rules as the X check, using pad button 3.
		if (IsFullyDisabled)
		{
			return false;
		}

		if (PauseHelper.Instance != null && PauseHelper.Instance.IsPaused())
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.JoystickButton3);

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetKeyDown(KeyCode.Joystick1Button3);

					case 2:

						return Input.GetKeyDown(KeyCode.Joystick2Button3);

					case 3:

						return Input.GetKeyDown(KeyCode.Joystick3Button3);

					case 4:

						return Input.GetKeyDown(KeyCode.Joystick4Button3);
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Ignores the disabled state, so pause can still be toggled while input is off.
	/// </summary>
	public bool IsPauseKeyDown(bool aCheckPlayer = false)
	{
		// Returning false on Escape while it cancels keeps a single press from both cancelling and
		// pausing.
		if (mEscKeyCancels &&
			Input.GetKeyDown(KeyCode.Escape))
		{
			return false;
		}

		// Without player checking, Escape or button 7 on any pad pauses in every control mode;
		// Update calls it this way.
		if (!aCheckPlayer)
		{
			return Input.GetKeyDown(KeyCode.Escape) ||
					Input.GetKeyDown(KeyCode.JoystickButton7);
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.Escape) ||
						Input.GetKeyDown(KeyCode.JoystickButton7);

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetKeyDown(KeyCode.Joystick1Button7);

					case 2:

						return Input.GetKeyDown(KeyCode.Joystick2Button7);

					case 3:

						return Input.GetKeyDown(KeyCode.Joystick3Button7);

					case 4:

						return Input.GetKeyDown(KeyCode.Joystick4Button7);
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Share mixes key presses, true only on the press frame, with axis reads, which stay true
	/// every frame past 0.3: an axis of 0.25 gives false, 0.31 gives true. Each reads only that
	/// player's axes. Pause blocks the result only when aIgnoreIfPaused is true.
	/// </summary>
	public bool IsDirectionPressedUp(bool aIgnoreIfPaused = false)
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		if (aIgnoreIfPaused && PauseHelper.Instance != null && PauseHelper.Instance.IsPaused())
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.UpArrow) ||
						Input.GetKeyDown(KeyCode.W) ||
						Input.GetAxis("Vertical") > 0.3f ||
						Input.GetAxis("D Pad V") > 0.3f;

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetAxis("Vertical_P1") > 0.3f ||
								Input.GetAxis("D Pad V_P1") > 0.3f;

					case 2:

						return Input.GetAxis("Vertical_P2") > 0.3f ||
								Input.GetAxis("D Pad V_P2") > 0.3f;

					case 3:

						return Input.GetAxis("Vertical_P3") > 0.3f ||
								Input.GetAxis("D Pad V_P3") > 0.3f;

					case 4:

						return Input.GetAxis("Vertical_P4") > 0.3f ||
								Input.GetAxis("D Pad V_P4") > 0.3f;
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Mirror of the up check on the negative vertical side, with Down arrow or S as keys.
	/// </summary>
	public bool IsDirectionPressedDown(bool aIgnoreIfPaused = false)
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		if (aIgnoreIfPaused && PauseHelper.Instance != null && PauseHelper.Instance.IsPaused())
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.DownArrow) ||
						Input.GetKeyDown(KeyCode.S) ||
						Input.GetAxis("Vertical") < -0.3f ||
						Input.GetAxis("D Pad V") < -0.3f;

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetAxis("Vertical_P1") < -0.3f ||
								Input.GetAxis("D Pad V_P1") < -0.3f;

					case 2:

						return Input.GetAxis("Vertical_P2") < -0.3f ||
								Input.GetAxis("D Pad V_P2") < -0.3f;

					case 3:

						return Input.GetAxis("Vertical_P3") < -0.3f ||
								Input.GetAxis("D Pad V_P3") < -0.3f;

					case 4:

						return Input.GetAxis("Vertical_P4") < -0.3f ||
								Input.GetAxis("D Pad V_P4") < -0.3f;
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Mirror of the up check on the positive horizontal axes, with Right arrow or D as keys.
	/// </summary>
	public bool IsDirectionPressedRight(bool aIgnoreIfPaused = false)
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		if (aIgnoreIfPaused && PauseHelper.Instance != null && PauseHelper.Instance.IsPaused())
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.RightArrow) ||
						Input.GetKeyDown(KeyCode.D) ||
						Input.GetAxis("Horizontal") > 0.3f ||
						Input.GetAxis("D Pad H") > 0.3f;

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetAxis("Horizontal_P1") > 0.3f ||
								Input.GetAxis("D Pad H_P1") > 0.3f;

					case 2:

						return Input.GetAxis("Horizontal_P2") > 0.3f ||
								Input.GetAxis("D Pad H_P2") > 0.3f;

					case 3:

						return Input.GetAxis("Horizontal_P3") > 0.3f ||
								Input.GetAxis("D Pad H_P3") > 0.3f;

					case 4:

						return Input.GetAxis("Horizontal_P4") > 0.3f ||
								Input.GetAxis("D Pad H_P4") > 0.3f;
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Mirror of the up check on the negative horizontal axes, with Left arrow or A as keys.
	/// </summary>
	public bool IsDirectionPressedLeft(bool aIgnoreIfPaused = false)
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		if (aIgnoreIfPaused && PauseHelper.Instance != null && PauseHelper.Instance.IsPaused())
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.LeftArrow) ||
						Input.GetKeyDown(KeyCode.A) ||
						Input.GetAxis("Horizontal") < -0.3f ||
						Input.GetAxis("D Pad H") < -0.3f;

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetAxis("Horizontal_P1") < -0.3f ||
								Input.GetAxis("D Pad H_P1") < -0.3f;

					case 2:

						return Input.GetAxis("Horizontal_P2") < -0.3f ||
								Input.GetAxis("D Pad H_P2") < -0.3f;

					case 3:

						return Input.GetAxis("Horizontal_P3") < -0.3f ||
								Input.GetAxis("D Pad H_P3") < -0.3f;

					case 4:

						return Input.GetAxis("Horizontal_P4") < -0.3f ||
								Input.GetAxis("D Pad H_P4") < -0.3f;
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Share reads only the shared axes, leaving keys out. Each delegates to IsDirectionPressedUp,
	/// which in that mode reads only axes already, without its pause check.
	/// </summary>
	public bool IsJoystickDirectionPressedUp()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetAxis("Vertical") > 0.3f ||
						Input.GetAxis("D Pad V") > 0.3f;

			case NGameConstants.EInputControlMode.Each:

				return IsDirectionPressedUp();
		}

		return false;
	}

	public bool IsJoystickDirectionPressedDown()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return (Input.GetAxis("Vertical") < -0.3f ||
						Input.GetAxis("D Pad V") < -0.3f);

			case NGameConstants.EInputControlMode.Each:

				return IsDirectionPressedDown();
		}

		return false;
	}

	public bool IsJoystickDirectionPressedRight()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetAxis("Horizontal") > 0.3f ||
						Input.GetAxis("D Pad H") > 0.3f;

			case NGameConstants.EInputControlMode.Each:

				return IsDirectionPressedRight();
		}

		return false;
	}

	public bool IsJoystickDirectionPressedLeft()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetAxis("Horizontal") < -0.3f ||
						Input.GetAxis("D Pad H") < -0.3f;

			case NGameConstants.EInputControlMode.Each:

				return IsDirectionPressedLeft();
		}

		return false;
	}

	/// <summary>
	/// The pause check happens once here; the inner calls use their default of not checking pause.
	/// </summary>
	public bool IsAnyDirectionKeyDown()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		if (PauseHelper.Instance != null && PauseHelper.Instance.IsPaused())
		{
			return false;
		}

		return IsDirectionPressedUp() ||
				IsDirectionPressedDown() ||
				IsDirectionPressedRight() ||
				IsDirectionPressedLeft();
	}

	/// <summary>
	/// Checks keys in every control mode and skips the pause check; each key counts only on its
	/// press frame.
	/// </summary>
	public bool IsAnyDirectionKeyDownFromKeyboard()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		return Input.GetKeyDown(KeyCode.UpArrow) ||
				Input.GetKeyDown(KeyCode.W) ||
				Input.GetKeyDown(KeyCode.DownArrow) ||
				Input.GetKeyDown(KeyCode.S) ||
				Input.GetKeyDown(KeyCode.RightArrow) ||
				Input.GetKeyDown(KeyCode.D) ||
				Input.GetKeyDown(KeyCode.LeftArrow) ||
				Input.GetKeyDown(KeyCode.A);
	}

	/// <summary>
	/// Reads the shared axis names in every control mode; any magnitude above 0.3 on either stick
	/// or D-pad axis counts.
	/// </summary>
	public bool IsAnyDirectionKeyDownFromAnyJoystickAxis()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		return Input.GetAxis("Vertical") > 0.3f ||
				Input.GetAxis("D Pad V") > 0.3f ||
				Input.GetAxis("Vertical") < -0.3f ||
				Input.GetAxis("D Pad V") < -0.3f ||
				Input.GetAxis("Horizontal") > 0.3f ||
				Input.GetAxis("D Pad H") > 0.3f ||
				Input.GetAxis("Horizontal") < -0.3f ||
				Input.GetAxis("D Pad H") < -0.3f;
	}

	/// <summary>
	/// Share falls back to the shared axes; Each reads the eight per-player comparisons, and
	/// unknown player numbers give false.
	/// </summary>
	public bool IsAnyDirectionKeyDownFromJoystickAxisPlayer()
	{
		if (IsFullyDisabled)
		{
			return false;
		}

		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return IsAnyDirectionKeyDownFromAnyJoystickAxis();

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetAxis("Vertical_P1") > 0.3f ||
								Input.GetAxis("D Pad V_P1") > 0.3f ||
								Input.GetAxis("Vertical_P1") < -0.3f ||
								Input.GetAxis("D Pad V_P1") < -0.3f ||
								Input.GetAxis("Horizontal_P1") > 0.3f ||
								Input.GetAxis("D Pad H_P1") > 0.3f ||
								Input.GetAxis("Horizontal_P1") < -0.3f ||
								Input.GetAxis("D Pad H_P1") < -0.3f;

					case 2:

						return Input.GetAxis("Vertical_P2") > 0.3f ||
								Input.GetAxis("D Pad V_P2") > 0.3f ||
								Input.GetAxis("Vertical_P2") < -0.3f ||
								Input.GetAxis("D Pad V_P2") < -0.3f ||
								Input.GetAxis("Horizontal_P2") > 0.3f ||
								Input.GetAxis("D Pad H_P2") > 0.3f ||
								Input.GetAxis("Horizontal_P2") < -0.3f ||
								Input.GetAxis("D Pad H_P2") < -0.3f;

					case 3:

						return Input.GetAxis("Vertical_P3") > 0.3f ||
								Input.GetAxis("D Pad V_P3") > 0.3f ||
								Input.GetAxis("Vertical_P3") < -0.3f ||
								Input.GetAxis("D Pad V_P3") < -0.3f ||
								Input.GetAxis("Horizontal_P3") > 0.3f ||
								Input.GetAxis("D Pad H_P3") > 0.3f ||
								Input.GetAxis("Horizontal_P3") < -0.3f ||
								Input.GetAxis("D Pad H_P3") < -0.3f;

					case 4:

						return Input.GetAxis("Vertical_P4") > 0.3f ||
								Input.GetAxis("D Pad V_P4") > 0.3f ||
								Input.GetAxis("Vertical_P4") < -0.3f ||
								Input.GetAxis("D Pad V_P4") < -0.3f ||
								Input.GetAxis("Horizontal_P4") > 0.3f ||
								Input.GetAxis("D Pad H_P4") > 0.3f ||
								Input.GetAxis("Horizontal_P4") < -0.3f ||
								Input.GetAxis("D Pad H_P4") < -0.3f;
				}

				break;
		}

		return false;
	}

	/// <summary>
	/// Reads NGUI's global scheme, which NGUI updates from the last input and
	/// UpdateInputAllowedState forces in Each mode.
	/// </summary>
	public bool IsCurrentControlTypeMouse()
	{
		return UICamera.currentScheme == UICamera.ControlScheme.Mouse;
	}

	public bool IsCurrentControlTypeKeyboard()
	{
		return UICamera.currentScheme == UICamera.ControlScheme.Keyboard;
	}

	public bool IsCurrentControlTypeController()
	{
		return UICamera.currentScheme == UICamera.ControlScheme.Controller;
	}

	/// <summary>
	/// Needs mUiCamera set by UpdateUiCamera, or this throws.
	/// </summary>
	public bool IsMouseAllowed()
	{
		return mUiCamera.useMouse;
	}

	public void SetForbidPause(bool aForbid)
	{
		mForbidPause = aForbid;
	}

	/// <summary>
	/// A request to make Escape cancel is stored only while Instance is enabled; while disabled the
	/// flag is cleared, so Escape goes back to pausing.
	/// </summary>
	public void SetEscKeyCancels(bool aEscCancels)
	{
		//canceling still works through these calls, we just want IsCancelKeyDown() treat Escape as a cancel key instead of a pause key
		if (aEscCancels && !Instance.IsFullyDisabled)
		{
			mEscKeyCancels = true;
		}
		else
		{
			mEscKeyCancels = false;
		} //Don't have to do this but for clarity it's good.
	}

	private void Update()
	{
		// Allow the game to be paused whenever
		if (!mForbidPause && IsPauseKeyDown() && PauseHelper.Instance != null)
		{
			// Runs before the mode-specific checks, so a pause toggle happens even on frames where
			// mInputMode adds nothing.
			PauseHelper.Instance.TogglePause();
		}

		//Let's show a warning if not all players have a controller:
		if (GeneralManager.Instance.CurrentInputControlMode == NGameConstants.EInputControlMode.Each && mControllerWarningContainer != null)
		{
			// Works as a switch with two states: it shows the warning when fewer pads are
			// connected than local players and hides it once enough are. Example: three players
			// with two pads shows it; plugging in a third hides it on the next frame.
			if (mControllerWarningContainer.activeInHierarchy)
			{
				//Is it fixed? If so, let's hide the controller warning.
				if (GetNumberOfConnectedControllers() >= GeneralManager.Instance.GetNumberOfLocalPlayers())
				{
					mControllerWarningContainer.SetActive(false);
				}
			}
			else if (GetNumberOfConnectedControllers() < GeneralManager.Instance.GetNumberOfLocalPlayers())
			{
				//Uh-oh, let's alert the players that something just went down:
				mControllerWarningContainer.SetActive(true);
			}
		}

		switch (mInputMode)
		{
			case NGameConstants.EInputMode.InGameSchool:
			{
				// GetKey and the axis are read every frame, so the stat boxes stay shown while Tab
				// or the trigger is held past -0.1.
				if (Input.GetKey(KeyCode.Tab) || Input.GetAxis("Triggers") < -0.1f)
				{
					StatsManager.Instance.ShowAllStatBoxesThisFrame();
				}
			}
				break;
		}
	}

	/// <summary>
	/// Counts entries in Unity's joystick name list that are not empty; an empty name in a slot is
	/// not counted as a connected pad.
	/// </summary>
	public int GetNumberOfConnectedControllers()
	{
		int joystickCount = 0;
		string[] joystickNames = Input.GetJoystickNames();

		for (int i = 0; i < joystickNames.Length; i++)
		{
			if (joystickNames[i] != string.Empty)
			{
				joystickCount++;
			}
		}

		return joystickCount;
	}

	private void LateUpdate()
	{
		// LateUpdate runs after all Update calls, so it sees the frame's final hover state. Mouse
		// users are left alone so the pointer decides the hover.
		if (IsCurrentControlTypeMouse())
		{
			return;
		}

		// An existing hover or default navigation target means selection is already set.
		if (UICamera.hoveredObject != null || UICamera.defaultNavigationObject != null)
		{
			return;
		}

		// Keyboard and controller users get the first usable navigable widget hovered, so a focus
		// always exists.
		GameObject keyNavigationGo = GetKeyNavigationGO();
		if (keyNavigationGo != null)
		{
			GameConstants.ForceHoverSelectGO(keyNavigationGo);
		}
	}

	private GameObject GetKeyNavigationGO()
	{
		// Scans in list order and returns the first match; widgets at alpha 0, inactive objects
		// and disabled buttons are skipped, and null means none qualified.
		for (int i = 0; i < UIKeyNavigation.list.size; ++i)
		{
			UIKeyNavigation keyNav = UIKeyNavigation.list[i];

			if (keyNav.gameObject.GetComponent<UIWidget>() != null &&
				keyNav.gameObject.GetComponent<UIWidget>().alpha == 0f)
			{
				continue;
			}

			if (!keyNav.gameObject.activeInHierarchy)
			{
				continue;
			}

			UIButton button = keyNav.gameObject.GetComponent<UIButton>();
			if (button != null &&
				(!button.isEnabled || !button.enabled || button.state == UIButtonColor.State.Disabled))
			{
				continue;
			}

			return keyNav.gameObject;
		}

		return null;
	}

	/// <summary>
	/// Reads directions with no disabled or pause check, for callers that must see input while it
	/// is locked.
	/// </summary>
	public bool IsAnyDirectionKeyDownBypassEverything()
	{
		return IsDirectionPressedUpBypassEverything() ||
				IsDirectionPressedDownBypassEverything() ||
				IsDirectionPressedRightBypassEverything() ||
				IsDirectionPressedLeftBypassEverything();
	}

	public bool IsDirectionPressedUpBypassEverything(bool aIgnoreIfPaused = false)
	{
		// Same keys and axes as IsDirectionPressedUp, but neither the disabled flag nor the pause
		// state blocks it.
		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.UpArrow) ||
						Input.GetKeyDown(KeyCode.W) ||
						Input.GetAxis("Vertical") > 0.3f ||
						Input.GetAxis("D Pad V") > 0.3f;

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetAxis("Vertical_P1") > 0.3f ||
								Input.GetAxis("D Pad V_P1") > 0.3f;

					case 2:

						return Input.GetAxis("Vertical_P2") > 0.3f ||
								Input.GetAxis("D Pad V_P2") > 0.3f;

					case 3:

						return Input.GetAxis("Vertical_P3") > 0.3f ||
								Input.GetAxis("D Pad V_P3") > 0.3f;

					case 4:

						return Input.GetAxis("Vertical_P4") > 0.3f ||
								Input.GetAxis("D Pad V_P4") > 0.3f;
				}

				break;
		}

		return false;
	}

	public bool IsDirectionPressedDownBypassEverything(bool aIgnoreIfPaused = false)
	{
		// Same logic as IsDirectionPressedDown, with no disabled or pause check.
		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.DownArrow) ||
						Input.GetKeyDown(KeyCode.S) ||
						Input.GetAxis("Vertical") < -0.3f ||
						Input.GetAxis("D Pad V") < -0.3f;

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetAxis("Vertical_P1") < -0.3f ||
								Input.GetAxis("D Pad V_P1") < -0.3f;

					case 2:

						return Input.GetAxis("Vertical_P2") < -0.3f ||
								Input.GetAxis("D Pad V_P2") < -0.3f;

					case 3:

						return Input.GetAxis("Vertical_P3") < -0.3f ||
								Input.GetAxis("D Pad V_P3") < -0.3f;

					case 4:

						return Input.GetAxis("Vertical_P4") < -0.3f ||
								Input.GetAxis("D Pad V_P4") < -0.3f;
				}

				break;
		}

		return false;
	}

	public bool IsDirectionPressedRightBypassEverything(bool aIgnoreIfPaused = false)
	{
		// Same logic as IsDirectionPressedRight, with no disabled or pause check.
		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.RightArrow) ||
						Input.GetKeyDown(KeyCode.D) ||
						Input.GetAxis("Horizontal") > 0.3f ||
						Input.GetAxis("D Pad H") > 0.3f;

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetAxis("Horizontal_P1") > 0.3f ||
								Input.GetAxis("D Pad H_P1") > 0.3f;

					case 2:

						return Input.GetAxis("Horizontal_P2") > 0.3f ||
								Input.GetAxis("D Pad H_P2") > 0.3f;

					case 3:

						return Input.GetAxis("Horizontal_P3") > 0.3f ||
								Input.GetAxis("D Pad H_P3") > 0.3f;

					case 4:

						return Input.GetAxis("Horizontal_P4") > 0.3f ||
								Input.GetAxis("D Pad H_P4") > 0.3f;
				}

				break;
		}

		return false;
	}

	public bool IsDirectionPressedLeftBypassEverything(bool aIgnoreIfPaused = false)
	{
		// Same logic as IsDirectionPressedLeft, with no disabled or pause check.
		switch (GeneralManager.Instance.CurrentInputControlMode)
		{
			case NGameConstants.EInputControlMode.Share:

				return Input.GetKeyDown(KeyCode.LeftArrow) ||
						Input.GetKeyDown(KeyCode.A) ||
						Input.GetAxis("Horizontal") < -0.3f ||
						Input.GetAxis("D Pad H") < -0.3f;

			case NGameConstants.EInputControlMode.Each:

				switch (GeneralManager.Instance.GetCurrentPlayerLocalNumber())
				{
					case 1:

						return Input.GetAxis("Horizontal_P1") < -0.3f ||
								Input.GetAxis("D Pad H_P1") < -0.3f;

					case 2:

						return Input.GetAxis("Horizontal_P2") < -0.3f ||
								Input.GetAxis("D Pad H_P2") < -0.3f;

					case 3:

						return Input.GetAxis("Horizontal_P3") < -0.3f ||
								Input.GetAxis("D Pad H_P3") < -0.3f;

					case 4:

						return Input.GetAxis("Horizontal_P4") < -0.3f ||
								Input.GetAxis("D Pad H_P4") < -0.3f;
				}

				break;
		}

		return false;
	}


	/// <summary>
	/// Gets the direction, for a given controller, pressed by analyzing one of its joysticks.
	/// </summary>
	/// <param name="baseAxisHoriz">Base axis horizontal string.</param>
	/// <param name="baseAxisVert">Base axis vertical string.</param>
	/// <param name="controller">Controller.</param>
	private AnalogDirection GetDirectionPressed(string baseAxisHoriz, string baseAxisVert, int controller)
	{
		//player id second part of the string.
		string[] arraySufix = new string[] { "_P1", "_P2", "_P3", "_P4", string.Empty };

		//string for selecting the correct controller 1-4 or all.
		string sufix = arraySufix[controller];

		// Index 0 to 3 picks the _P1 to _P4 axes and 4 picks the shared axes; values outside 0 to
		// 4 throw IndexOutOfRangeException. This index is zero-based, unlike the 1 to 4 player
		// numbers used elsewhere.
		float horiz = Input.GetAxis(baseAxisHoriz + sufix);
		float vert = Input.GetAxis(baseAxisVert + sufix);

		float horizAbsValue = Mathf.Abs(horiz);
		float vertAbsValue = Mathf.Abs(vert);
		// The dead zone is tested on the larger of the two magnitudes. Example: horiz 0.2 and vert
		// -0.5 give a max of 0.5, so the stick is not neutral.
		float maxMoveValue = Mathf.Max(horizAbsValue, vertAbsValue);

		// Return if the joystick Has not being mobed or the movement is below a certain threshold.
		if (maxMoveValue < 0.3f)
		{
			return AnalogDirection.Neutral;
		}


		// Determine wich move is the bigger, vertical or horizontal.
		bool isHorizontal = (horizAbsValue > vertAbsValue ? true : false);

		// The test is strictly greater, so equal magnitudes count as vertical; in the example
		// above, 0.2 < 0.5 picks vertical.
		if (isHorizontal)
		{
			return (horiz > 0f ? AnalogDirection.Right : AnalogDirection.Left);
		}

		// A negative vertical value means Up, so the example's -0.5 gives Up.
		return (vert < 0f ? AnalogDirection.Up : AnalogDirection.Down);
	}

	public AnalogDirection GetDirectionPressed(int controller)
	{
		// Left stick, using the same controller indexes and threshold as the private helper.
		return GetDirectionPressed("Horizontal", "Vertical", controller);
	}

	public AnalogDirection GetRightDirectionPressed(int controller)
	{
		// Right stick through the RHorizontal and RVertical axes.
		return GetDirectionPressed("RHorizontal", "RVertical", controller);
	}

	public Vector3 GetRightDirectionVector(int controller)
	{
		//player id second part of the string.
		string[] arraySufix = new string[] { "_P1", "_P2", "_P3", "_P4", string.Empty };

		//string for selecting the correct controller 1-4 or all.
		string sufix = arraySufix[controller];

		// Same 0 to 4 suffix table as GetDirectionPressed, with no dead zone applied.
		float horiz = Input.GetAxis("RHorizontal" + sufix);
		float vert = Input.GetAxis("RVertical" + sufix);
		
		// Negating vertical makes Up a positive y, matching the Up mapping above. A zero stick
		// gives a zero vector, because normalized returns zero for tiny lengths.
		return new Vector3(horiz, -vert, 0f).normalized;
	}

	public void SimulateDelayedDirectionDownPress()
	{
		// The coroutine runs on this component, so disabling or destroying it cancels the pending
		// press.
		StartCoroutine(CoSimulateDelayedDirectionDownPress());
	}

	private IEnumerator CoSimulateDelayedDirectionDownPress()
	{
		// Waiting one frame sends the synthetic key after the caller's frame has finished.
		yield return null;

		// Keyboard users get a Down arrow sent to NGUI's default navigation object. Controller
		// users also get the controller scheme reasserted and a button 9 key sent. In mouse mode
		// nothing is sent.
		if (Instance.IsCurrentControlTypeKeyboard())
		{
			UICamera.Notify(UICamera.defaultNavigationObject, "OnKey", KeyCode.DownArrow);
		}
		else if (Instance.IsCurrentControlTypeController())
		{
			UICamera.Notify(UICamera.defaultNavigationObject, "OnKey", KeyCode.DownArrow);
			UICamera.currentScheme = UICamera.ControlScheme.Controller;
			UICamera.Notify(UICamera.defaultNavigationObject, "OnKey", KeyCode.JoystickButton9);
		}
	}
}
