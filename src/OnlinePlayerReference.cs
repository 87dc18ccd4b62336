/*
 * Drives one player slot in a lobby list. Awake caches the slot's child widgets and the ready
 * buttons of the first four sibling slots. SetLobbyPlayer binds a LobbyPlayer_Specific and shows
 * Remove to its owner or Kick to the server, and the click handlers forward to that player. Button
 * captions come from two reference labels, read in Start and again one frame later. OnEnable hides
 * both buttons and OnDisable clears the binding, so the slot can be reused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class OnlinePlayerReference : MonoBehaviour
{
	public Sprite ReadyOkSprite;
	public Sprite ReadyNoSprite;

	private LobbyPlayer_Specific mThisPlayer;
	private UILabel mClientLabel;
	private UILabel mClientName;
	private GameObject mKickPlayerButton;
	private UILabel mKickPlayerButtonLabel;
	private GameObject mReadyButton;
	private UI2DSprite mReadyUISprite;
	private UIButton[] mPlayersReadyButtons;

	private bool mHasAuthority = false;
	private bool mIsServer = false;

	private string mRemoveString = string.Empty;
	private string mKickString = string.Empty;
	private bool mRemovePending = false;
	private bool mKickPending = false;

	private string mOriginalName = "Player";

	private void Awake()
	{
		mClientName = this.transform.GetComponent<UILabel>();
		mOriginalName = mClientName.text;
		mClientLabel = this.transform.Find("ClientLabel").GetComponent<UILabel>();
		mKickPlayerButton = this.transform.Find("KickButton").gameObject;
		// The kick caption label may sit under any of four child names; they are tried in order
		// and the first one found is used.
		Transform kickLabelTrans = mKickPlayerButton.transform.Find("KickLabel1");
		if(kickLabelTrans == null)
		{
			kickLabelTrans = mKickPlayerButton.transform.Find("KickLabel2");
		}
		if(kickLabelTrans == null)
		{
			kickLabelTrans = mKickPlayerButton.transform.Find("KickLabel3");
		}
		if(kickLabelTrans == null)
		{
			kickLabelTrans = mKickPlayerButton.transform.Find("KickLabel4");
		}
		mKickPlayerButtonLabel = kickLabelTrans.GetComponent<UILabel>();
		mReadyButton = this.transform.Find("ReadyButton").gameObject;
		mReadyUISprite = this.transform.Find("ReadySprite").GetComponent<UI2DSprite>();

		//We do this for the disabling ready buttons.
		//Store all the UIButtons in their readySprite link, since they belong to different scripts (and others thus do not have links)
		mPlayersReadyButtons = new UIButton[4];
		// The parent must hold at least four slot children, each with a ReadyButton child; this
		// array fixes which buttons DisableReadyButtons and EnableReadyButtons touch.
		for(int i = 0; i < 4; i++)
		{
			mPlayersReadyButtons[i] = this.transform.parent.GetChild(i).Find("ReadyButton").GetComponent<UIButton>();
		}
	}

	private void Start()
	{
		//Since we need to set text via font transform, we need this to fire after everything's been initialized
		mRemoveString = GameObject.Find("RemoveLabelReference").GetComponent<UILabel>().text;
		mKickString = GameObject.Find("KickLabelReference").GetComponent<UILabel>().text;
		StartCoroutine(CoGetStrings());
	}

	private IEnumerator CoGetStrings()
	{
		// After waiting one frame the labels are read again, and any caption that SetLobbyPlayer
		// set while the strings were still empty is filled in through the pending flags.
		yield return null;
		mRemoveString = GameObject.Find("RemoveLabelReference").GetComponent<UILabel>().text;
		mKickString = GameObject.Find("KickLabelReference").GetComponent<UILabel>().text;

		if(mRemovePending)
		{
			mRemovePending = false;
			mKickPlayerButtonLabel.text = mRemoveString;
		}
		if(mKickPending)
		{
			mKickPending = false;
			mKickPlayerButtonLabel.text = mKickString;
		}
	}

	public void SetLobbyPlayer(LobbyPlayer_Specific aPlayer)
	{
		mIsServer = aPlayer.isServer;
		mHasAuthority = aPlayer.hasAuthority;
		// Authority is checked before server, so on a host its own slot shows Remove rather than
		// Kick.
		if(mHasAuthority)
		{
			mKickPlayerButton.SetActive(true);
			mKickPlayerButtonLabel.text = mRemoveString;
			mKickPlayerButton.AddComponent<UIKeyNavigation>();
			// An empty string means the captions are not read yet, so CoGetStrings must apply the
			// caption later.
			if(mRemoveString == string.Empty)
			{
				mRemovePending = true;
			}
			mReadyButton.SetActive(true);
			mReadyButton.AddComponent<UIKeyNavigation>();
			// Gives NGUI hover to the local player's ready button, so key navigation starts there.
			UICamera.hoveredObject = mReadyButton;
		}
		else if(mIsServer)
		{
			mKickPlayerButton.SetActive(true);
			mKickPlayerButtonLabel.text = mKickString;
			mKickPlayerButton.AddComponent<UIKeyNavigation>();
			if(mKickString == string.Empty)
			{
				mKickPending = true;
			}
		}
		mThisPlayer = aPlayer;
	}

	public LobbyPlayer_Specific GetLobbyPlayer()
	{
		return mThisPlayer;
	}

	public string GetClientTag()
	{
		return mClientLabel.text;
	}

	public string GetClientName()
	{
		return mClientName.text;
	}

	//===Should ONLY be called by the button===//
	public void OnClickReady()
	{
		if(mThisPlayer == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR ACCESSING PLAYER", false, true);

			if(PopupHelper.Instance != null)
			{
				PopupHelper.Instance.ShowPopupId("accessplayererror", null, null, string.Empty);
			}
			return;
		}
		// The ready buttons of all four slots are disabled before the toggle to block repeat
		// clicks, and nothing in this method turns them back on; EnableReadyButtons does that.
		DisableReadyButtons();
		mThisPlayer.TogglePlayerReady();
	}

	public void DisableReadyButtons()
	{
		for(int i = 0; i < mPlayersReadyButtons.Length; i++)
		{
			mPlayersReadyButtons[i].isEnabled = false;
		}
	}

	public void EnableReadyButtons()
	{
		for(int i = 0; i < mPlayersReadyButtons.Length; i++)
		{
			mPlayersReadyButtons[i].isEnabled = true;
		}
	}

	//NOTE: This gets called to all clients
	public void ShowReadyState(bool aIsReady)
	{
		mReadyUISprite.sprite2D = aIsReady ? ReadyOkSprite : ReadyNoSprite;
	}

	public bool IsShowingReady()
	{
		// Ready state is read back from the shown sprite, so it reflects the last ShowReadyState
		// call.
		return mReadyUISprite.sprite2D == ReadyOkSprite;
	}

	public void KickPlayer()
	{
		if(mThisPlayer == null)
		{
			GeneralManager.Instance.LogToFileOrConsole("ERROR ACCESSING PLAYER", false, true);

			if(PopupHelper.Instance != null)
			{
				PopupHelper.Instance.ShowPopupId("accessplayererror", null, null, string.Empty);
			}
			return;
		}
		mThisPlayer.OnRemovePlayerClick();
	}

	public void CheckEnableRemoveButton_Solo()
	{
		//NOTE: Remove case handled OnEnable
		if(mHasAuthority)
		{
			mKickPlayerButton.SetActive(true);
			mKickPlayerButtonLabel.text = mRemoveString;
			if(mRemoveString == string.Empty)
			{
				mRemovePending = true;
			}
		}
		else if(mIsServer)
		{
			mKickPlayerButton.SetActive(true);
			mKickPlayerButtonLabel.text = mKickString;
			if(mKickString == string.Empty)
			{
				mKickPending = true;
			}
		}
	}

	public void CheckDisableRemoveButton_Solo()
	{
		// The button stays visible only when this is the server and the slot is not its own, which
		// is the host's Kick button for other players.
		if(!mIsServer || mHasAuthority)
		{
			mKickPlayerButton.SetActive(false);
		}
	}

	private void OnEnable()
	{
		// Each time the slot is shown, both buttons start hidden until SetLobbyPlayer or
		// CheckEnableRemoveButton_Solo reveals them.
		mKickPlayerButton.SetActive(false);
		mReadyButton.SetActive(false);
	}

	private void OnDisable()
	{
		mThisPlayer = null;
		mClientLabel.text = string.Empty;
		// This restores the name text captured in Awake, so a reused slot shows no stale player.
		mClientName.text = mOriginalName;
		mIsServer = false;
		mHasAuthority = false;
	}
}
