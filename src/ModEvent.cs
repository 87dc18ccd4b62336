/*
 * Edits and validates one event made of an ordered scene array, built on the game's CEventFlow.
 * EventScenes is split into branch ranges by four start indices. Scene insertion, removal and
 * event-type changes shift these indices so each one keeps pointing at its branch. The four
 * continuations slots name the follow-up event for each option outcome. Most setters write only
 * when the value differs and then call ModController.instance.SetDirtyEventsFlag. Validate and
 * ValidateForSettingsMenu combine settings, scene, continuity, reachability and ending checks; the
 * continuity and reachability checks look up other events through ModController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class ModEvent : EventManager.CEventFlow
{
	/// <summary>
	/// Upper-case copy of EventName, refreshed only by SetEventName.
	/// </summary>
	public string eventNameUpperCase = string.Empty;
	public bool isSecretEnding;
	/// <summary>
	/// Follow-up event names in a fixed slot order: 0 Option 1 fail, 1 Option 1 success, 2 Option 2
	/// fail, 3 Option 2 success. Cafeteria events use only slots 1 and 3.
	/// </summary>
	internal string[] continuations = new string[4];
	/// <summary>
	/// Refines Cafeteria events: SetEventType sets it to CafeteriaLovables when converting to
	/// Cafeteria and to None when converting away, and ValidateScene picks its character-count
	/// rules from it.
	/// </summary>
	internal EventSubType eventSubType;

	/// <summary>
	/// Only SetContinuityCorrected and IsContinuityCorrected touch this flag.
	/// </summary>
	private bool continuityCorrected = false;
	/// <summary>
	/// Scratch list shared by every ValidateScene call; it is cleared at the start of each call, so
	/// it holds only the most recent scene's results.
	/// </summary>
	List<ErrorType> tmpErrorList = new List<ErrorType>();

	#region CONSTRUCTORS
	public ModEvent() : base()
	{
		// Gives the event its own continuity object so the base class data is never left without
		// one.
		this.ContinuityData = new CEventContinuity();
	}
	#endregion CONSTRUCTORS


	#region PUBLIC
	/// <summary>
	/// Appends a new scene at the end. isEnding matters only for the first scene; later scenes are
	/// copied from the scene before them by InsertSceneAtIndex.
	/// </summary>
	internal ModScene AddScene(bool isEnding)
	{
		if(EventScenes == null)
		{
			// An empty array lets InsertSceneAtIndex take its first-scene path at index 0.
			EventScenes = (new List<ModScene>()).ToArray();
		}

		int sceneIdx = EventScenes.Length;
		return InsertSceneAtIndex(sceneIdx, isEnding);
	}

	/// <summary>
	/// Returns the index of the first scene marked isClosure, or -1 if none is. EventScenes must
	/// not be null.
	/// </summary>
	internal int GetClosureStart()
	{
		for(int sceneIdx = 0; sceneIdx < this.EventScenes.Length; sceneIdx++)
		{
			ModScene modScene = (ModScene) this.EventScenes[sceneIdx];
			if(modScene.isClosure)
			{
				return sceneIdx;
			}
		}
		return -1;
	}

	/// <summary>
	/// The four getters below read the continuation slots by their fixed positions.
	/// </summary>
	internal string GetContinuityOption1Fail()
	{
		return continuations[0];
	}

	internal string GetContinuityOption1Success()
	{
		return continuations[1];
	}

	internal string GetContinuityOption2Fail()
	{
		return continuations[2];
	}

	internal string GetContinuityOption2Success()
	{
		return continuations[3];
	}

	/// <summary>
	/// The item of an Item event is stored as the data of the first restriction. A missing or empty
	/// restriction array reads as ModText.NOT_SET, which ValidateEventSettings reports as
	/// ItemNotSet.
	/// </summary>
	internal string GetItem()
	{
		if(this.EventRestrictions == null)
		{
			return ModText.NOT_SET;
		}
		if(EventRestrictions.Length == 0)
		{
			return ModText.NOT_SET;
		}

		return EventRestrictions[0].RestrictionData;
	}

	/// <summary>
	/// Returns the first Option 1 success lovable, or the none tag when the array is missing or
	/// empty.
	/// </summary>
	internal string GetLoveOption1()
	{
		string lovableName = ModTag.TAG_NONE_UPPER;
        if (this.Option1Success_Loves != null && 0 < this.Option1Success_Loves.Length)
		{
            lovableName = this.Option1Success_Loves[0];
		}

        return lovableName;
	}

	internal string GetLoveOption2()
	{
		string lovableName = ModTag.TAG_NONE_UPPER;
		if(this.Option2Success_Loves != null && 0 < this.Option2Success_Loves.Length)
		{
			lovableName = this.Option2Success_Loves[0];
		}

		return lovableName;
	}

	internal int GetNumOfScenes()
	{
		int numOfScenes = 0;
		if(this.EventScenes != null)
		{
			numOfScenes = this.EventScenes.Length;
		}
		return numOfScenes;
	}

	/// <summary>
	/// Option 1 Failure scenes run from their start index up to the Option 2 Success start.
	/// Example: failure start 3 and Option 2 Success start 5 give 2 scenes. The not-set sentinel
	/// gives 0.
	/// </summary>
	internal int GetNumOfScenesOpt1Fail()
	{
		if(IndexSceneOfOption1Failure == ModConsts.NOTSET_SCENE_IDX)
		{
			return 0;
		}

		return IndexSceneOfOption2Success - IndexSceneOfOption1Failure;
	}

	/// <summary>
	/// Option 2 Failure scenes run from their start index to the end of the array. Example: 10
	/// scenes with start 8 give 2.
	/// </summary>
	internal int GetNumOfScenesOpt2Fail()
	{
		if(IndexSceneOfOption2Failure == ModConsts.NOTSET_SCENE_IDX)
		{
			return 0;
		}

		return EventScenes.Length - IndexSceneOfOption2Failure;
	}

	/// <summary>
	/// No range check: the index must be set, not the sentinel, or the array access throws.
	/// </summary>
	internal ModScene GetSceneOpt1Fail()
	{
		return (ModScene) EventScenes[IndexSceneOfOption1Failure];
	}

	internal ModScene GetSceneOpt2Fail()
	{
		return (ModScene) EventScenes[IndexSceneOfOption2Failure];
	}

	/// <summary>
	/// Returns null for a missing array or an index outside 0..Length-1 instead of throwing.
	/// </summary>
	internal ModScene GetSceneAtIndex(int sceneIdx)
	{
		if(this.EventScenes == null)
		{
			return null;
		}
		if(sceneIdx < 0)
		{
			return null;
		}
		if(sceneIdx >= this.EventScenes.Length)
		{
			return null;
		}

		return (ModScene) EventScenes[sceneIdx];
	}

	/// <summary>
	/// True as soon as any scene is an option scene. EventScenes must not be null.
	/// </summary>
	internal bool HasOptionsScene()
	{
		for(int sceneIdx = 0; sceneIdx < this.EventScenes.Length; sceneIdx++)
		{
			if(this.EventScenes[sceneIdx].IsOptionScene == true)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Cafeteria events check only the two success slots. Other events check slots 1 to 3; the loop
	/// starts at 1.
	/// </summary>
	internal bool HasContinuation()
	{
		if(this.EventType == NGameConstants.EEventType.Cafeteria)
		{
			string continuation1 = this.continuations[1];
			string continuation2 = this.continuations[3];
			if(continuation1 != string.Empty
			|| continuation2 != string.Empty)
			{
				return true;
			}
		}
		else
		{
			for(int i = 1; i < this.continuations.Length; i++)
			{
				if(this.continuations[i] != string.Empty)
				{
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// True if any scene reports lovables; HasReachabilityErrors uses it as the fallback reason an
    /// event can start.
    /// </summary>
    private bool HasLovables()
    {
        for(int sceneIdx = 0; sceneIdx < this.EventScenes.Length; sceneIdx++)
        {
            ModScene modScene = (ModScene) this.EventScenes[sceneIdx];

            if(modScene.HasLovables() == true)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Matches eventName against the slots the event type uses: slots 1 and 3 for Cafeteria, all
	/// four otherwise. HasReachabilityErrors calls it on other events to find events that continue
	/// into this one.
	/// </summary>
	private bool HasContinuation(string eventName)
	{
		if(this.EventType == NGameConstants.EEventType.Cafeteria)
		{
			if(this.continuations[1] == eventName)
			{
				return true;
			}
			if(this.continuations[3] == eventName)
			{
				return true;
			}
		}
		else
		{
			for(int i = 0; i < this.continuations.Length; i++)
			{
				if(this.continuations[i] == eventName)
				{
					return true;
				}
			}
		}
		return false;

	}

	/// <summary>
	/// Example: a Normal event with slots {"A","A","A","A"} is true, and {"A","A","B","A"} is false
	/// because slot 2 differs from slot 0. Cafeteria compares only slots 1 and 3.
	/// </summary>
	internal bool HasSameContinuation()
	{
		if(HasContinuation() == false)
		{
			return false;
		}

		if(this.EventType == NGameConstants.EEventType.Cafeteria)
		{
			string continuation1 = this.continuations[1];
			string continuation2 = this.continuations[3];
			if(continuation1 != continuation2)
			{
				return false;
			}
		}
		else
		{
			string continuation = this.continuations[0];
			for(int i = 1; i < this.continuations.Length; i++)
			{
				if(continuation != this.continuations[i])
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Builds a new scene array with one scene inserted at sceneIdx, then shifts the branch start
	/// indices so they keep their scenes. sceneIdx may range from 0 to the current count;
	/// List.Insert throws outside that range.
	/// </summary>
	internal ModScene InsertSceneAtIndex(int sceneIdx, bool isEndingScene)
	{
		ModScene prevModScene = null;

		List<ModScene> prevEventScenes = null;
		if(EventScenes == null)
		{
			prevEventScenes = new List<ModScene>();
		}
		else
		{
			prevEventScenes = new List<ModScene>((ModScene[])this.EventScenes);
		}

		// A previous scene exists only for an index of 1 or more. Index 0 always creates a fresh
		// scene with the given ending flag.
		if(sceneIdx > 0 && sceneIdx <= prevEventScenes.Count)
		{
			prevModScene = prevEventScenes[sceneIdx-1];
		}

		ModScene modScene = null;
		if(prevModScene == null)
		{ // NO PREVIOUS SCENE
			modScene = new ModScene(isEndingScene);
		}
		else
		{
			// Later scenes start as copies of the scene before them, so new scenes keep its
			// settings.
			modScene = new ModScene(prevModScene);
		}

		// Both text dictionaries are replaced after the copy, so the new scene never shares text
		// with the scene it was copied from.
		modScene.Text = ModHelpers.GetNewTranslationDict();
		modScene.TextOption2 = ModHelpers.GetNewTranslationDict();
		prevEventScenes.Insert(sceneIdx, modScene);




		// The array is reassigned before the indices are shifted; callers such as SetEventType
		// read the new Length right after this returns.
		this.EventScenes = prevEventScenes.ToArray();

		// Branch starts at or after the insertion point shift up by one so they still point at the
		// same scenes. A 9999 sentinel is left as it is.
		if (this.IndexSceneOfOption1Success >= sceneIdx)
		{
			this.IndexSceneOfOption1Success++;
		}
		if (this.IndexSceneOfOption1Failure >= sceneIdx && this.IndexSceneOfOption1Failure != ModConsts.NOTSET_SCENE_IDX)
		{
			this.IndexSceneOfOption1Failure++;
		}
		if (this.IndexSceneOfOption2Success >= sceneIdx)
		{
			this.IndexSceneOfOption2Success++;
		}
		if (this.IndexSceneOfOption2Failure >= sceneIdx && this.IndexSceneOfOption2Failure != ModConsts.NOTSET_SCENE_IDX)
		{
			this.IndexSceneOfOption2Failure++;
		}

		ModController.instance.SetDirtyEventsFlag();

        return modScene;
	}

	/// <summary>
	/// Getter and setter overloads share the name; the setter also syncs the first argument tag.
	/// </summary>
	internal bool IsSecretEnding()
	{
		return this.isSecretEnding;
	}

	/// <summary>
	/// Turning on the secret ending writes the event name as the first argument tag, and turning it
	/// off writes an empty tag. Nothing is written when the value does not change.
	/// </summary>
	internal void IsSecretEnding(bool newValue)
	{
		if(this.isSecretEnding != newValue)
		{
			this.isSecretEnding = newValue;
			if(newValue == true)
			{
				SetArgumentTags(EventName);
			}
			else
			{
				SetArgumentTags(string.Empty);
			}
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	/// <summary>
	/// Runs the full Validate, so it has the same cost and the same ModController lookups.
	/// </summary>
	internal bool IsValidationOk()
	{
		List<ModError> errors = this.Validate();
		return (errors.Count == 0);
	}

	/// <summary>
	/// The Remove and Rename helpers below pass the change to every scene and set no dirty flag
	/// here. They cast EventScenes to ModScene[] and need a non-null array.
	/// </summary>
	internal void RemoveCharacter(string name)
	{
		foreach(ModScene scene in (ModScene[]) this.EventScenes)
		{
			scene.RemoveCharacter(name);
		}
	}

	internal void RemoveMood(string mood)
	{
		foreach(ModScene modScene in (ModScene[]) this.EventScenes)
		{
			modScene.RemoveMood(mood);
		}
	}

	internal void RemoveOutfit(string outfit)
	{
		foreach(ModScene modScene in (ModScene[]) this.EventScenes)
		{
			modScene.RemoveOutfit(outfit);
		}
	}

	/// <summary>
	/// Copies the array without the scene and shifts the later branch starts down by one. Example:
	/// with Option 2 Failure at 7, removing scene 3 moves it to 6. An index outside the array makes
	/// RemoveAt throw.
	/// </summary>
	internal void RemoveSceneAtIdx(int sceneIdx)
	{
		List<ModScene> prevEventScenes = new List<ModScene>((ModScene[])this.EventScenes);
		prevEventScenes.RemoveAt(sceneIdx);
		this.EventScenes = prevEventScenes.ToArray();


		// Mirrors the shift in InsertSceneAtIndex. Removing the first scene of a branch makes its
		// start point at the scene that followed it. A 9999 sentinel is left as it is.
		if (this.IndexSceneOfOption1Success > sceneIdx)
		{
			this.IndexSceneOfOption1Success--;
		}
		if (this.IndexSceneOfOption1Failure > sceneIdx && this.IndexSceneOfOption1Failure != ModConsts.NOTSET_SCENE_IDX)
		{
			this.IndexSceneOfOption1Failure--;
		}
		if (this.IndexSceneOfOption2Success > sceneIdx)
		{
			this.IndexSceneOfOption2Success--;
		}
		if (this.IndexSceneOfOption2Failure > sceneIdx && this.IndexSceneOfOption2Failure != ModConsts.NOTSET_SCENE_IDX)
		{
			this.IndexSceneOfOption2Failure--;
		}

		ModController.instance.SetDirtyEventsFlag();
	}

	internal void RenameCharacter(string from, string to)
	{
		foreach(ModScene modScene in (ModScene[]) this.EventScenes)
		{
			modScene.RenameCharacter(from, to);
		}
	}

	/// <summary>
	/// Renames every slot that matches, so an event used by several outcomes is updated in all of
	/// them. The dirty flag is raised only if at least one slot changed.
	/// </summary>
	internal void RenameContinuation(string from, string to)
	{
		bool atLeastOneRenamed = false;
		for(int continuationIdx = 0; continuationIdx < this.continuations.Length; continuationIdx++)
		{
			if(from == this.continuations[continuationIdx])
			{
				this.continuations[continuationIdx] = to;
				atLeastOneRenamed = true;
			}
		}

		if(atLeastOneRenamed == true)
		{
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	/// <summary>
	/// The new restriction array has a single entry, so any other restrictions are dropped along
	/// with the old item.
	/// </summary>
	internal void RenameItem(string from, string to)
	{
		NGameConstants.EEventRestrictionType refType = NGameConstants.EEventRestrictionType.Item;
		// The item is replaced only when the event has a restriction for the old name. Renaming
		// to null or empty removes every restriction.
		bool hasAlreadyRestriction = HasRestriction(refType, from);
        if (hasAlreadyRestriction == true)
		{
			if(String.IsNullOrEmpty(to) == false)
			{
				EventManager.CEventFlow.CEventRestriction restriction = new EventManager.CEventFlow.CEventRestriction(refType, true, to);
				this.EventRestrictions = new EventManager.CEventFlow.CEventRestriction[]{ restriction };
			}
			else
			{
				this.EventRestrictions = null;
			}
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	internal void RenameBackground(string from, string to)
	{
		foreach(ModScene modScene in (ModScene[]) this.EventScenes)
		{
			modScene.RenameBackground(from, to);
		}
	}

	internal void RenameSfx(string from, string to)
	{
		foreach(ModScene modScene in (ModScene[]) this.EventScenes)
		{
			modScene.RenameSfx(from, to);
		}
	}

	internal void RenameMood(string from, string to)
	{
		foreach(ModScene modScene in (ModScene[]) this.EventScenes)
		{
			modScene.RenameMood(from, to);
		}
	}

	internal void RenameOutfit(string from, string to)
	{
		foreach(ModScene modScene in (ModScene[]) this.EventScenes)
		{
			modScene.RenameOutfit(from, to);
		}
	}

	/// <summary>
	/// Only the first argument tag is managed. A missing or empty array is replaced by a
	/// one-element array and always marks the event dirty; otherwise the dirty flag is raised only
	/// when the first tag changes.
	/// </summary>
	internal void SetArgumentTags(string aTags)
	{
		if(this.ArgumentTags == null || this.ArgumentTags.Length == 0)
		{
			this.ArgumentTags = new string[]{ aTags };
			ModController.instance.SetDirtyEventsFlag();
			return;
		}

		string ArgumentTag = this.ArgumentTags[0];
		if(ArgumentTag != aTags)
		{
			this.ArgumentTags[0] = aTags;
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	/// <summary>
	/// Makes every scene from newClosureStartIdx onward a closure scene (no layout, narrator
	/// speaking) and every earlier scene a non-closure scene. Closure scenes inherit the background
	/// of the old closure start, or the generic bright background if there was none.
	/// </summary>
	internal void SetClosureStart(int newClosureStartIdx)
	{
		bool changed = false;

		string closureBackground = "GENERIC_BG_BRIGHT";
		List<ModScene> modScenes = new List<ModScene>((ModScene[])this.EventScenes);
		int oldClosureStartIdx = modScenes.FindIndex(x => x.isClosure == true);

		if(newClosureStartIdx == oldClosureStartIdx)
		{
			return;
		}
		if(0 <= oldClosureStartIdx)
		{
			// The background is read before the loop overwrites it, so the closure look moves with
			// the closure start.
			closureBackground = modScenes[oldClosureStartIdx].backgroundId;
		}

		for(int sceneIdx = 0; sceneIdx < modScenes.Count; sceneIdx++)
		{
			ModScene modScene = modScenes[sceneIdx];
			if(sceneIdx < newClosureStartIdx)
			{
				modScene.isClosure = false;
				// Only scenes that leave the closure range get the generic background back.
				// Example: 5 scenes, old start 3, new start 4: scene 3 stops being closure and
				// gets the generic background, and scene 4 keeps closure with scene 3's old
				// background.
				if(0 <= oldClosureStartIdx && oldClosureStartIdx <= sceneIdx)
				{
					modScene.backgroundId = "GENERIC_BG_BRIGHT";
				}
			} else
			{
				modScene.isClosure = true;
				modScene.SceneLayout = NGameConstants.EEventLayoutType.None;
				modScene.backgroundId = closureBackground;
				modScene.WhoSpeaksNPC = ModTag.TAG_NARRATOR_UPPER;
				changed = true;
			}
		}

		if(changed)
		{
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	/// <summary>
	/// Writes the same event name to all four slots. setDirty is passed on, so a caller can fill
	/// the slots without raising the flag.
	/// </summary>
	internal void SetContinuities(string eventName, bool setDirty = true)
	{
		for(int continuationIdx = 0; continuationIdx < this.continuations.Length; continuationIdx++)
		{
			SetContinuity(continuationIdx, eventName, setDirty);
		}
	}

	internal void SetContinuityOption1Fail(string eventName, bool setDirtyFlag = true)
	{
		int continuationIdx = 0;
		SetContinuity(continuationIdx, eventName, setDirtyFlag);
	}

	internal void SetContinuityOption1Success(string eventName, bool setDirtyFlag = true)
	{
		int continuationIdx = 1;
		SetContinuity(continuationIdx, eventName, setDirtyFlag);
	}

	internal void SetContinuityOption2Fail(string eventName, bool setDirtyFlag = true)
	{
		int continuationIdx = 2;
		SetContinuity(continuationIdx, eventName, setDirtyFlag);
	}

	internal void SetContinuityOption2Success(string eventName, bool setDirtyFlag = true)
	{
		int continuationIdx = 3;
		SetContinuity(continuationIdx, eventName, setDirtyFlag);
	}

	/// <summary>
	/// Sets the background of the first closure scene and every scene after it, raising the dirty
	/// flag only if any of them differed.
	/// </summary>
	internal void SetEndingImage(string endingImage)
	{
		bool changed = false;

		List<ModScene> modScenes = new List<ModScene>((ModScene[])this.EventScenes);
		int newClosureStartIdx = modScenes.FindIndex(x => x.isClosure == true);
		for(int sceneIdx = newClosureStartIdx; sceneIdx < modScenes.Count; sceneIdx++)
		{
			ModScene modScene = modScenes[sceneIdx];
			if(modScene.backgroundId != endingImage)
			{
				modScene.backgroundId = endingImage;
				changed = true;
			}
		}

		if(changed)
		{
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	/// <summary>
	/// ModController is told about the rename while EventName still holds the old name; the
	/// upper-case copy is updated afterwards.
	/// </summary>
	internal void SetEventName(string newEventName)
	{
		if(EventName != newEventName)
		{
			ModController.instance.RenameEvent(EventName, newEventName);
			EventName = newEventName;
			eventNameUpperCase = newEventName.ToUpper();
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	internal void SetEventSubType(EventSubType newSubType)
	{
		if (eventSubType != newSubType)
		{
			eventSubType = newSubType;
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	/// <summary>
	/// Switching to or from Cafeteria removes or adds the failure branches. The second block tests
	/// the old EventType, which is replaced only at the end, and the two blocks never both run
	/// because EventType differs from newType.
	/// </summary>
	internal void SetEventType(NGameConstants.EEventType newType)
	{
		if (EventType != newType)
		{
			// 1. Other Event -> Cafeteria Event. Delete scenes for Option 1 Fail, Option 2 Fail
			if(newType == NGameConstants.EEventType.Cafeteria)
			{
				eventSubType = EventSubType.CafeteriaLovables;
				List<ModScene> newModScenes = new List<ModScene>((ModScene[]) this.EventScenes);

				
				// The tail branch is removed first so the Option 1 Failure range indices are still
				// valid for the second removal. Example: 10 scenes, Option 1 Failure 3, Option 2
				// Success 5, Option 2 Failure 8: scenes 8-9 go, then 3-4, leaving 6 scenes with
				// Option 2 Success at 3.
				int sceneIdx = IndexSceneOfOption2Failure;
				int count = newModScenes.Count - IndexSceneOfOption2Failure;
				newModScenes.RemoveRange(sceneIdx, count);

				sceneIdx = IndexSceneOfOption1Failure;
				count = IndexSceneOfOption2Success - IndexSceneOfOption1Failure;
				newModScenes.RemoveRange(sceneIdx, count);

				this.IndexSceneOfOption1Failure = ModConsts.NOTSET_SCENE_IDX;
				// count still holds the number of Option 1 Failure scenes removed, and only those
				// lay before Option 2 Success.
				this.IndexSceneOfOption2Success = this.IndexSceneOfOption2Success - count;
				this.IndexSceneOfOption2Failure = ModConsts.NOTSET_SCENE_IDX;

				SetContinuityOption1Fail(string.Empty, true);
				SetContinuityOption2Fail(string.Empty, true);

				this.EventScenes = newModScenes.ToArray();
			}

			// 2. Cafeteria Event -> Other Event
			// -> Add scenes for Option 1 Fail, Option 2 Fail
			if(EventType == NGameConstants.EEventType.Cafeteria)
			{
				eventSubType = EventSubType.None;

				// Add Option 2 Failure at the end
				int sceneIdx = EventScenes.Length;
				// Both failure indices are the sentinel here, so InsertSceneAtIndex does not shift
				// them. The index is then set to the appended scene's position.
				InsertSceneAtIndex(sceneIdx, false);
				this.IndexSceneOfOption2Failure = EventScenes.Length - 1;

				// Add Option 1 Failure before Option 2 Success
				sceneIdx = this.IndexSceneOfOption2Success;
				// Inserting at the Option 2 Success start shifts that start and Option 2 Failure
				// up by one. Example: 6 scenes with Option 2 Success 3 give Option 1 Failure 3,
				// Option 2 Success 4, Option 2 Failure 7 and 8 scenes.
				InsertSceneAtIndex(sceneIdx, false);
				this.IndexSceneOfOption1Failure = sceneIdx;
			}
			

			this.EventType = newType;
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	/// <summary>
	/// Does nothing when a restriction for this item already exists; otherwise it replaces all
	/// restrictions with a single Item restriction.
	/// </summary>
	internal void SetItemRestriction(string itemName)
	{
		NGameConstants.EEventRestrictionType refType = NGameConstants.EEventRestrictionType.Item;
		bool hasAlreadyRestriction = HasRestriction(refType, itemName);
		if(hasAlreadyRestriction == false)
		{
			EventManager.CEventFlow.CEventRestriction restriction = new EventManager.CEventFlow.CEventRestriction(refType, true, itemName);
			this.EventRestrictions = new EventManager.CEventFlow.CEventRestriction[]{ restriction };
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	internal void SetLocation(NGameConstants.ESchoolLocation newLocation)
	{
		if(newLocation != Location)
		{
			Location = newLocation;
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	/// <summary>
	/// Stores the name upper-cased in the first slot, creating the array when it is missing or
	/// empty. Only the first entry is managed, and the same rules apply to Option 2 below.
	/// </summary>
	internal void SetLoveOption1(string name)
	{
		string requirement_Option1 = name.ToUpper();
		if(Option1Success_Loves == null || Option1Success_Loves.Length == 0)
		{
			Option1Success_Loves = new string[]{ requirement_Option1 };
			ModController.instance.SetDirtyEventsFlag();
			return;
		}

		string option1_love = Option1Success_Loves[0];
		if(option1_love != requirement_Option1)
		{
			Option1Success_Loves[0] = requirement_Option1;
			ModController.instance.SetDirtyEventsFlag();			
		}
	}

	internal void SetLoveOption2(string name)
	{
		string requirement_Option2 = name.ToUpper();
		if(Option2Success_Loves == null || Option2Success_Loves.Length == 0)
		{
			Option2Success_Loves = new string[]{ requirement_Option2 };
			ModController.instance.SetDirtyEventsFlag();
			return;	
		}

		string option2_love = Option2Success_Loves[0];
		if(option2_love != requirement_Option2)
		{
			Option2Success_Loves[0] = requirement_Option2;
			ModController.instance.SetDirtyEventsFlag();
		}
	}


	/// <summary>
	/// Clearing an already empty state sets no dirty flag.
	/// </summary>
	internal void SetNoItemRestriction()
	{
		if(EventRestrictions != null)
		{
			EventRestrictions = null;
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	internal void SetStatOption1(NGameConstants.EStat estat)
	{
		if(StatRequired_Option1 != estat)
		{
			StatRequired_Option1 = estat;
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	internal void SetStatOption2(NGameConstants.EStat estat)
	{
		if(StatRequired_Option2 != estat)
		{
			StatRequired_Option2 = estat;
			ModController.instance.SetDirtyEventsFlag();
		}
	}

	/// <summary>
	/// Adds at most one summary error per category. The Has* checks skip their own categories for
	/// secret endings or for event types they do not apply to.
	/// </summary>
	internal List<ModError> Validate()
	{
		List<ModError> errors = new List<ModError>();

		if(HasEventSettingsErrors() == true)
		{
			errors.Add(new ModError(EventName, ErrorType.EventSettingsErrors));
		}

		if(HasScenesErrors() == true)
		{
			if(this.isSecretEnding == true)
			{
				errors.Add(new ModError(EventName, ErrorType.EndingScenesErrors));
			}
			else
			{
				errors.Add(new ModError(EventName, ErrorType.EventScenesErrors));
			}
		}

		if(HasEndingRequirementErrors() == true)
		{
			errors.Add(new ModError(EventName, ErrorType.EndingRequirementsErrors));
		}

		if(HasContinuityErrors() == true)
		{
			errors.Add(new ModError(EventName, ErrorType.EventContinuityErrors));
		}

		if(HasReachabilityErrors() == true)
		{
			errors.Add(new ModError(EventName, ErrorType.EventReachabilityErrors));
		}

		return errors;
	}

	/// <summary>
	/// Unlike Validate, the settings errors are returned in detail, for example ItemNotSet, and are
	/// not skipped for secret endings. Reachability is reported with its normal-event error type.
	/// </summary>
	internal List<ModError> ValidateForSettingsMenu()
	{
		List<ModError> errors = ValidateEventSettings();

		if(HasScenesErrors() == true)
		{
			if(this.isSecretEnding == true)
			{
				errors.Add(new ModError(EventName, ErrorType.EndingScenesErrors));
			}
			else
			{
				errors.Add(new ModError(EventName, ErrorType.EventScenesErrors));
			}
		}

		if(HasReachabilityErrors() == true)
		{
			errors.Add(new ModError(EventName, ErrorType.EventReachabilityNormalEventErrors));
		}

		if(HasContinuityErrors() == true)
		{
			errors.Add(new ModError(EventName, ErrorType.EventContinuityErrors));
		}

		if(HasEndingRequirementErrors() == true)
		{
			errors.Add(new ModError(EventName, ErrorType.EndingRequirementsErrors));
		}
		
		return errors;
	}

	internal List<ModError> ValidateEventSettings()
	{
		List<ModError> errors = new List<ModError>();

		if(EventType == NGameConstants.EEventType.Item)
		{
			string itemName = GetItem();
			if(itemName == ModText.NOT_SET)
			{
				ModError error = new ModError(EventName, ErrorType.ItemNotSet);
				errors.Add(error);
			}
		}

		return errors;
	}

	/// <summary>
	/// Item events may continue only into Item events with the same item, as compared by GetItem.
	/// Normal, LoveChoice and Cafeteria events may continue only into Normal events. Other types
	/// accept any target.
	/// </summary>
	internal ErrorType ValidateContinuation(ModEvent continuationEvent)
	{
		if(EventType == NGameConstants.EEventType.Item)
		{
			if(continuationEvent.EventType != NGameConstants.EEventType.Item)
			{
				return ErrorType.ItemEventContinuityToNotItemEvent;
			}
			if(GetItem() != continuationEvent.GetItem())
			{
				return ErrorType.ItemEventContinuityToNotSameItem;
			}
		} else if(EventType == NGameConstants.EEventType.Normal
		|| EventType == NGameConstants.EEventType.LoveChoice
		|| EventType == NGameConstants.EEventType.Cafeteria)
		{
			if(continuationEvent.EventType != NGameConstants.EEventType.Normal)
			{
				return ErrorType.EventContinuityToNotNormalEvent;
			}
		}
		return ErrorType.None;
	}

	/// <summary>
	/// Null or empty slots are skipped. Each error type is reported once even if several slots fail
	/// the same way, so two missing targets give a single EventDoesNotExist.
	/// </summary>
	internal List<ModError> ValidateEventContinuity()
	{
		List<ErrorType> errorTypes = new List<ErrorType>();
		for(int continuationIdx = 0; continuationIdx < this.continuations.Length; continuationIdx++)
		{

			string continuationName = this.continuations[continuationIdx];
			if(string.IsNullOrEmpty(continuationName) == true)
			{
				continue;
			}

			ModEvent continuationEvent = ModController.instance.GetEvent(continuationName);
			ErrorType error = ErrorType.None;
			if(continuationEvent == null)
			{
				error = ErrorType.EventDoesNotExist;
				Debug.Log("Reference to non existing event. From: " + this.EventName + " to: " + continuationName);
			}
			else
			{
				error = ValidateContinuation(continuationEvent);
			}

			if(error != ErrorType.None)
			{
				if(errorTypes.Contains(error) == false)
				{
					errorTypes.Add(error);
				}
			}
		}

		List<ModError> errors = new List<ModError>();
		foreach(ErrorType errorType in errorTypes)
		{
			errors.Add(new ModError(EventName, errorType));
		}

		return errors;
	}

	/// <summary>
	/// Adds to the caller's list. A missing condition counts as both event and character not set.
	/// The outcome check runs only when a required event is set, and "None" counts as unset.
	/// </summary>
	internal void ValidateEndingRequirements(List<ModError> errors)
	{
		ModSEC modSEC = ModController.instance.GetEventCondition(this.EventName);
		if(modSEC == null)
		{
			errors.Add(new ModError(EventName, ErrorType.EndingConditionEventNotSet));
			errors.Add(new ModError(EventName, ErrorType.EndingConditionCharacterNotSet));
		}
		else 
		{
			if(modSEC.requiredEvent == "None" || modSEC.requiredEvent == string.Empty)
			{
				errors.Add(new ModError(EventName, ErrorType.EndingConditionEventNotSet));
			}
			else if(modSEC.IsAnyOptionNeeded() == false)
			{
				errors.Add(new ModError(EventName, ErrorType.EndingConditionNoOutcomes));
			}

			string[] npcs = modSEC.cNpcsChosenForProm;
			if(npcs == null || npcs.Length == 0)
			{
				errors.Add(new ModError(EventName, ErrorType.EndingConditionCharacterNotSet));
			}
		}
	}

	/// <summary>
	/// Adds this scene's errors to the caller's list, which may already hold errors from earlier
	/// scenes.
	/// </summary>
	internal void ValidateScene(int sceneIdx, List<ModError> errors)
	{
		ModScene eachModScene = (ModScene) this.EventScenes[sceneIdx];

		// 1. Validate Scene :: Background, TextBox, PortraitItem, NPCs, SFX
		tmpErrorList.Clear();
		eachModScene.Validate(tmpErrorList);
		for(int errIdx = 0; errIdx < tmpErrorList.Count; errIdx++)
		{
			errors.Add(new ModError(EventName, sceneIdx, tmpErrorList[errIdx]));
		}

		// 2. Closure // Last Scene
		if(IsSecretEnding() == true)
		{
			// For a secret ending, only the last scene is required to be a closure scene.
			bool isLast = (sceneIdx == this.EventScenes.Length-1);
			if(isLast == true
			&& IsSecretEnding() == true
			&& eachModScene.isClosure == false)
			{
				errors.Add(new ModError(EventName, this.EventScenes.Length-1, ErrorType.NoClosureFound));
			}
		}

		List<string> characterNames = eachModScene.GetSceneCharacterNames();
		if(characterNames.Count > 0)
		{
			// Speaker names come from every scene of the event and are upper-cased; Contains
			// compares them case-sensitively with this scene's character names.
			List<string> speakers = GetAllSpeakers();

			List<string> unknownSpeakers = new List<string>(); 
			for(int characterIdx = 0; characterIdx < characterNames.Count; characterIdx++)
			{
				string currentCharacterName = characterNames[characterIdx];
				if(currentCharacterName == ModTag.TAG_UNKNOWN_UPPER)
				{
					continue;
				}
				// 3. No Speaking Character :: <UNKNOWN>
				if(speakers.Contains(currentCharacterName) == false)
				{
					unknownSpeakers.Add(currentCharacterName);
				}

			}
			// One missing speaker gives a singular error with the name. Several give one plural
			// error with a comma-separated list.
			if(unknownSpeakers.Count == 1)
			{
				errors.Add(new ModError(EventName, sceneIdx, ErrorType.NoSpeakingCharacter, unknownSpeakers[0]));
			}
			else if(unknownSpeakers.Count > 1)
			{
				string resultStr = ModHelpers_Strings.GetCommaSeparated(unknownSpeakers);
				errors.Add(new ModError(EventName, sceneIdx, ErrorType.NoSpeakingCharacters, resultStr));
			}
		}

		if(eachModScene.IsOptionScene == true)
		{
			bool isNormal = (EventType == NGameConstants.EEventType.Normal);
			bool isItem = (EventType == NGameConstants.EEventType.Item);
			bool isLoveChoice = (EventType == NGameConstants.EEventType.LoveChoice);
			bool isCafeteria = (EventType == NGameConstants.EEventType.Cafeteria);
			bool isCafLovables = (isCafeteria == true && eventSubType == EventSubType.CafeteriaLovables);
			bool isCafNPCs = (isCafeteria == true && eventSubType == EventSubType.CafeteriaNPCs);
			// 4. Stat Options Are Not Set
			if(isNormal || isLoveChoice || isItem)
			{
				// The two options of Normal, LoveChoice and Item events must require different
				// stats.
				if(StatRequired_Option1 == StatRequired_Option2)
				{
					errors.Add(new ModError(EventName, sceneIdx, ErrorType.SameStats));
				}
			}

			// 5. Love Options Are Not Set For Cafeteria/LoveChoice
			if(isCafLovables || isLoveChoice)
			{
				string choice1 = GetLoveOption1();
				string choice2 = GetLoveOption2();
				if(choice1 == string.Empty)
				{
					errors.Add(new ModError(EventName, sceneIdx, ErrorType.NoLoveChoice1));
				}
				if(choice2 == string.Empty)
				{
					errors.Add(new ModError(EventName, sceneIdx, ErrorType.NoLoveChoice2));
				}
				if(choice1 == choice2
				&& choice1 != string.Empty)
				{
					errors.Add(new ModError(EventName, sceneIdx, ErrorType.SameLoveChoices));
				}

				// Each chosen lovable must appear in some scene of the event, compared in upper
				// case.
				List<string> allParticipants = GetAllParticipants();
				if(choice1 != string.Empty
				&& allParticipants.Contains(choice1.ToUpper()) == false)
				{
					errors.Add(new ModError(EventName, sceneIdx, ErrorType.LoveChoice1DoesNotParticipate));

				}
				if(choice2 != string.Empty
				&& allParticipants.Contains(choice2.ToUpper()) == false)
				{
					errors.Add(new ModError(EventName, sceneIdx, ErrorType.LoveChoice2DoesNotParticipate));
				}
			}

			// The count checks run only while the shared list holds no errors. The counts cover
			// the whole event, not this scene.
			if(isCafeteria
			&& errors.Count == 0) // NO ERRORS YET
			{
				int numOfLovables;
				int numOfMinorNpc;
				GetCharacterCountsInEvent(out numOfLovables, out numOfMinorNpc);
				// Lovables subtype: exactly 2 lovables and at most 1 other NPC. NPCs subtype: 1 or
				// 2 other NPCs and no lovables. Example: 2 lovables and 2 NPCs fails only the NPC
				// limit.
				if(isCafLovables)
				{
					if(numOfMinorNpc > 1)
					{
						errors.Add(new ModError(EventName, sceneIdx, ErrorType.CafeteriaLovablesTooManyNPCs));
					}
					if(numOfLovables < 2)
					{
						errors.Add(new ModError(EventName, sceneIdx, ErrorType.CafeteriaLovablesNotEnoughLovables));
					}
					else if(numOfLovables > 2)
					{
						errors.Add(new ModError(EventName, sceneIdx, ErrorType.CafeteriaLovablesTooManyLovables));
					}
				}
				else if(isCafNPCs)
				{
					if(numOfMinorNpc == 0)
					{
						errors.Add(new ModError(EventName, sceneIdx, ErrorType.CafeteriaNPCsNoNPCs));
					}
					else if(numOfMinorNpc > 2)
					{
						errors.Add(new ModError(EventName, sceneIdx, ErrorType.CafeteriaNPCsTooManyNPCs));
					}
					if(numOfLovables > 0)
					{
						errors.Add(new ModError(EventName, sceneIdx, ErrorType.CafeteriaNPCsTooManyLovables));
					}
				}
			}
		}

	}


	/// <summary>
	/// Each distinct participant counts once, as either lovable or minor NPC, so the two totals add
	/// up to the participant count.
	/// </summary>
	private void GetCharacterCountsInEvent(out int numOfLovables, out int numOfMinorNpc)
	{
		List<string> participants = GetAllParticipants();

		numOfLovables = 0;
		numOfMinorNpc = 0;
		for(int i = 0; i < participants.Count; i++)
		{
			bool isLovable = ModHelpers.IsLovable(participants[i]);
			if(isLovable == true)
			{
				numOfLovables++;
			}
			else 
			{
				numOfMinorNpc++;
			}
		}
	}

	/// <summary>
	/// Distinct upper-cased WhoSpeaksNPC values in the order they first appear.
	/// </summary>
	private List<string> GetAllSpeakers()
	{
		List<string> additionalCharacters = new List<string>();
		for(int sceneIdx = 0; sceneIdx < EventScenes.Length; sceneIdx++)
		{
			string currSpeaker = EventScenes[sceneIdx].WhoSpeaksNPC.ToUpper();
			if(additionalCharacters.Contains(currSpeaker) == false)
			{
				additionalCharacters.Add(currSpeaker);
			}
		}
		return additionalCharacters;
	}

		
	/// <summary>
	/// Distinct upper-cased character names from every scene, leaving out the unknown tag.
	/// </summary>
	private List<string> GetAllParticipants()
	{
		List<string> additionalCharacters = new List<string>();
		for(int sceneIdx = 0; sceneIdx < EventScenes.Length; sceneIdx++)
		{
			ModScene eachModScene = (ModScene) EventScenes[sceneIdx];
			List<string> characterNames = eachModScene.GetSceneCharacterNames();
			for(int characterIdx = 0; characterIdx < characterNames.Count; characterIdx++)
			{
				string currentCharacterName = characterNames[characterIdx].ToUpper();
				if(currentCharacterName == ModTag.TAG_UNKNOWN_UPPER)
				{
					continue;
				}
				if(additionalCharacters.Contains(currentCharacterName) == false)
				{
					additionalCharacters.Add(currentCharacterName);
				}
			}
		}
		return additionalCharacters;
	}

	/// <summary>
	/// Participants are already distinct, so the HashSet only filters; the returned order follows
	/// HashSet enumeration, which is not specified.
	/// </summary>
	internal List<string> GetLovablesInEvent()
	{
		List<string> allCharacters = GetAllParticipants();
		HashSet<string> lovables = new HashSet<string>();
		for (int i = 0; i < allCharacters.Count; i++)
		{
			if(ModHelpers.IsLovable(allCharacters[i]) == true)
			{
				lovables.Add(allCharacters[i]);
			}
		}

		return new List<string>(lovables);
	}
	#endregion PUBLIC

	#region PRIVATE
	/// <summary>
	/// Secret endings are exempt; otherwise any continuity error found by ValidateEventContinuity
	/// counts.
	/// </summary>
	internal bool HasContinuityErrors()
	{
		if(isSecretEnding == true)
		{
			return false;
		}

		List<ModError> errors = ValidateEventContinuity();
		return (0 < errors.Count);
	}

	/// <summary>
	/// Only secret endings have ending requirements; errors go into a local list used only for
	/// counting.
	/// </summary>
	private bool HasEndingRequirementErrors()
	{
		if(this.isSecretEnding == false)
		{
			return false;
		}

		List<ModError> errors = new List<ModError>();
		ValidateEndingRequirements(errors);
		return 0 < errors.Count;
	}

	private bool HasEventSettingsErrors()
	{
		if(isSecretEnding == true)
		{
			return false;
		}

		List<ModError> errors = ValidateEventSettings();
		return (0 < errors.Count);
	}

	/// <summary>
	/// Only non-secret Normal events are checked. A true result means no listed event continues
	/// into this one and no scene has lovables.
	/// </summary>
	private bool HasReachabilityErrors()
	{
		if(this.EventType != NGameConstants.EEventType.Normal
		|| IsSecretEnding() == true)
		{
			return false;
		}

		// A. there are no events containing this event
		List<ModEvent> modEvents = ModController.instance.GetEvents();
		for(int i = 0; i < modEvents.Count; i++)
		{
			// The private overload matches the name against every follow-up slot the event
			// type uses.
			bool hasContinuation = modEvents[i].HasContinuation(EventName);
			if(hasContinuation == true)
			{
				return false;
			}
		}

        // B. has any lovables to start with
        return !HasLovables();
	}


	/// <summary>
	/// True only when one restriction matches both the type and the data string exactly.
	/// </summary>
	private bool HasRestriction(NGameConstants.EEventRestrictionType type, string name)
	{
		bool hasAlreadyRestriction = false;

		if(this.EventRestrictions != null)
		{
			for(int restrictionIdx = 0; restrictionIdx < this.EventRestrictions.Length; restrictionIdx++)
			{ 
				EventManager.CEventFlow.CEventRestriction restriction = this.EventRestrictions[restrictionIdx];
				if(restriction.RestrictionType == type
				&& restriction.RestrictionData == name)
				{
					hasAlreadyRestriction = true;
					break;
				}
			}
		}

		return hasAlreadyRestriction;
	}

	/// <summary>
	/// Stops at the first scene that produces an error, so the result is only a yes or no; a null
	/// scene array counts as no errors.
	/// </summary>
	private bool HasScenesErrors()
	{
		List<ModError> errors = new List<ModError>();
		if(this.EventScenes != null)
		{
			for(int sceneIdx = 0; sceneIdx < this.EventScenes.Length; sceneIdx++)
			{
				ValidateScene(sceneIdx, errors);
				if(0 < errors.Count)
				{ // No more validation.. Time consuming.
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Writes the slot and raises the dirty flag only if the value changed and setDirty is true. An
	/// index outside 0..3 throws.
	/// </summary>
	private void SetContinuity(int idx, string eventName, bool setDirty=true)
	{
		if(this.continuations[idx] != eventName)
		{
			this.continuations[idx] = eventName;
			if(setDirty == true)
			{
				ModController.instance.SetDirtyEventsFlag();
			}
		}
	}

	public void SetContinuityCorrected(bool aValue)
	{
		this.continuityCorrected = aValue;
	}

	public bool IsContinuityCorrected()
	{
		return this.continuityCorrected;
	}
	#endregion PRIVATE
}
