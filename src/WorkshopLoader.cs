/*
 * Keeps the list of subscribed Workshop mods, records which ones the player enabled, and loads the
 * enabled ones from their install folders into one combined WorkshopData. Initialize fills the
 * list from the saved descriptor file and asks the manager for the subscription list.
 * NotifySubscribedItemsReceived merges the reply, and LoadEnabledItems then rebuilds every enabled
 * mod in list order within a shared event budget. Any change to the list or to an enabled flag
 * sets a dirty flag, and LateUpdate writes the list back to the descriptor file on the next frame.
 * loadingState moves from Retrieving to Loading to ResultOk, and GetWorkshopData returns null
 * until the last step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

using Steamworks;

using System.Linq;

public class WorkshopLoader
{
	private WorkshopManager workshop = null;
	private LoadingState loadingState;

	public delegate void AvailableModsCallback();
	public delegate void ModsLoadedCallback( int numModsLoaded, int numEventsLoaded, int numModsForceDisabled );

	public event AvailableModsCallback OnAvailableModsResult;
	public event ModsLoadedCallback OnModsLoaded;

	private ModParser modParser = new ModParser();
	private WorkshopData enabledModsData = new WorkshopData();
	private List<WorkshopItemData> subscribedItemData = new List<WorkshopItemData>();

	/// <summary>
	/// Set by SetDirtyFlag and cleared by the save in StoreItemDescriptors, so several changes made
	/// in one frame lead to a single write.
	/// </summary>
	private bool dirty = false;

	private int numModsDisabled;
	/// <summary>
	/// Running total of events from the mods accepted so far. It is reset in LoadEnabledItems and
	/// used as the base index for the next mod's events.
	/// </summary>
	public int numEventsLoaded { get; private set; }

	public List<string> modsEnabledTitles { get; private set; }
	

	internal void LateUpdate () 
	{
		// Must be driven once per frame by the owner; WorkshopManager.LateUpdate does this.
		if( dirty ) {
			StoreItemDescriptors();
		}
	}

	internal List<WorkshopItemData> GetSubscribedMods() {
		return subscribedItemData;
	}

	internal void Initialize( WorkshopManager workshop ) {
		this.workshop = workshop;

		subscribedItemData.Clear();

		String widFile = ModPath.GetWidFile();
		WorkshopItemData[] items = ModHelpers_IO.ReadItemDescriptors( widFile );
		if( items != null ) {
			subscribedItemData.AddRange( items );
		}

		// The state stays Retrieving if the request never produces a reply, for example when
		// RetrieveSubscribedMods returns early because Steam is not initialized.
		loadingState = LoadingState.Retrieving;
		workshop.RetrieveSubscribedMods();
	}

	internal bool IsItemEnabled( ulong itemId ) {
		bool enabled = false;

		WorkshopItemData item = subscribedItemData.Find( (x) => x.publishedId == itemId );
		if( item != null ) {
			enabled = item.enabled;
		}

		return enabled;
	}

	/// <summary>
	/// Changes the flag in memory only. It neither sets the dirty flag nor reloads any data.
	/// </summary>
	internal void IsItemEnabled( ulong itemId, bool enabled ) {
		WorkshopItemData item = subscribedItemData.Find( (x) => x.publishedId == itemId );
		if( item != null ) {
			item.enabled = enabled;
		}
	}

	internal void GetAvailableMods( ref List<PagedListRowData> mods ) {
		mods.Clear();
		for( int i = 0; i < subscribedItemData.Count; ++i ) {
			mods.Add( subscribedItemData[i].ToPageRow() );
		}
	}

	internal void NotifySubscribedItemsReceived( List<WorkshopItemData> items ) {
		loadingState = LoadingState.Loading;

		// Drops cached entries whose id is missing from the new list. This costs one pass over the
		// incoming ids for each cached entry.
		int numItemsRemoved = subscribedItemData.RemoveAll( x => !items.Select( y => y.publishedId ).Contains( x.publishedId ) );
		if( numItemsRemoved > 0 ) {
			SetDirtyFlag();
		}

		for( int i = 0; i < items.Count; ++i ) {
			WorkshopItemData item = items[i];
			WorkshopItemData subscribedItem = subscribedItemData.Find( (x) => x.publishedId == item.publishedId );
			// A known item takes the fresh folder, title and state but keeps its cached enabled
			// flag, so the player's choice survives a restart.
			if( subscribedItem != null ) {
				subscribedItem.installFolder = item.installFolder;
				subscribedItem.title = item.title;
				subscribedItem.state = item.state;
			} else {
				subscribedItemData.Add( item );
				SetDirtyFlag();
			}
		}

		UpdateModList();
		LoadEnabledItems();
	}

	private void UpdateModList() {
		if( OnAvailableModsResult != null ) {
			OnAvailableModsResult();
		}
	}

	internal LoadingState GetCurrentState() {
		return loadingState;
	}

	internal WorkshopData GetWorkshopData() {
		if( loadingState != LoadingState.ResultOk ) {
			return null;
		}

		return enabledModsData;
	}

	internal void ShowWorkshopPage() {
		workshop.ShowWorkshopPage();
	}

	internal void ToggleItemState( ulong publishedId ) {
		WorkshopItemData item = subscribedItemData.Find( (x) => x.publishedId == publishedId );
		if( item == null) {
			return;
		}

		if( item.enabled ) {
			Debug.Log( "Unloading item" );
			item.enabled = false;
		} else {
			Debug.Log( "Loading item" );
			item.enabled = true;
		}

		// Clears the loaded data of every item, not only the toggled one, because event indices
		// are assigned across mods and all of them must be rebuilt.
		for( int i = 0; i < subscribedItemData.Count; ++i ) {
			UnloadItem( subscribedItemData[i] );
		}

		// The toggled item is loaded last, so mods that were already enabled claim the event
		// budget first.
		LoadEnabledItems( publishedId );
		UpdateModList();
		SetDirtyFlag();
	}

	internal void ToggleItemStateToDeactivate( ulong publishedId ) {
		WorkshopItemData item = subscribedItemData.Find( (x) => x.publishedId == publishedId );
		if( item == null ) {
			return;
		}

		if( item.enabled ) {
			Debug.Log( "Forcing item deactivation" );
			item.enabled = false;

			for( int i = 0; i < subscribedItemData.Count; ++i ) {
				UnloadItem( subscribedItemData[i] );
			}
			LoadEnabledItems( publishedId );
			UpdateModList();
			SetDirtyFlag();
		}
	}

	/// <summary>
	/// Returns the final enabled flag. An item that fails validation or does not fit under the
	/// event cap is turned off and the change is saved.
	/// </summary>
	private bool LoadItem( WorkshopItemData item ) {
		bool forceDisabled = false;

		if( item.enabled ) {
			if( LoadItemFromDisk( item ) ) {
				// numEventsLoaded is passed before it is raised, so this item's indices start just
				// after those of the mods accepted earlier.
				PostProcessItem( item, numEventsLoaded );

				if( !item.invalid ) {

					int potentialTotalNumEvents = numEventsLoaded + item.data.events.Count;

					// For example, with 40 events already loaded and 15 in this item, the item is
					// accepted only if the cap is at least 55; otherwise it counts as
					// force-disabled.
					if( potentialTotalNumEvents <= ModConsts.MAX_NUM_ACTIVEEVENTS ) {
						enabledModsData.Add( item.data );
						numEventsLoaded += item.data.events.Count;
						modsEnabledTitles.Add( item.title );

						for( int i = 0; i < item.data.events.Count; ++i ) {
							item.data.events[i].SetContinuityCorrected( false );
						}
						for( int i = 0; i < item.data.secretendings.Count; ++i ) {
							item.data.secretendings[i].SetContinuityCorrected( false );
						}
					} else {
						forceDisabled = true;
						++numModsDisabled;
					}

					// These sprite tables are cleared once the item has been checked against the
					// cap, whether it was accepted or not. Invalid items skip this step.
					item.data.database.Clear();
					item.data.speakingSprites.Clear();
				}

				if( item.invalid || forceDisabled ) {
					item.enabled = false;
					SetDirtyFlag();
				}
			}
		}

		return item.enabled;
	}

	/// <summary>
	/// With the default 0, the id test only sets aside an item whose id is 0, so every other item
	/// loads in list order.
	/// </summary>
	private void LoadEnabledItems( ulong lastEnabledMod = 0 ) {
		enabledModsData.Clear();

		WorkshopItemData item = null;
		WorkshopItemData lastItem = null;

		if( modsEnabledTitles == null) {
			modsEnabledTitles = new List<string>();
		} else {
			modsEnabledTitles.Clear();
		}
		// The counters are reset on every rebuild, so the OnModsLoaded figures describe only this
		// pass.
		numModsDisabled = 0;
		numEventsLoaded = 0;

		for( int i = 0; i < subscribedItemData.Count; ++i ) {
			item = subscribedItemData[i];

			if( item.publishedId != lastEnabledMod ) {
				LoadItem( item );
			} else {
				lastItem = item;
			}
		}

		if( lastItem != null ) {
			LoadItem( lastItem );
		}

		if( OnModsLoaded != null ) {
			OnModsLoaded( modsEnabledTitles.Count, numEventsLoaded, numModsDisabled );
		}

		// ResultOk is set before the calls below, because HasSomeWorkshopModItemLoaded reads
		// GetWorkshopData, which returns null in any other state.
		loadingState = LoadingState.ResultOk;

		if( LogoMosaicManager.Instance != null ) {
			LogoMosaicManager.Instance.SetHasModWorkshopItemsLoaded( WorkshopManager.instance.HasSomeWorkshopModItemLoaded() );
		}

		// When mods have been loaded while the online lobby is active, the player is sent back to
		// the main menu, or to the Logo scene if no lobby manager exists.
		if( OnlineLobbyMosaicManager.Instance != null && WorkshopManager.instance.HasSomeWorkshopModItemLoaded() ) {
			if( LobbyManager_Specific.Instance != null ) {
				LobbyManager_Specific.Instance.ReturnToMainMenu();
			} else {
				GeneralManager.Instance.LoadSceneWithLoading( "Logo" );
			}
		}

		if( GameManager.Instance != null ) {
			GameManager.Instance.TryConstructModData();
		}
	}

	/// <summary>
	/// Returns false only when the item has no install folder. A missing events file or SEC file is
	/// skipped, and the item still counts as loaded.
	/// </summary>
	private bool LoadItemFromDisk( WorkshopItemData item ) {
		string jsonContent = string.Empty;

		string directory = item.installFolder;
		if( String.IsNullOrEmpty( directory ) ) {
			return false;
		}

		String file = ModPath.GetEventsFile( directory );
		// Sound effects are loaded before the parser receives the item's sfx list, so events can
		// refer to them.
		LoadModSfxs( item );
		if( FileSystem.ReadTextFile( ref jsonContent, file ) ) {
			modParser.SetSfxDatabase( ref item.data.sfxs );
			modParser.SetSpritesDatabase( ref item.data.database, ref item.data.speakingSprites );
			modParser.UnserializeEvents( item.installFolder, item.publishedId, jsonContent, ref item.data.events, true );
		}

		file = ModPath.GetSECFile( directory );
		if( FileSystem.ReadTextFile( ref jsonContent, file ) ) {
			modParser.UnserializeSECs( item.publishedId, jsonContent, ref item.data.secretendings, true );
		}

		LoadModItems( item );
		item.initialized = true;
		return true;
	}

	private void LoadModItems( WorkshopItemData workshopItem ) {
		try {
			string installFolder = workshopItem.installFolder;
			string itemsFolder = ModPath.GetItemsFolder( installFolder );
			// Searches subfolders too. A missing folder makes GetFiles throw, which the catch
			// below logs, and items parsed before an error stay in the list.
			string[] files = Directory.GetFiles( itemsFolder, "*.tsv", SearchOption.AllDirectories );
			if( files == null ) {
				return;
			}

			string content = string.Empty;
			for( int i = 0; i < files.Length; ++i ) {
				if( FileSystem.ReadTextFile( ref content, files[i] ) ) {
					ModItem modItem = modParser.UnserializeItem( content );

					string bigImagePath = ModPath.GetItemBigImage( installFolder, modItem.itemName );
					modItem.bigSprite = FileSystem.LoadSprite( bigImagePath, 100f );

					string smallImagePath = ModPath.GetItemSmallImage( installFolder, modItem.itemName );
					modItem.smallSprite = FileSystem.LoadSprite( smallImagePath, 100f );

					workshopItem.data.items.Add( modItem );
				}
			}
		} catch( Exception e ) {
			Debug.LogError( e.Message + "\nStack Trace: " + e.StackTrace );
		}
	}

	private void LoadModSfxs( WorkshopItemData workshopItem ) {
		try {
			string installFolder = workshopItem.installFolder;
			string sfxsFolder = ModPath.GetSFXsFolder( installFolder );

			// Only .wav files directly in the folder are read. Each clip is registered under the
			// mod's id and its file name.
			foreach( string sfxFile in Directory.GetFiles( sfxsFolder, "*.wav", SearchOption.TopDirectoryOnly ) ) {
				string sfxName = Path.GetFileNameWithoutExtension( sfxFile );
				AudioClip clip = FileSystem.LoadWav( sfxFile );
				string modId = workshopItem.publishedId.ToString();

				ModSfx sfx = new ModSfx( modId, sfxName, clip );
				sfx.RegisterInAudioToolkit();
				workshopItem.data.sfxs.Add( sfx );
			}
		} catch( Exception e ) {
			Debug.LogError( e.Message + "\nStack Trace: " + e.StackTrace );
		}
	}

	private void PostProcessItem( WorkshopItemData item, int baseIdx ) {
		List<ModEvent> events = item.data.events;
		List<ModSEC> secs = item.data.secretendings;

		for( int i = 0; i < secs.Count; ++i ) {
			string endingName = secs[i].cSecretEndingName.ToUpper();
			// Compares everything after the first six characters of the event name with the ending
			// name, ignoring case. For example, an event named XXXXXXTOWER matches an ending named
			// tower.
			int eventIndex = events.FindIndex( x => x.EventName.Length >= 6 && x.EventName.ToUpper().Substring( 6 ) == endingName );

			string revt = secs[i].requiredEvent.ToUpper();
			int requiredEventIndex = events.FindIndex( x => x.EventName.ToUpper() == revt );

			// Both indices are offset by baseIdx. For example, with 12 events already loaded from
			// earlier mods, event 3 of this mod is stored as 15.
			secs[i].SetEventRequirementIdx( baseIdx + eventIndex, baseIdx + requiredEventIndex );
		}

		// The continuity check runs only when no cycle is found.
		if( !CycleDetector.ValidateContinuities( item.data.events ) ) {
			Debug.LogError( "ERROR: Invalid continuity data detected during load: " + item.title );
			item.invalid = true;
		} else if( !ModHelpers.ValidateAndSetContinuities( item.data.events, baseIdx ) ) {
			Debug.LogError( "ERROR: Invalid item detected during load: " + item.title );
			item.invalid = true;
		}
	}

	private void SetDirtyFlag() {
		dirty = true;
	}

	private void ShowEventLengths( WorkshopItemData item ) {
		List<ModEvent> events = item.data.events;

		for( int i = 0; i < events.Count; ++i ) {
			Debug.Log( "Event: " + events[i].EventName + " -> Length: " + events[i].ContinuityData.ContinuityEventLengthFromThisNode );
		}
	}

	private void StoreItemDescriptors() {
		try {
			string widFileName = ModPath.GetWidFile();
			ModHelpers_IO.StoreItemDescriptors( widFileName, subscribedItemData );
		} catch( Exception e ) {
			Debug.LogError( "ERROR: Serialization failed. Items couldn't be saved.\n" + e.StackTrace );
		} finally {
			// The flag is cleared even when the write fails, so a failed save is not retried until
			// the next change.
			UnsetDirtyFlag();
		}
	}

	/// <summary>
	/// Leaves the enabled flag alone, so a later LoadEnabledItems brings back the same set of mods.
	/// </summary>
	private void UnloadItem( WorkshopItemData item ) {
		item.data.Clear();
		item.initialized = false;
	}

	internal void UnsetDirtyFlag() {
		dirty = false;
	}
}
