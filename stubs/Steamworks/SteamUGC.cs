// Stand-in for the Steam client API's workshop interface (UGC). The workshop is a local folder,
// workshop/ in the engine's data folder (beside Application.persistentDataPath), with a folder
// per item id: item.json (its metadata), its preview, and content/, the content folder as last
// submitted, which is where the item installs.
// Creating, submitting, subscribing, downloading and queries answer at the next RunCallbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Steamworks
{
	/// <summary>
	/// Item state lives only in each item.json, read afresh on every call; update handles, queries
	/// and pending downloads stay in memory under one handle counter. Posted work runs inside
	/// SteamAPI.RunCallbacks, so files are copied and item.json written only then; asked earlier,
	/// states and results show the old values.
	/// </summary>
	public static class SteamUGC
	{
		class Item
		{
			public ulong    id, owner;
			public string   title, description;
			public string[] tags;
			public ERemoteStoragePublishedFileVisibility visibility;
			// Unix times; 0 for never. Updated is set by each submit, subscribed by SubscribeItem.
			public uint     created, updated, subscribed;
			// Set once subscribed or downloaded.
			public bool     installed;
		}

		// What StartItemUpdate and the SetItem* calls gather until SubmitItemUpdate.
		class Update
		{
			public ulong    item, processed, total;
			public string   title, description, content, preview;
			public string[] tags;
			public ERemoteStoragePublishedFileVisibility? visibility;
			public bool     submitted, uploading;
		}

		class Query
		{
			public Func<List<Item>> find;
			public uint             page;
			public List<Item>       found;
		}

		const int kPageSize = 50;
		static Dictionary<ulong, Update> mUpdates = new Dictionary<ulong, Update>();
		static Dictionary<ulong, Query> mQueries = new Dictionary<ulong, Query>();
		static HashSet<ulong> mDownloading = new HashSet<ulong>();
		static ulong mLastHandle;

		static string Root() { return Path.Combine(Path.GetDirectoryName(UnityEngine.Application.persistentDataPath), "workshop"); }
		static string Folder(ulong aId) { return Path.Combine(Root(), aId.ToString()); }
		static string Content(ulong aId) { return Path.Combine(Folder(aId), "content"); }
		static ulong Me() { return SteamUser.GetSteamID().m_SteamID; }
		static uint Now() { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		static Item Read(string aFolder)
		{
			string tFile = Path.Combine(aFolder, "item.json");
			return File.Exists(tFile) ? JsonConvert.DeserializeObject<Item>(File.ReadAllText(tFile)) : null;
		}

		static void Save(Item aItem)
		{
			File.WriteAllText(Path.Combine(Folder(aItem.id), "item.json"), JsonConvert.SerializeObject(aItem, Formatting.Indented));
		}

		static List<Item> All()
		{
			return Directory.Exists(Root()) ? Directory.GetDirectories(Root()).Select(Read).Where(x => x != null).ToList() : new List<Item>();
		}

		static ulong Size(string aFolder)
		{
			return Directory.Exists(aFolder) ? (ulong)new DirectoryInfo(aFolder).GetFiles("*", SearchOption.AllDirectories).Sum(x => x.Length) : 0;
		}

		static void Copy(string aFrom, string aTo)
		{
			Directory.CreateDirectory(aTo);
			foreach (string tFile in Directory.GetFiles(aFrom))
				File.Copy(tFile, Path.Combine(aTo, Path.GetFileName(tFile)));
			foreach (string tDir in Directory.GetDirectories(aFrom))
				Copy(tDir, Path.Combine(aTo, Path.GetFileName(tDir)));
		}

		// Raises ItemInstalled_t once the item has content.
		static void Install(Item aItem)
		{
			aItem.installed = true;
			Save(aItem);
			if (Directory.Exists(Content(aItem.id)))
				SteamAPI.Raise(new ItemInstalled_t { m_unAppID = SteamUtils.GetAppID(), m_nPublishedFileId = new PublishedFileId_t(aItem.id) });
		}

		public static SteamAPICall_t CreateItem(AppId_t aApp, EWorkshopFileType aType)
		{
			return SteamAPI.Post(() =>
			{
				// The client's server assigns ids; here the new id is one above the highest in the
				// folder, starting at 1 (items 3 and 7 give 8), and the app and file type passed
				// in are ignored.
				Item tItem = new Item { id = All().Select(x => x.id).DefaultIfEmpty().Max() + 1, owner = Me(), created = Now() };
				Directory.CreateDirectory(Folder(tItem.id));
				Save(tItem);
				return new CreateItemResult_t { m_eResult = EResult.k_EResultOK, m_nPublishedFileId = new PublishedFileId_t(tItem.id) };
			});
		}

		public static UGCUpdateHandle_t StartItemUpdate(AppId_t aApp, PublishedFileId_t aItem)
		{
			mUpdates[++mLastHandle] = new Update { item = aItem.m_PublishedFileId };
			return new UGCUpdateHandle_t { m_UGCUpdateHandle = mLastHandle };
		}

		static bool Set(UGCUpdateHandle_t aHandle, Action<Update> aSet)
		{
			Update tUpdate;
			if (!mUpdates.TryGetValue(aHandle.m_UGCUpdateHandle, out tUpdate) || tUpdate.submitted)
				return false;
			aSet(tUpdate);
			return true;
		}

		public static bool SetItemTitle(UGCUpdateHandle_t aHandle, string aTitle) { return Set(aHandle, x => x.title = aTitle); }
		public static bool SetItemDescription(UGCUpdateHandle_t aHandle, string aText) { return Set(aHandle, x => x.description = aText); }
		public static bool SetItemTags(UGCUpdateHandle_t aHandle, IList<string> aTags) { return Set(aHandle, x => x.tags = aTags.ToArray()); }
		public static bool SetItemVisibility(UGCUpdateHandle_t aHandle, ERemoteStoragePublishedFileVisibility aVisibility) { return Set(aHandle, x => x.visibility = aVisibility); }
		public static bool SetItemContent(UGCUpdateHandle_t aHandle, string aFolder) { return Set(aHandle, x => x.content = aFolder); }
		public static bool SetItemPreview(UGCUpdateHandle_t aHandle, string aFile) { return Set(aHandle, x => x.preview = aFile); }

		// The change note is not kept: nothing reads it back.
		public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t aHandle, string aChangeNote)
		{
			Update tUpdate;
			mUpdates.TryGetValue(aHandle.m_UGCUpdateHandle, out tUpdate);
			if (tUpdate != null && !tUpdate.submitted)
			{
				tUpdate.submitted = tUpdate.uploading = true;
				tUpdate.total = Size(tUpdate.content);
			}
			else
				tUpdate = null;
			return SteamAPI.Post(() => new SubmitItemUpdateResult_t
			{
				m_nPublishedFileId = new PublishedFileId_t(tUpdate != null ? tUpdate.item : 0),
				m_eResult = Submit(tUpdate)
			});
		}

		static EResult Submit(Update aUpdate)
		{
			if (aUpdate == null)
				return EResult.k_EResultInvalidParam;
			aUpdate.uploading = false;
			Item tItem = Read(Folder(aUpdate.item));
			if (tItem == null || (aUpdate.content != null && !Directory.Exists(aUpdate.content)) || (aUpdate.preview != null && !File.Exists(aUpdate.preview)))
				return EResult.k_EResultFileNotFound;
			if (tItem.owner != Me())
				return EResult.k_EResultAccessDenied;
			if (aUpdate.content != null)
			{
				if (Directory.Exists(Content(tItem.id)))
					Directory.Delete(Content(tItem.id), true);
				Copy(aUpdate.content, Content(tItem.id));
			}
			if (aUpdate.preview != null)
				File.Copy(aUpdate.preview, Path.Combine(Folder(tItem.id), "preview" + Path.GetExtension(aUpdate.preview)), true);
			tItem.title       = aUpdate.title ?? tItem.title;
			tItem.description = aUpdate.description ?? tItem.description;
			tItem.tags        = aUpdate.tags ?? tItem.tags;
			tItem.visibility  = aUpdate.visibility ?? tItem.visibility;
			tItem.updated     = Now();
			Save(tItem);
			aUpdate.processed = aUpdate.total;
			return EResult.k_EResultOK;
		}

		public static EItemUpdateStatus GetItemUpdateProgress(UGCUpdateHandle_t aHandle, out ulong aProcessed, out ulong aTotal)
		{
			Update tUpdate;
			mUpdates.TryGetValue(aHandle.m_UGCUpdateHandle, out tUpdate);
			aProcessed = tUpdate != null ? tUpdate.processed : 0;
			aTotal     = tUpdate != null ? tUpdate.total : 0;
			// The client moves through several stages (preparing, uploading content, uploading
			// preview, committing); here the status is uploading content only from submit to the
			// next RunCallbacks, with processed at 0, and afterwards processed equals total but
			// the status is invalid.
			return tUpdate != null && tUpdate.uploading ? EItemUpdateStatus.k_EItemUpdateStatusUploadingContent : EItemUpdateStatus.k_EItemUpdateStatusInvalid;
		}

		// Subscribing installs the item, as the client does on its own.
		public static void SubscribeItem(PublishedFileId_t aItem)
		{
			SteamAPI.Post(() =>
			{
				Item tItem = Read(Folder(aItem.m_PublishedFileId));
				if (tItem != null)
				{
					if (tItem.subscribed == 0)
						tItem.subscribed = Now();
					Install(tItem);
				}
				return null;
			});
		}

		public static bool DownloadItem(PublishedFileId_t aItem, bool aHighPriority)
		{
			ulong tId = aItem.m_PublishedFileId;
			if (Read(Folder(tId)) == null)
				return false;
			mDownloading.Add(tId);
			SteamAPI.Post(() =>
			{
				mDownloading.Remove(tId);
				SteamAPI.Raise(new DownloadItemResult_t { m_unAppID = SteamUtils.GetAppID() });
				Install(Read(Folder(tId)));
				return null;
			});
			return true;
		}

		public static uint GetItemState(PublishedFileId_t aItem)
		{
			ulong tId = aItem.m_PublishedFileId;
			Item tItem = Read(Folder(tId));
			EItemState tState = 0;
			if (tItem != null && tItem.subscribed != 0)
				tState |= EItemState.k_EItemStateSubscribed;
			if (tItem != null && tItem.installed && Directory.Exists(Content(tId)))
				tState |= EItemState.k_EItemStateInstalled;
			if (mDownloading.Contains(tId))
				tState |= EItemState.k_EItemStateDownloadPending;
			return (uint)tState;
		}

		// Fails when the item is not installed or its folder path does not fit in aFolderSize.
		public static bool GetItemInstallInfo(PublishedFileId_t aItem, out ulong aSizeOnDisk, out string aFolder, uint aFolderSize, out uint aTimeStamp)
		{
			ulong tId = aItem.m_PublishedFileId;
			Item tItem = Read(Folder(tId));
			aFolder     = Path.GetFullPath(Content(tId));
			aSizeOnDisk = Size(aFolder);
			aTimeStamp  = tItem != null ? tItem.updated : 0;
			if ((GetItemState(aItem) & (uint)EItemState.k_EItemStateInstalled) != 0 && aFolder.Length < aFolderSize)
				return true;
			aFolder = string.Empty;
			return false;
		}

		static List<Item> Subscribed()
		{
			return All().Where(x => x.subscribed != 0).OrderBy(x => x.id).ToList();
		}

		public static uint GetNumSubscribedItems() { return (uint)Subscribed().Count; }

		public static uint GetSubscribedItems(PublishedFileId_t[] aItems, uint aMaxEntries)
		{
			List<Item> tItems = Subscribed();
			uint tCount = (uint)Math.Min(tItems.Count, Math.Min(aMaxEntries, aItems.Length));
			for (int i = 0; i < tCount; i++)
				aItems[i] = new PublishedFileId_t(tItems[i].id);
			return tCount;
		}

		// Lists what the account published, or what it subscribed to (only the signed-in user's
		// subscriptions are known here). Ready-to-use items are those with submitted content.
		public static UGCQueryHandle_t CreateQueryUserUGCRequest(uint aAccount, EUserUGCList aList, EUGCMatchingUGCType aType, EUserUGCListSortOrder aOrder, AppId_t aCreatorApp, AppId_t aConsumerApp, uint aPage)
		{
			bool tPublished = aList == EUserUGCList.k_EUserUGCList_Published;
			Func<Item, uint> tKey = x => aOrder == EUserUGCListSortOrder.k_EUserUGCListSortOrder_CreationOrderDesc ? x.created : x.subscribed;
			// The creator and consumer app ids are ignored, as items here keep no app; the client
			// limits the list to items of those apps.
			Func<List<Item>> tFind = () => All()
				.Where(x => x.updated != 0 && (tPublished ? (uint)x.owner == aAccount : x.subscribed != 0 && aAccount == (uint)Me()))
				.OrderByDescending(tKey).ThenByDescending(x => x.id).ToList();
			mQueries[++mLastHandle] = new Query { find = tFind, page = aPage };
			return new UGCQueryHandle_t { m_UGCQueryHandle = mLastHandle };
		}

		// Titles are kept in one language only.
		public static bool SetLanguage(UGCQueryHandle_t aHandle, string aLanguage)
		{
			return mQueries.ContainsKey(aHandle.m_UGCQueryHandle);
		}

		public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t aHandle)
		{
			Query tQuery;
			mQueries.TryGetValue(aHandle.m_UGCQueryHandle, out tQuery);
			return SteamAPI.Post(() =>
			{
				if (tQuery == null || tQuery.page == 0)
					return new SteamUGCQueryCompleted_t { m_eResult = EResult.k_EResultInvalidParam };
				List<Item> tAll = tQuery.find();
				tQuery.found = tAll.Skip((int)(tQuery.page - 1) * kPageSize).Take(kPageSize).ToList();
				return new SteamUGCQueryCompleted_t { m_eResult = EResult.k_EResultOK, m_unNumResultsReturned = (uint)tQuery.found.Count, m_unTotalMatchingResults = (uint)tAll.Count };
			});
		}

		public static bool GetQueryUGCResult(UGCQueryHandle_t aHandle, uint aIndex, out SteamUGCDetails_t aDetails)
		{
			Query tQuery;
			aDetails = new SteamUGCDetails_t();
			if (!mQueries.TryGetValue(aHandle.m_UGCQueryHandle, out tQuery) || tQuery.found == null || aIndex >= tQuery.found.Count)
				return false;
			Item tItem = tQuery.found[(int)aIndex];
			aDetails.m_nPublishedFileId = new PublishedFileId_t(tItem.id);
			aDetails.m_rgchTitle        = tItem.title;
			aDetails.m_rtimeCreated     = tItem.created;
			aDetails.m_rtimeUpdated     = tItem.updated;
			return true;
		}

		public static bool ReleaseQueryUGCRequest(UGCQueryHandle_t aHandle)
		{
			return mQueries.Remove(aHandle.m_UGCQueryHandle);
		}
	}
}
