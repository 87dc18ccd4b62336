/*
 * A MonoBehaviour singleton that survives scene loads and owns the Steam Workshop helpers: the
 * consumer, creator, inquirer and loader. Awake makes the first instance the singleton and
 * initializes all four with a reference back to it; later copies destroy themselves. Most public
 * entry points check IsSteamAvailable first and then hand the call to one helper. The helpers
 * report back through the Notify methods, which raise this class's events. LateUpdate forwards
 * each frame to the loader so that its pending saves get written.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Steamworks;

public class WorkshopManager : MonoBehaviour
{
	#region Callbacks
	public delegate void CreateItemFailureCallback( ModDescriptor descriptor );
	public delegate void CreateItemSuccessCallback( ModDescriptor descriptor, ulong publishedFileId );
	public delegate void ItemDetailsReceivedCallback( ulong publishedFileId, uint creationTime, uint lastUpdateTime );
	public delegate void ItemUpdateResultCallback( ulong publishedFileId, int result );
	public delegate void ShutdownCallback();

	// Events
	public event CreateItemSuccessCallback OnItemCreationSuccess;
	public event CreateItemFailureCallback OnItemCreationFailure;
	public event ItemDetailsReceivedCallback OnItemDetailsReceived;
	public event ShutdownCallback OnShutdown;
	public event ItemUpdateResultCallback OnItemUpdateResult;
	#endregion

	#region Singleton
	private static WorkshopManager _instance;
	public static WorkshopManager instance { 
		get {
			// Logs an error when read before Awake has run but still returns null, so callers must
			// check the result.
			if( _instance == null ) {
				Debug.LogError( "ERROR: Accessing WorkshopManager before it has been initialized." );
			}
			return _instance;
		}
	}

	private void Awake() {
		// Only the first instance registers itself. A later copy, for example one placed in a
		// scene that is loaded again, destroys its whole GameObject.
		if( _instance == null ) {
			_instance = this;
			DontDestroyOnLoad( gameObject );

			if( _instance != null ) {
				InitializeWorkshop();
			}
		} else if( this != _instance ) {
			GameObject.Destroy( this.gameObject );
		}
	}
	#endregion

	#region Members
	/// <summary>
	/// Size of the id buffer passed to SteamUGC.GetSubscribedItems in LoadWorkshopItems.
	/// </summary>
	private const int MAX_WORKSHOP_ITEMS = 16;
	private int m_nNumWorkshopItems;

	internal WorkshopConsumer consumer = new WorkshopConsumer();
	private WorkshopCreator creator = new WorkshopCreator();
	private WorkshopInquirer inquirer = new WorkshopInquirer();

	internal WorkshopLoader loader = new WorkshopLoader();
	#endregion

	/// <summary>
	/// The loader goes last, and its Initialize calls back into RetrieveSubscribedMods, which uses
	/// the inquirer set up just before it.
	/// </summary>
	internal void InitializeWorkshop() {
		consumer.Initialize( this );
		creator.Initialize( this );
		inquirer.Initialize( this );
		loader.Initialize( this );
	}

	private void LateUpdate ()
	{
		loader.LateUpdate();
	}

	private void OnDestroy() {
		if( OnShutdown != null ) {
			OnShutdown();
		}
	}

	internal void CreateItem( ModDescriptor descriptor ) {
		if( !IsSteamAvailable() ) {
			return;
		}

		creator.CreateItem( descriptor );
	}

	internal uint GetGameId() {
		if( !IsSteamAvailable() ) {
			return 0;
		}

		return SteamUtils.GetAppID().m_AppId;
	}

	internal List<WorkshopItemData> GetOtherSubscribedMods( ulong curPublishedId ) {
		List<WorkshopItemData> items = loader.GetSubscribedMods();

		// An id of 0 returns the loader's own list rather than a filtered list, so changes to the
		// result affect the loader.
		if( curPublishedId == 0 ) {
			return items;
		}

		List<WorkshopItemData> otherItems = new List<WorkshopItemData>();
		for( int i = 0; i < items.Count; ++i ) {
			if( items[i].publishedId != curPublishedId ) {
				otherItems.Add( items[i] );
			}
		}

		return otherItems;
	}

	internal float GetUploadProgress() {
		return creator.GetUploadProgress();
	}

	internal bool IsModAvailable( ulong publishedId ) {
		if( !IsSteamAvailable() ) {
			return false;
		}

		return inquirer.IsModAvailable( publishedId );
	}

	/// <summary>
	/// Besides returning false, this sends the player to the Logo scene when a mod tool scene is
	/// open. Because the gated methods all call it, any of them can trigger that scene change.
	/// </summary>
	internal bool IsSteamAvailable() {
		if( !SteamManager.Initialized ) {
			Debug.LogError( "ERROR: Steam not initialized!" );
			if( SceneManager.GetActiveScene().name == "ModTool_Creator" || SceneManager.GetActiveScene().name == "ModTool_Loader" || SceneManager.GetActiveScene().name == "ModTool_MainMenu" ) {
				GeneralManager.Instance.LoadSceneWithLoading( "Logo" );
			}
			return false;
		}

		return true;
	}

	internal void NotifyItemCreationSuccess( ModDescriptor desc, ulong publishedFileId ) {
		OnItemCreationSuccess( desc, publishedFileId );
	}

	internal void NotifyItemCreationFailure( ModDescriptor desc ) {
		OnItemCreationFailure( desc );
	}

	/// <summary>
	/// The null check means the update result is simply dropped when nobody subscribes to this
	/// event.
	/// </summary>
	internal void NotifyItemUpdateResult( ulong publishedFileId, int result ) {
		if( OnItemUpdateResult != null ) {
			OnItemUpdateResult( publishedFileId, result );
		}
	}

	internal void NotifyItemDetailsReceived( ulong publishedFileId, uint creationTime, uint lastUpdateTime ) {
		OnItemDetailsReceived( publishedFileId, creationTime, lastUpdateTime );
	}

	internal void PublishItem( ulong publishedFileId, string title, string description, string visibility, string[] tags, string changeNote, string contentFolderPath, string previewFilePath ) {
		if( !IsSteamAvailable() ) {
			return;
		}

		// The title and content folder are required. The description, tags, change note and
		// preview path are passed on unchecked.
		if( string.IsNullOrEmpty( title ) ) {
			return;
		}

		if( string.IsNullOrEmpty( contentFolderPath ) ) {
			return;
		}

		creator.PublishItem( publishedFileId, title, description, visibility, tags, changeNote, contentFolderPath, previewFilePath );
	}

	internal void RetrievePublishedMods() {
		if( !IsSteamAvailable() ) {
			return;
		}

		inquirer.RetrievePublishedMods();
	}

	internal void RetrieveSubscribedMods() {
		if( !IsSteamAvailable() ) {
			return;
		}

		inquirer.RetrieveSubscribedMods();
	}

	/// <summary>
	/// Does not check Steam availability. It opens the Steam overlay on the item's Workshop page
	/// only when show is true.
	/// </summary>
	internal void ShowLegalAgreementIfApplies( ulong publishedFileId, bool show ) {
		if( show ) {
			string legalUrl = "steam://url/CommunityFilePage/" + publishedFileId.ToString();
			SteamFriends.ActivateGameOverlayToWebPage( legalUrl );
		}
	}

	internal void ShowWorkshopPage() {
		if( !IsSteamAvailable() ) {
			return;
		}

		string workshopUrl = "http://steamcommunity.com/app/743450/workshop/";
		SteamFriends.ActivateGameOverlayToWebPage( workshopUrl );
	}

	internal void ShowWorkshopItemPage( ulong publishedFileId ) {
		if( !IsSteamAvailable() ) {
			return;
		}

		// An id of 0 is rejected before any URL is built.
		if( publishedFileId == 0 ) {
			return;
		}

		string itemUrl = "steam://url/CommunityFilePage/" + publishedFileId;
		SteamFriends.ActivateGameOverlayToWebPage( itemUrl );
	}

	internal void SubscribeItem( ulong publishedFileId ) {
		if( !IsSteamAvailable() ) {
			return;
		}

		consumer.SubscribeItem( publishedFileId );
	}

	internal bool ValidateItemOwnership( ulong publishedId ) {
		if( !IsSteamAvailable() ) {
			return false;
		}

		return inquirer.ValidateItemOwnership( publishedId );
	}

	private bool LoadWorkshopItem( PublishedFileId_t workshopItemID ) {
		// Compared with the same limit that bounds the id buffer in LoadWorkshopItems.
		if( m_nNumWorkshopItems == MAX_WORKSHOP_ITEMS ) {
			return false;	// Could not initialize more items
		}

		EItemState itemState = (EItemState)SteamUGC.GetItemState( workshopItemID );
		// State is a bit field, so any item with the needs-update bit set is rejected, whatever
		// other bits are set.
		if( ( itemState & EItemState.k_EItemStateNeedsUpdate ) != 0 ) {
			return false;  // Item not updated, can't load
		}

		uint punTimeStamp;
		ulong punBytesOnDisk;
		// Pre-sized to 1024 characters so that its length can be passed to GetItemInstallInfo as
		// the buffer size.
		string workshopItemPath = new string( '0', 1024 );

		if( !SteamUGC.GetItemInstallInfo( workshopItemID, out punBytesOnDisk, out workshopItemPath, (uint)workshopItemPath.Length, out punTimeStamp ) ) {
			return false; // Error when querying the located path
		}

		return true;
	}

	private void LoadWorkshopItems() {
		m_nNumWorkshopItems = 0;

		PublishedFileId_t[] subscribedItems = new PublishedFileId_t[ MAX_WORKSHOP_ITEMS ];
		uint nSubscribedItems = SteamUGC.GetSubscribedItems( subscribedItems, MAX_WORKSHOP_ITEMS );

		// The returned count is capped at the buffer size so the loop below cannot read past the
		// array.
		if( nSubscribedItems > MAX_WORKSHOP_ITEMS ) {
			nSubscribedItems = MAX_WORKSHOP_ITEMS;
		}

		for( int i = 0; i < nSubscribedItems; ++i ) {
			PublishedFileId_t workshopItemID = subscribedItems[i];
			LoadWorkshopItem( workshopItemID );
		}
	}

	public bool HasSomeWorkshopModItemLoaded()
	{
		if ( loader != null)
		{
			// A positive event count is enough. Otherwise the loader's combined data is checked,
			// and since it is null until loading finishes, the answer is false until then.
			if ( loader.numEventsLoaded > 0 )
				return true;

			var Wdata = loader.GetWorkshopData();
			if (Wdata != null)
				return ((Wdata.events != null && Wdata.events.Count > 0) || (Wdata.items != null && Wdata.items.Count > 0) || (Wdata.secretendings != null && Wdata.secretendings.Count > 0));
		}

		return false;
	}

	/// <summary>
	/// Returns null when there is no loader or the loader has not finished loading.
	/// </summary>
	public WorkshopData	GetWorkshopData()
	{
		if (loader == null)
			return null;
		return loader.GetWorkshopData();
	}
}
