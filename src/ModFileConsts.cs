/// <summary>
/// Names the file extensions, the fixed file names inside a mod and the folder names and name
/// prefixes used to find mod content. Most file names are joined at compile time from a base name
/// and an extension constant; for example FILENAME_ITEM becomes "item.tsv" and
/// FILENAME_ITEM_IMAGE_BIG becomes "item.png". Changing EXT_TSV therefore renames every table file
/// at once. FILENAME_WID is the one file name written out in full.
/// </summary>
public class ModFileConsts
{
	// File extensions
	internal const string EXT_MODTOOL_DESC = ".mpmtd";
	internal const string EXT_IMAGE = ".png";
	internal const string EXT_SOUND = ".wav";
	internal const string EXT_TSV = ".tsv";
	
	// Relative file names
	internal const string FILENAME_DEFAULT_PREVIEW = "preview" + EXT_IMAGE;
	internal const string FILENAME_CHARACTER = "character" + EXT_TSV;
	internal const string FILENAME_EVENTS = "events" + EXT_TSV;
	internal const string FILENAME_ITEM = "item" + EXT_TSV;
	internal const string FILENAME_ITEM_IMAGE_BIG = "item" + EXT_IMAGE;
	internal const string FILENAME_ITEM_IMAGE_SMALL = "item_small" + EXT_IMAGE;
	internal const string FILENAME_SEC = "secret_endings_conditions" + EXT_TSV;
	internal const string FILENAME_WID = "mods.mpd";
	
	// Relative folder names
	internal const string FOLDER_BACKGROUNDS = "backgrounds";
	internal const string FOLDER_CHARACTERS = "characters";
	internal const string FOLDER_ITEMS = "items";
	internal const string FOLDER_SOUNDS = "sounds";
	internal const string FOLDER_MODS = "Mods";
	
	// Naming prefixes
	internal const string PFX_FILENAME_CHARACTER = "npc_";
	internal const string PFX_FILENAME_SPEAKER = "icon_npc_";
}
