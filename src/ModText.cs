/*
 * Holds the editor's user-facing text as static string fields and turns error codes and file
 * limits into display messages. Most fields are literals that callers read directly. Some are
 * built once, during type initialization, by joining a shared prefix field declared above them,
 * such as VAL_USED_CODENAME or VAL_OK. GetError looks up an ErrorType in a private dictionary, and
 * GetContentImportTitle maps a ContentType to an import dialog title. Each Get...FormatMessage
 * method passes a heading phrase and ModConsts limits to one of two builders, which add one line
 * per positive limit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static and no instance state exists. The fields are not readonly, so assigning
/// one at run time changes it for every later reader. Fields already derived from it keep the text
/// they were built with.
/// </summary>
public static class ModText
{
	// Validation OK
	internal static string MESSAGE_OK = "OK";
	// CONFIRMATION
	// Confirmation messages
	internal static string CONFIRM_BACKGROUND_DELETE = "Are you sure you want to delete this background?";
	internal static string CONFIRM_CHARACTER_DELETE = "Are you sure you want to delete this character?";
	internal static string CONFIRM_EVENT_DELETE = "Are you sure you want to delete this event?";
	internal static string CONFIRM_ENDING_DELETE = "Are you sure you want to delete this ending?";
	internal static string CONFIRM_ITEM_DELETE = "Are you sure you want to delete this item?";
	/// <summary>
	/// The doubled \n puts a blank line between the question and the parenthesised note.
	/// COMPLETED_MOD_DELETE repeats the same local-files note, so edits to one usually belong in
	/// the other.
	/// </summary>
	internal static string CONFIRM_MOD_DELETE = "Are you sure you want to delete this mod?\n\n(This will only delete your local files. You can delete published mods by viting your Workshop Items page in Steam.)";
	internal static string CONFIRM_MOOD_DELETE = "Deleting a mood will delete the image for that mood in each of the outfits.\n\nAre you sure you want to proceed?";
	internal static string CONFIRM_OUTFIT_DELETE = "Deleting an outfit will delete all mood images for that outfit.\n\nAre you sure you want to proceed?";
	internal static string CONFIRM_SCENE_DELETE = "Are you sure you want to delete this scene?";
	internal static string CONFIRM_SFX_DELETE = "Are you sure you want to delete this SFX?";
	internal static string CONFIRM_SPRITE_DELETE = "Are you sure you want to delete this texture?";
	// Change to Cafeteria
	internal static string CONFIRM_CHANGE_TO_CAFETERIA = "Cafeteria events only have success outcomes. By changing to a cafeteria event you will discard any scenes and continuities configured for failure outcomes.\n\nAre you sure you want to proceed?";
	// Leave Scene Editor
	internal static string CONFIRM_SCENEEDIT_TO_CHARACTEREDIT = "Are you sure you want to leave the Scene Editor and go to the Character Editor?";
	internal static string CONFIRM_EVENTSETTINGS_TO_CHARACTEREDIT = "Are you sure you want to leave the Event Settings and go to the Item Editor?";
	internal static string CONFIRM_SCENEEDIT_TO_BACKGROUNDEDIT = "Are you sure you want to leave the Scene Editor and go to the Background Editor?";
	internal static string CONFIRM_SCENEEDIT_TO_SFXEDIT = "Are you sure you want to leave the Scene Editor and go to the Sfx Editor?";
	// Set closure/normal scenes
	internal static string CONFIRM_SET_AS_CLOSURE = "The current scene and all the following ones will be set as closure scenes. Do you want to proceed?\n\n  (Closure scenes share the same background image and do not allow editing layout or speaker)";
	/// <summary>
	/// This is the counterpart of CONFIRM_SET_AS_CLOSURE. Closure applies to the current scene and
	/// those after it, normal to the current scene and those before it.
	/// </summary>
	internal static string CONFIRM_SET_AS_NORMAL = "The current scene and all the previous ones will be set as normal scenes. Do you want to proceed?";

	// COMPLETED
	// Completed create
	internal static string COMPLETED_BACKGROUND_CREATE = "A new background has been created.";
	/// <summary>
	/// Creation notices are plain sentences with no markup. COMPLETED_MOOD_CREATE alone also states
	/// that the new mood is added to all outfits.
	/// </summary>
	internal static string COMPLETED_CHARACTER_CREATE = "A new character has been created.";
	internal static string COMPLETED_ENDING_CREATE = "A new ending has been created.";
	internal static string COMPLETED_EVENT_CREATE = "A new event has been created.";
	internal static string COMPLETED_ITEM_CREATE = "A new item has been created.";
	internal static string COMPLETED_MOD_CREATE = "A new mod has been created.";
	internal static string COMPLETED_MOOD_CREATE = "A new mood has been created and added to all outfits.";
	internal static string COMPLETED_OUTFIT_CREATE = "A new outfit has been created.";
	internal static string COMPLETED_SFX_CREATE = "A new SFX has been created.";
	// Completed delete modal messages
	internal static string COMPLETED_BACKGROUND_DELETE = "Background successfully deleted.";
	internal static string COMPLETED_CHARACTER_DELETE = "Character successfully deleted.";
	internal static string COMPLETED_EVENT_DELETE = "Event successfully deleted.";
	internal static string COMPLETED_ENDING_DELETE = "Ending successfully deleted.";
	internal static string COMPLETED_ITEM_DELETE = "Item successfully deleted.";
	internal static string COMPLETED_MOD_DELETE = "Mod successfully deleted.\n\n(Only local files were deleted. You can delete published mods by viting your Workshop Items page in Steam.)";
	internal static string COMPLETED_SFX_DELETE = "SFX successfully deleted.";
	// Handler titles
	internal static string SELECT_BACKGROUND = "SELECT A BACKGROUND";
	/// <summary>
	/// Handler titles are upper case, unlike the sentence-case import titles returned by
	/// GetContentImportTitle.
	/// </summary>
	internal static string SELECT_CHARACTER = "SELECT A CHARACTER";
	internal static string SELECT_ENDING_IMAGE = "SELECT AN ENDING IMAGE";
	internal static string SELECT_ITEM = "SELECT AN ITEM";

	// FIELD NAME TOOLTIPS
	internal static string BACKGROUND_NAME_TOOLTIP = "Background codename...";
	/// <summary>
	/// Each tooltip ends with an ellipsis and names only the content type, one per kind of codename
	/// field.
	/// </summary>
	internal static string CHARACTER_NAME_TOOLTIP = "Character codename...";
	internal static string EVENT_NAME_TOOLTIP = "Event codename...";
	internal static string ENDING_NAME_TOOLTIP = "Ending codename...";
	internal static string ITEM_NAME_TOOLTIP = "Item codename...";
	internal static string MOD_NAME_TOOLTIP = "Mod codename...";
	internal static string MOOD_NAME_TOOLTIP = "Mood codename...";
	internal static string OUTFIT_NAME_TOOLTIP = "Outfit codename...";
	internal static string SFX_NAME_TOOLTIP = "SFX codename...";

	// CODENAME VALIDATION
	// Empty
	internal static string VAL_BACKGROUND_NAME_EMPTY = "Please input a codename for the background.";

	/// <summary>
	/// There is one empty-codename message per content type, parallel to the *_NAME_REPEATED set
	/// below.
	/// </summary>
	internal static string VAL_CHARACTER_NAME_EMPTY = "Please input a codename for the character.";
	internal static string VAL_EVENT_NAME_EMPTY = "Please input a codename for the event.";
	internal static string VAL_ENDING_NAME_EMPTY = "Please input a codename for the ending.";
	internal static string VAL_ITEM_NAME_EMPTY = "Please input a codename for the item.";
	internal static string VAL_MOD_NAME_EMPTY = "Please input a codename for the mod.";
	internal static string VAL_MOOD_NAME_EMPTY = "Please input a codename for the character mood.";
	internal static string VAL_OUTFIT_NAME_EMPTY = "Please input a codename for the character outfit.";
	internal static string VAL_SFX_NAME_EMPTY = "Please input a codename for the SFX.";

	// Shared codename messages
	internal static string VAL_USED_CODENAME = "This codename is already in use.\n";

	/// <summary>
	/// The numeric-only and reserved-codename messages are shared by all content types and have no
	/// per-type variant.
	/// </summary>
	internal static string VAL_NUMERIC_CODENAME = "This codename contains only numbers.\nPlease input at least a letter/symbol.";
	internal static string VAL_FORBIDDEN_CODENAME = "This codename is reserved.\nPlease input a different codename.";

	// Codename repeated
	internal static string VAL_BACKGROUND_NAME_REPEATED = ModText.VAL_USED_CODENAME + "Please choose another background codename.";

	/// <summary>
	/// Static field initializers run in textual order, so VAL_USED_CODENAME must stay declared
	/// above these lines. If it were moved below, the concatenation would see null, treat it as
	/// empty, and drop the "already in use" line from every message here.
	/// </summary>
	internal static string VAL_CHARACTER_NAME_REPEATED = ModText.VAL_USED_CODENAME + "Please choose another character codename.";
	internal static string VAL_EVENT_NAME_REPEATED = ModText.VAL_USED_CODENAME + "Please choose another event codename.";
	internal static string VAL_ENDING_NAME_REPEATED = ModText.VAL_USED_CODENAME + "Please choose another ending codename.";
	internal static string VAL_ITEM_NAME_REPEATED = ModText.VAL_USED_CODENAME + "Please choose another item codename.";
	internal static string VAL_MOD_NAME_REPEATED = ModText.VAL_USED_CODENAME + " Please choose another mod codename.";
	internal static string VAL_MOOD_NAME_REPEATED = ModText.VAL_USED_CODENAME + "Please choose another character mood codename.";
	internal static string VAL_OUTFIT_NAME_REPEATED = ModText.VAL_USED_CODENAME + "Please choose another character outfit codename.";
	internal static string VAL_SFX_NAME_REPEATED = ModText.VAL_USED_CODENAME + "Please choose another SFX codename.";

	// VALIDATION
	// Validation fail
	internal static string VAL_FAIL = "[c][CD3B5C]VALIDATION FAILED\n\n[-][/c]";

	// Validation OK
	internal static string VAL_OK = "[c][22dd22]VALIDATION OK\n\n[-][/c]";

	/// <summary>
	/// Each failure header ends with \n\n, leaving a blank line before whatever issue text is
	/// appended after it.
	/// </summary>
	internal static string VAL_BACKGROUND_FAIL = "The background contains these issues:\n\n";
	internal static string VAL_CHARACTER_FAIL = "The character contains these issues:\n\n";
	internal static string VAL_EVENT_CONTINUITY_FAIL = "The continuity for this event contains these issues:\n\n";
	internal static string VAL_ENDING_FAIL = "The ending contains these issues:\n\n";
	internal static string VAL_ENDING_REQUIREMENTS_FAIL = "The requirements for this ending contain these issues:\n\n";
	internal static string VAL_EVENT_FAIL = "The event contains these issues:\n\n";
	internal static string VAL_ITEM_FAIL = "The item contains these issues:\n\n";
	internal static string VAL_MOD_FAIL = "The mod contains these issues:\n\n";
	/// <summary>
	/// Unlike the other failure headers, this is a complete sentence with no trailing newlines.
	/// </summary>
	internal static string VAL_PUBLISH_FAIL = "The mod contains validation issues. Please fix them in order to publish.";
	internal static string VAL_SCENE_FAIL = "The scene contains these issues:\n\n";
	internal static string VAL_SFX_FAIL = "The SFX contains these issues:\n\n";

	// Validation OK messages
	internal static string VAL_BACKGROUND_OK = ModText.VAL_OK + "The background is properly configured, congrats!";
	/// <summary>
	/// VAL_OK is concatenated in at type initialization and must be declared above these fields.
	/// For example, VAL_ITEM_OK becomes the VAL_OK heading, two newlines, then the item sentence.
	/// </summary>
	internal static string VAL_CHARACTER_OK = ModText.VAL_OK + "The character is properly configured, congrats!";
	internal static string VAL_EVENT_CONTINUITY_OK = ModText.VAL_OK + "The event continuity is properly configured, congrats!";
	internal static string VAL_ENDING_OK = ModText.VAL_OK + "The ending is properly configured, congrats!";
	internal static string VAL_ENDING_REQUIREMENTS_OK = ModText.VAL_OK + "The requirements for this ending are properly configured, congrats!";
	internal static string VAL_EVENT_OK = ModText.VAL_OK + "The event is properly configured, congrats!";
	internal static string VAL_ITEM_OK = ModText.VAL_OK + "The item is properly configured, congrats!";
	internal static string VAL_MOD_OK = ModText.VAL_OK + "The mod is properly configured, congrats!";
	/// <summary>
	/// Holds the same text as VAL_MOD_OK, built from the same prefix.
	/// </summary>
	internal static string VAL_PUBLISH_OK = ModText.VAL_OK + "The mod is properly configured, congrats!";
	internal static string VAL_SCENE_OK = ModText.VAL_OK + "This scene is properly configured, congrats!";
	internal static string VAL_SFX_OK = ModText.VAL_OK + "This SFX is properly configured, congrats!";

	// MAX AMOUNTS REACHED
	internal static string MAX_NUM_BACKGROUNDS_REACHED = "You have reached the maximum number of backgrounds possible in a mod. Please delete an item to create a new one.";
	/// <summary>
	/// These messages state no numbers, so the actual limits live wherever the counts are checked,
	/// not here.
	/// </summary>
	internal static string MAX_NUM_CHARACTERS_REACHED = "You have reached the maximum number of characters possible in a mod. Please delete a character to create a new one.";
	internal static string MAX_NUM_ENDINGS_REACHED = "You have reached the maximum number of endings possible in a mod. Please delete an ending to create a new one.";
	internal static string MAX_NUM_EVENTS_REACHED = "You have reached the maximum number of events possible in a mod. Please delete an event to create a new one.";
	internal static string MAX_NUM_ITEMS_REACHED = "You have reached the maximum number of items possible in a mod. Please delete an item to create a new one.";
	internal static string MAX_NUM_MODS_REACHED = "You have reached the maximum number of mods possible. Please delete a mod to create a new one.";
	internal static string MAX_NUM_MOODS_REACHED = "You have reached the maximum number of moods for this character. Please delete a mood to create a new one.";
	internal static string MAX_NUM_OUTFITS_REACHED = "You have reached the maximum number of outfits for this character. Please delete an outfit to create a new one.";
	internal static string MAX_NUM_SCENES_REACHED = "You have reached the maximum number of scenes possible in an event. Please delete a scene to create a new one.";
	internal static string MAX_NUM_SFX_REACHED = "You have reached the maximum number of SFX possible in an event. Please delete an SFX to create a new one.";

	// WRONG FORMAT
	internal static string WRONG_FORMAT = "[c][ff0000]WRONG FILE FORMAT\n\n[-][/c]";

	// BUTTONS
	internal static string BUTTON_EDIT = "EDIT";

	// PUBLISH
	public static string MOD_PUBLISH = "PUBLISH MOD";
	/// <summary>
	/// The publish and upload strings are public, while most other fields are internal and visible
	/// only inside the assembly.
	/// </summary>
	public static string MOD_UPDATE = "UPDATE MOD";
	/// <summary>
	/// The trailing newline places whatever is appended after this label on the next line.
	/// </summary>
	public static string MOD_LASTPUBLISH = "LAST PUBLISH TIME:\n";

	// ERROR CODES
	public static string MOD_UPLOAD_INFOMISSING = "INFO MISSING\n\nPlease input a mod title and description in order to upload the mod.";
	/// <summary>
	/// The first two upload messages carry an upper-case heading followed by \n\n and an
	/// explanation. The rest are single sentences, each describing one upload result.
	/// </summary>
	public static string MOD_UPLOAD_STEAMDISABLED = "OPERATION FAILED\n\nCould not connect to Steam.";
	public static string MOD_UPLOAD_OK = "The mod was successfully uploaded.";
	public static string MOD_UPLOAD_FAIL = "The mod failed to upload.";
	/// <summary>
	/// The 16-byte figure is literal text, not read from ModConsts, so changing a size constant
	/// does not update it.
	/// </summary>
	public static string MOD_UPLOAD_INVALID_PARAM = "The preview file is smaller than 16 bytes.";
	public static string MOD_UPLOAD_FILE_NOT_FOUND = "Failed to get the Workshop info for the item, failed to read the preview file or the provided content folder is not valid.";
	public static string MOD_UPLOAD_UGC_LOCKED = "Failed to acquire UGC Lock.";
	/// <summary>
	/// The 1 Megabyte figure is also literal. GetPreviewFormatMessage instead computes its maximum
	/// from ModConsts.PREVIEW_IMG_MAX_WEIGHT, so the two can differ.
	/// </summary>
	public static string MOD_UPLOAD_LIMIT_EXCEEDED = "The preview image is too large, it must be less than 1 Megabyte; or there is not enough space available on the users Steam Cloud.";
	internal static string MOD_CANT_ACTIVATE_GENERIC = "This mod cannot be activated.";
	internal static string MOD_CANT_ACTIVATE_INSTALLING = "This mod canot be activated. Please wait until Steam finishes installing its contents.";
	internal static string MOD_CANT_ACTIVATE_DOWNLOADING = "This mod cannot be activated. Please wait until Steam finishes downloading its contents.";
	/// <summary>
	/// The 500 events/endings count is written into the text. Any change to the activation limit
	/// has to be mirrored here by hand.
	/// </summary>
	internal static string MOD_CANT_ACTIVATE_MAX_EVENTS = "This mod cannot be activated. You can only activate up to 500 events/endings.";

	/// <summary>
	/// These labels end in ": " so a count or list can be concatenated directly after them.
	/// </summary>
	internal static string MOD_LOADING_ENABLED_MODS = "ENABLED MODS: ";
	internal static string MOD_LOADING_ENABLED_EVENTS = "ENABLED EVENTS: ";
	internal static string MOD_ENABLED = "ENABLED";
	internal static string MOD_DISABLED = "DISABLED";
	/// <summary>
	/// These are short status labels alongside ENABLED and DISABLED.
	/// </summary>
	internal static string MOD_OUTDATED = "OUTDATED";

	// NO MOD SUBSCRIPTION
	internal static string NO_MOD_SUBSCRIPTION = "No subscribed mods.\n\nThere's no mods available to import from. Please subscribe to new mods through Steam Workshop.";

	// CONTENT IMPORT
	// Cant import available content
	internal static string CANT_IMPORT_AVAILABLE_BACKGROUND = "Can't import this background.\n\nA background with the same codename already exists in your mod.";
	/// <summary>
	/// Every can't-import message gives the same reason, a codename that already exists in the
	/// current mod, with the reason after a blank line.
	/// </summary>
	internal static string CANT_IMPORT_AVAILABLE_CHARACTER = "Can't import this character.\n\nA character with the same codename already exists in your mod.";
	internal static string CANT_IMPORT_AVAILABLE_ITEM = "Can't import this item.\n\nAn item with the same codename already exists in your mod.";
	internal static string CANT_IMPORT_AVAILABLE_SFX = "Can't import this SFX.\n\nAn SFX with the same codename already exists in your mod.";
	// Import content title
	internal static string IMPORT_SELECT_BACKGROUND = "Select a background to import";
	/// <summary>
	/// GetContentImportTitle returns these titles. Only these four content types have one.
	/// </summary>
	internal static string IMPORT_SELECT_CHARACTER = "Select a character to import";
	internal static string IMPORT_SELECT_ITEMS = "Select an item to import";
	internal static string IMPORT_SELECT_SFX = "Select an SFX to import";
	// Import button
	internal static string IMPORT_BUTTON_IMPORT = "IMPORT";

	internal static string IMPORT_BUTTON_CANTIMPORT = "IMPORT";
	// Completed import modal messages
	internal static string COMPLETED_BACKGROUND_IMPORT = "Background successfully imported.";
	/// <summary>
	/// These import completion notices cover the same four content types as the import titles
	/// above.
	/// </summary>
	internal static string COMPLETED_CHARACTER_IMPORT = "Character successfully imported.";
	internal static string COMPLETED_ITEM_IMPORT = "Item successfully imported.";
	internal static string COMPLETED_SFX_IMPORT = "SFX successfully imported.";

	// CONTENT COMING SOON
	internal static string CONTENT_COMING_SOON = "COMING SOON\n\nSorry, this feature is not available yet. We are working on it and hopefully will be available soon!";

	// No events available
	internal static string NO_EVENTS_CREATED = "No events available.\n\nIn order to set the required event of an ending, please use the 'Event Editor' and create a new event.";
	/// <summary>
	/// This message explains the continuity rule for Item events, matching the ItemEventContinuity
	/// errors in the dictionary below.
	/// </summary>
	internal static string NO_EVENTS_ITEM = "No Item events available with the same required item.\n\nItem events can only continue into other Item events with the same item required.";
	internal static string NO_EVENTS_NORMAL = "No Normal events available.\n\nIn order to assign this event's continuity, please use the 'Event Editor' and create a new event.";

	// NO ITEMS
	internal static string NO_ITEMS_CREATED = "No items available.\n\nIn order to select events of type 'Item' please use the 'Item Editor' and create a custom item.";

	// NOT SET
	internal static string NOT_SET = "[c][CD3B5C]NOT SET[-][/c]";

	// NOT SFX AVAILABLE
	internal static string NO_SFX_CHARACTER = "No SFX available.\nPlease select another character.";
	/// <summary>
	/// There are two no-SFX messages: one when the selected character has none, one when no custom
	/// SFX exists.
	/// </summary>
	internal static string NO_SFX_CUSTOM = "No custom SFX available.\nPlease create a new one using the SFX Editor menu.";

	// PUBLISH REMINDERS
	internal static string PUBLISH_REMINDER = "The mod is properly configured. Do you want to publish it to Steam now?";

	/// <summary>
	/// This is a follow-up to PUBLISH_REMINDER, pointing to the Publish button.
	/// </summary>
	internal static string PUBLISH_REMINDER2 = "Remember that as long as your mod is valid you can publish it anytime by clicking in the Publish button bellow.";

	// VALIDATION MESSAGES
	private static Dictionary<ErrorType, string> errorMessages = new Dictionary<ErrorType, string>
	{
		{ ErrorType.NoClosureFound, "No closure scene found." },
		{ ErrorType.NoSpeaker, "No speaker selected." },
		{ ErrorType.NoText, "No dialog text provided." },
		{ ErrorType.NoTextOption1, "No option A text provided." },
		{ ErrorType.NoTextOption2, "No option B text provided." },
		{ ErrorType.SameLoveChoices, "Love choices A and B are the same." },
		{ ErrorType.NoLoveChoice1, "Love choice A was not selected." },
		{ ErrorType.NoLoveChoice2, "Love choice B was not selected." },
		{ ErrorType.InvalidLayout, "Not all characters are configured." },
		{ ErrorType.SameStats, "Stats A and B are the same." },
		{ ErrorType.NoSpeakingCharacter, "{0} does not speak in the whole event." },
		{ ErrorType.NoSpeakingCharacters, "{0} do not speak in the whole event." },
		{ ErrorType.RepeatedCharacter, "Repeated character in the layout" },
		{ ErrorType.LoveChoice1DoesNotParticipate, "Love choice A does not participate in the event." },
		{ ErrorType.LoveChoice2DoesNotParticipate, "Love choice B does not participate in the event." },
		{ ErrorType.LoveChoice1DoesNotSpeak, "Love choice A does not speak in the whole event." },
		{ ErrorType.LoveChoice2DoesNotSpeak, "Love choice B does not speak in the whole event." },
		{ ErrorType.CafeteriaLovablesNotEnoughLovables, "Not enough lovable participants. Cafeteria events of subtype Lovable must have two lovable participants." },
		{ ErrorType.CafeteriaLovablesTooManyLovables, "Too many lovable participants. Cafeteria events of subtype Lovable must have max two lovable participants." },
		{ ErrorType.CafeteriaLovablesTooManyNPCs, "Too many minor NPC participants. Cafeteria events of subtype Lovable can't have more than one minor NPC participant." },
		{ ErrorType.CafeteriaNPCsTooManyLovables, "Lovable participants. Cafeteria events of subtype Minor NPC can't have lovable participants." },
		{ ErrorType.CafeteriaNPCsNoNPCs, "No minor NPC participants. Cafeteria events of subtype Minor NPC must have at least one minor NPC participant." },
		{ ErrorType.CafeteriaNPCsTooManyNPCs, "Too many minor NPC participants. Cafeteria events of subtype Minor NPC can't have more than two minor NPC participants." },
		{ ErrorType.EventDoesNotExist, "Continuity set to a non-existing event." },
		{ ErrorType.EventContinuityToNotNormalEvent, "Continuity set to wrong type of event. Events of type Normal, Cafeteria or Love Choice must continue into Normal events." },
		{ ErrorType.ItemEventContinuityToNotItemEvent, "Item event continuity into an event that is not of type Item." },
		{ ErrorType.ItemEventContinuityToNotSameItem, "Item event continuity into an item event that requires a different item." },
		{ ErrorType.ItemNotSet, "No item selected." },
		{ ErrorType.CyclicErrors, "Some events are connected in a loop." },
		{ ErrorType.EndingConditionCharacterNotSet, "No character selected." },
		{ ErrorType.EndingConditionEventNotSet, "No previous event selected." },
		{ ErrorType.EndingConditionNoOutcomes, "None of the outcomes selected." },
		{ ErrorType.CharacterMissingTexture, "Outfit/mood texture(s) not configured." },
		{ ErrorType.CharacterMissingSpeakerTexture, "Speak icon texture not configured." },
		{ ErrorType.ItemNoNarrativeName, "No name text provided." },
		{ ErrorType.ItemNoNarrativeDescription, "No description text provided." },
		{ ErrorType.ItemNoBigTexture, "Big icon texture not configured." },
		{ ErrorType.ItemNoSmallTexture, "Small icon texture not configured." },
		{ ErrorType.ItemNoShopkeeperMood, "Shopkeeper mood not configured." },
		{ ErrorType.BackgroundNoTexture, "Background texture not configured." },
		{ ErrorType.SfxNoClip, "Sfx clip not configured." },
		{ ErrorType.NoContents, "The mod has no contents." },
		{ ErrorType.EventContinuityErrors, "Continuity not properly configured." },
		{ ErrorType.EventScenesErrors, "Scenes not properly configured." },
		{ ErrorType.EventReachabilityErrors, "The event can't be reached." },
		{ ErrorType.EventReachabilityNormalEventErrors, "The event can't be reached. Normal events need Lovable characters or be marked as continuation in another event." },
		{ ErrorType.EventSettingsErrors, "Settings not properly configured." },
		{ ErrorType.EndingScenesErrors, "Scenes not properly configured." },
		{ ErrorType.EndingRequirementsErrors, "Requirements not properly configured." },
		{ ErrorType.EventErrors, "Events not properly configured." },
		{ ErrorType.EndingErrors, "Endings not properly configured." },
		{ ErrorType.ItemErrors, "Items not properly configured." },
		{ ErrorType.CharacterErrors, "Characters not properly configured." }
	};

	// WRONG IMAGE FORMAT
	private static string WRONG_BACKGROUND_IMAGE = "Background images must be:";

	/// <summary>
	/// These private phrases reach callers only as the firstPhrase argument of the format builders.
	/// Each ends with a colon because the builder lists the requirements on the lines after it.
	/// </summary>
	private static string WRONG_CHARACTER_ICON_IMAGE = "Character icon images must be:";
	private static string WRONG_CHARACTER_BODY_IMAGE = "Character outfit images must be:";
	private static string WRONG_ITEM_BIG_IMAGE = "Big item images must be:";
	private static string WRONG_ITEM_SML_IMAGE = "Small item images must be:";
	private static string WRONG_PREVIEW_IMAGE = "Mod preview images must be:";
	private static string WRONG_AUDIO_FORMAT = "Audio files must be:";

	/// <summary>
	/// Picks the title for the content-import dialog from four content types.
	/// </summary>
	internal static string GetContentImportTitle(ContentType contentType)
	{
		switch (contentType)
		{
			case ContentType.Backgrounds:
				return ModText.IMPORT_SELECT_BACKGROUND;

			case ContentType.Characters:
				return ModText.IMPORT_SELECT_CHARACTER;

			case ContentType.Items:
				return ModText.IMPORT_SELECT_ITEMS;

			case ContentType.Sfxs:
				return ModText.IMPORT_SELECT_SFX;
		}
		// Any other ContentType value falls through the switch and returns string.Empty rather
		// than throwing.
		return string.Empty;
	}

	/// <summary>
	/// Looks up the sentence for an error code in the private errorMessages dictionary, whose
	/// initializer adds one entry per listed ErrorType. A duplicate key in that initializer would
	/// make Add throw while the class initializes, failing first use of ModText. Entries containing
	/// {0} are returned unformatted, so a caller must still fill in the character names.
	/// </summary>
	internal static string GetError(ErrorType code)
	{
		// ContainsKey guards the indexer, so a code with no entry yields "Unknown error" instead
		// of a KeyNotFoundException.
		if (ModText.errorMessages.ContainsKey(code))
			return ModText.errorMessages[code];
		else
			return "Unknown error";
	}

	internal static string GetBackgroundFormatMessage()
	{
		// The builder takes height before width. Background passes HEIGHT then WIDTH in that
		// order, so swapping the arguments would print each value under the wrong label.
		return GetImageFileFormatMessage(ModText.WRONG_BACKGROUND_IMAGE, ".png", ModConsts.BACKGROUND_IMAGE_HEIGHT, ModConsts.BACKGROUND_IMAGE_WIDTH);
	}

	internal static string GetCharacterIconFormatMessage()
	{
		// Icons are square, so one constant serves as both height and width.
		return GetImageFileFormatMessage(ModText.WRONG_CHARACTER_ICON_IMAGE, ".png", ModConsts.CHARACTER_ICON_IMAGE_SIZE, ModConsts.CHARACTER_ICON_IMAGE_SIZE);
	}

	internal static string GetCharacterBodyFormatMessage()
	{
		return GetImageFileFormatMessage(ModText.WRONG_CHARACTER_BODY_IMAGE, ".png", ModConsts.CHARACTER_BODY_IMAGE_HEIGHT, ModConsts.CHARACTER_BODY_IMAGE_WIDTH);
	}

	internal static string GetItemBigFormatMessage()
	{
		// This is also square. The big and small item messages differ only in their phrase and
		// size constant.
		return GetImageFileFormatMessage(ModText.WRONG_ITEM_BIG_IMAGE, ".png", ModConsts.ITEM_BIG_IMAGE_SIZE, ModConsts.ITEM_BIG_IMAGE_SIZE);
	}

	internal static string GetItemSmallFormatMessage()
	{
		return GetImageFileFormatMessage(ModText.WRONG_ITEM_SML_IMAGE, ".png", ModConsts.ITEM_SML_IMAGE_SIZE, ModConsts.ITEM_SML_IMAGE_SIZE);
	}

	/// <summary>
	/// This is the only image message that passes file-weight limits, so it alone gets min and max
	/// weight lines.
	/// </summary>
	internal static string GetPreviewFormatMessage()
	{
		// 1 MB = 1048576 bytes
		return GetImageFileFormatMessage(ModText.WRONG_PREVIEW_IMAGE, ".png", ModConsts.PREVIEW_IMAGE_SIZE, ModConsts.PREVIEW_IMAGE_SIZE, ModConsts.PREVIEW_IMG_MIN_WEIGHT, ModConsts.PREVIEW_IMG_MAX_WEIGHT);
	}

	/// <summary>
	/// Passing -1 for the minimum weight leaves out the min-weight line, so the SFX message lists
	/// type, duration and maximum weight only.
	/// </summary>
	internal static string GetSfxFormatMessage()
	{
		// 1 MB = 1048576 bytes
		return GetFileAudioFormatMessage(ModText.WRONG_AUDIO_FORMAT, ".wav", ModConsts.MAX_DURATION_SFX, -1, ModConsts.SFX_MAX_WEIGHT);
	}

	/// <summary>
	/// Builds the image-format message: a fixed heading, the caller's phrase, a file-type line, and
	/// then a line for each limit greater than zero. For example, a 1920 height, 1080 width and no
	/// weights yield four lines after the heading: phrase, type, height and width.
	/// </summary>
	internal static string GetImageFileFormatMessage(string firstPhrase, string fileType, int height, int width, int minWeight = -1, int maxWeight = -1)
	{
		// The heading duplicates the text of WRONG_FORMAT but is written inline, so editing
		// WRONG_FORMAT does not change it.
		var message = "[c][ff0000]WRONG FILE FORMAT\n\n[-][/c]";
		message += firstPhrase + "\n";
		message += "  [c][88C7B1]\t- File type:[-][/c] " + fileType + "\n";
		// A zero or negative value, including the -1 defaults, omits the line entirely, so a limit
		// of 0 cannot be displayed.
		if (height > 0)
			message += "  [c][88C7B1]\t- Height:[-][/c] " + height + " px\n";
		if (width > 0)
			message += "  [c][88C7B1]\t- Width:[-][/c] " + width + " px\n";
		// The minimum weight is shown in raw bytes, while the maximum is converted to megabytes
		// below.
		if (minWeight > 0)
			message += "  [c][88C7B1]\t- File min weight:[-][/c] " + minWeight + " bytes\n";
		// The division is in float, so 1048576 prints as 1 and 524288 as 0.5. Non-whole results
		// use the current culture's float formatting when concatenated.
		if (maxWeight > 0)
			message += "  [c][88C7B1]\t- File max weight:[-][/c] " + (maxWeight / 1024f / 1024f) + " Megabytes\n";

		// Every line, including the last, ends with \n, so the message always has a trailing
		// newline.
		return message;
	}

	/// <summary>
	/// This is the audio counterpart of GetImageFileFormatMessage. A duration line replaces height
	/// and width, and the same positive-only rule decides which lines appear.
	/// </summary>
	internal static string GetFileAudioFormatMessage(string firstPhrase, string fileType, float duration, int minWeight = -1, int maxWeight = -1)
	{
		// This heading uses the tag value of VAL_FAIL and NOT_SET, not the one in the image
		// builder and WRONG_FORMAT, so the two kinds of format errors are marked differently.
		var message = "[c][CD3B5C]WRONG FILE FORMAT\n\n[-][/c]";
		message += firstPhrase + "\n";
		message += "  [c][88C7B1]\t- File type:[-][/c] " + fileType + "\n";
		// Duration is a float and is printed as is, followed by "seconds". A zero or negative
		// duration omits the line.
		if (duration > 0)
			message += "  [c][88C7B1]\t- Max duration:[-][/c] " + duration + " seconds\n";
		if (minWeight > 0)
			message += "  [c][88C7B1]\t- File min weight:[-][/c] " + minWeight + " bytes\n";
		// The same conversion as the image builder applies: bytes divided by 1024 twice. An
		// SFX_MAX_WEIGHT of 2097152 prints as 2 Megabytes.
		if (maxWeight > 0)
			message += "  [c][88C7B1]\t- File max weight:[-][/c] " + (maxWeight / 1024f / 1024f) + " Megabytes\n";
		// Weight lines are conditional, so the message always holds at least the heading, phrase
		// and file-type lines.
		return message;
	}
}
