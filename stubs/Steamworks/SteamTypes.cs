// Stand-in for the Steam client API's C# binding: its ids, handles, enums and the result structs
// that Callback and CallResult hand to the game. Only the members the game reads are here.
namespace Steamworks
{
	/// <summary>
	/// Ids here only wrap their numbers: unlike the client's binding, no cast turns them to or from
	/// a number, CGameID aside, and only AppId_t has == and !=.
	/// </summary>
	public struct AppId_t
	{
		public uint m_AppId;
		public AppId_t(uint aValue) { m_AppId = aValue; }
		public static bool operator ==(AppId_t aLeft, AppId_t aRight) { return aLeft.m_AppId == aRight.m_AppId; }
		public static bool operator !=(AppId_t aLeft, AppId_t aRight) { return aLeft.m_AppId != aRight.m_AppId; }
		public override string ToString() { return m_AppId.ToString(); }
	}

	public struct PublishedFileId_t
	{
		public ulong m_PublishedFileId;
		public PublishedFileId_t(ulong aValue) { m_PublishedFileId = aValue; }
		public override string ToString() { return m_PublishedFileId.ToString(); }
	}

	public struct CSteamID
	{
		public ulong m_SteamID;
		public CSteamID(ulong aValue) { m_SteamID = aValue; }
		// The account id is the low 32 bits of the 64-bit id.
		public uint GetAccountID() { return (uint)m_SteamID; }
		public override string ToString() { return m_SteamID.ToString(); }
	}

	public struct CGameID
	{
		ulong mValue;
		// A game that is an app has its app id as game id.
		public CGameID(AppId_t aAppId) { mValue = aAppId.m_AppId; }
		public static explicit operator ulong(CGameID aId) { return aId.mValue; }
	}

	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;
		public override string ToString() { return m_SteamAPICall.ToString(); }
	}

	public struct UGCQueryHandle_t
	{
		public ulong m_UGCQueryHandle;
		public override string ToString() { return m_UGCQueryHandle.ToString(); }
	}

	public struct UGCUpdateHandle_t
	{
		public ulong m_UGCUpdateHandle;
		public override string ToString() { return m_UGCUpdateHandle.ToString(); }
	}

	public enum EResult
	{
		k_EResultOK = 1,
		/// <summary>
		/// Past OK the values just count up, unlike the client's numbering (invalid param is 8
		/// there), so compare them by name.
		/// </summary>
		k_EResultInvalidParam,
		k_EResultFileNotFound,
		k_EResultAccessDenied,
		k_EResultLimitExceeded,
		k_EResultLockingFailed
	}

	[System.Flags]
	public enum EItemState
	{
		k_EItemStateSubscribed      = 1,
		k_EItemStateInstalled       = 2,
		k_EItemStateNeedsUpdate     = 4,
		k_EItemStateDownloading     = 8,
		k_EItemStateDownloadPending = 16,
		// Items of an older kind; none are made here.
		k_EItemStateLegacyItem      = 32
	}

	public enum EItemUpdateStatus { k_EItemUpdateStatusInvalid, k_EItemUpdateStatusUploadingContent }
	public enum ERemoteStoragePublishedFileVisibility
	{
		k_ERemoteStoragePublishedFileVisibilityPublic,
		k_ERemoteStoragePublishedFileVisibilityFriendsOnly,
		k_ERemoteStoragePublishedFileVisibilityPrivate
	}
	public enum EWorkshopFileType { k_EWorkshopFileTypeCommunity }
	public enum EUserUGCList { k_EUserUGCList_Published, k_EUserUGCList_Subscribed }
	public enum EUGCMatchingUGCType { k_EUGCMatchingUGCType_Items_ReadyToUse }
	public enum EUserUGCListSortOrder { k_EUserUGCListSortOrder_CreationOrderDesc, k_EUserUGCListSortOrder_SubscriptionDateDesc }

	public struct UserStatsReceived_t
	{
		public ulong   m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong   m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong  m_nGameID;
		public string m_rgchAchievementName;
		// Both 0 for an unlock; progress reports are not made here.
		public uint   m_nCurProgress;
		public uint   m_nMaxProgress;
	}

	public struct CreateItemResult_t
	{
		/// <summary>
		/// These callback ids differ from the client's; SteamAPI here matches results by type, not
		/// by id.
		/// </summary>
		public const int k_iCallback = 101;
		public EResult           m_eResult;
		public PublishedFileId_t m_nPublishedFileId;
		public bool              m_bUserNeedsToAcceptWorkshopLegalAgreement;
	}

	public struct SubmitItemUpdateResult_t
	{
		public const int k_iCallback = 102;
		public EResult           m_eResult;
		public bool              m_bUserNeedsToAcceptWorkshopLegalAgreement;
		public PublishedFileId_t m_nPublishedFileId;
	}

	public struct ItemInstalled_t
	{
		public const int k_iCallback = 103;
		public AppId_t           m_unAppID;
		public PublishedFileId_t m_nPublishedFileId;
	}

	public struct DownloadItemResult_t
	{
		public AppId_t m_unAppID;
	}

	public struct SteamUGCQueryCompleted_t
	{
		public EResult m_eResult;
		public uint    m_unNumResultsReturned;
		public uint    m_unTotalMatchingResults;
	}

	public struct SteamUGCDetails_t
	{
		public PublishedFileId_t m_nPublishedFileId;
		public string            m_rgchTitle;
		// Unix times.
		public uint              m_rtimeCreated;
		public uint              m_rtimeUpdated;
	}
}
