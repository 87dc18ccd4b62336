/// <summary>
/// Defines the tag strings that mark fields in mod text and the default words used when a value is
/// missing. Most action tags begin with "&gt;", but the option tags do not. Because PFX_OPTP
/// ("OPTION") is the start of "OPTION1_FAIL" and the other option tags, a prefix test against it
/// also matches those, so its order among the checks matters. Entries from HYP onward are static
/// fields rather than const, so they can be reassigned at run time and can't be used in const
/// expressions. Several come as lower/upper pairs, such as "none"/"NONE", for case-sensitive
/// comparisons.
/// </summary>
public static class ModTag
{
	// Action tags
	internal const string PFX_NAME = ">>>";
	
	internal const string PFX_ATGS = ">argument_tags";
	internal const string PFX_BCKG = ">background_forced";
	internal const string PFX_CONT = ">continuity_self";
	internal const string PFX_SCEV = ">event";
	internal const string PFX_EVTP = ">event_type";
	internal const string PFX_LCTP = ">location";
	internal const string PFX_LYTP = ">layout";
	internal const string PFX_OFTP = ">outfit";
	internal const string PFX_LVTP = ">love";
	internal const string PFX_NPCT = ">npc";
	internal const string PFX_SETP = ">secretending_picture";
	internal const string PFX_CHTP = "CHOICE_OPTION";
	internal const string PFX_OPF1 = "OPTION1_FAIL";
	internal const string PFX_OPF2 = "OPTION2_FAIL";
	internal const string PFX_OPS1 = "OPTION1_SUCCESS";
	internal const string PFX_OPS2 = "OPTION2_SUCCESS";
	internal const string PFX_OPTP = "OPTION";
	internal const string PFX_RSTR = ">restriction";
	internal const string PFX_VSFX = ">voice_sfx";
	
	// Free categories
	internal const string TEXT_NOT_SET = "[TEXT_NOT_SET]";
	
	// Keywords
	internal const string KYW_ITEM = "item";
	
	internal const string KYW_BCKG_EVENT_DFLT = "NORMAL";
	internal const string KYW_BCKG_ENDING_DFLT = "GENERIC_BG_BRIGHT";
	
	// Default values
	internal static string HYP = "-";
	internal static string TAB = "\t";
	internal static string SEP = ",";
	
	internal static string TAG_NARRATOR_LOWER = "narrator";
	internal static string TAG_NARRATOR_UPPER = "NARRATOR";
	
	internal static string TAG_NONE_LOWER = "none";
	internal static string TAG_NONE_UPPER = "NONE";
	
	internal static string TAG_UNKNOWN_LOWER = "unknown";
	internal static string TAG_UNKNOWN_UPPER = "UNKNOWN";
	
	internal static string TAG_DEFAULTMOOD = "default";
	internal static string TAG_DEFAULTOUTFIT = "00";
	internal static string TAG_AUTOOUTFIT = "normal";
	
	internal static string PFX_EVENTNAME = "9999: ";
	
	internal static string PFX_SECRETENDING = "secretending";
	
	internal static string SHOPKEEPER_MOOD_BORED = "bored";
	internal static string SHOPKEEPER_MOOD_DISGUST = "disgust";
	internal static string SHOPKEEPER_MOOD_HELLO = "hello";
	internal static string SHOPKEEPER_MOOD_ORLY = "orly";
}
