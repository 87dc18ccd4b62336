/*
 * Holds the fixed lists and limits shared by the mod tooling: sets of known character and
 * background names, mood names that are excluded, caps on how many entities and how long names and
 * texts may be, image sizes and size bounds, and web address prefixes. Every member is static, so
 * all code reads the same values without creating an instance. The sets use the default string
 * comparer, so lookups are case-sensitive.
 */
using System.Collections.Generic;




/////////////////////////////
// COMMON CONSTANT VALUES ///
/////////////////////////////
public static class ModConsts
{
	// Assorted constants
	internal static HashSet<string> LOVABLE_CHARACTERS =
		new HashSet<string>() { "POLLY", "VERA", "LIAM", "DAMIEN", "SCOTT", "MIRANDA", "ZOE", "CALCULESTER" };
	
	/// <summary>
	/// Every name here is also in GAME_CHARACTERS, so a name found in this set also passes a
	/// GAME_CHARACTERS check.
	/// </summary>
	internal static HashSet<string> LARGE_CHARACTERS =
		new HashSet<string>() { "COACH", "COVEN", "WOLFPACK", "DAHLIA", "CULT" };
	
	/// <summary>
	/// Holds 34 upper-case names. Because the comparer is case-sensitive, "polly" misses while
	/// "POLLY" hits, so callers must upper-case input before the lookup.
	/// </summary>
	internal static HashSet<string> GAME_CHARACTERS = new HashSet<string>()
	{
		"NARRATOR",
		"POLLY",
		"VERA",
		"LIAM",
		"DAMIEN",
		"SCOTT",
		"MIRANDA",
		"ZOE",
		"CALCULESTER",
		"SHOPKEEPER",
		"COACH",
		"COVEN",
		"HUNTER",
		"PRINCE",
		"WOLFPACK",
		"BLOBERT",
		"FIRSTCALCULESTER",
		"FAITH",
		"HOPE",
		"JOY",
		"COUPLE",
		"LEONARD",
		"DAHLIA",
		"DMITRI",
		"CULT",
		"FELLOWSTUDENT",
		"PHEEL",
		"BELLANDA",
		"NORAH",
		"EVILFAITH",
		"OLDHOPE1",
		"OLDHOPE2",
		"OLDHOPE3",
		"NARRATORBODY"
	};
	
	/// <summary>
	/// Holds 20 upper-case names. ModTag.KYW_BCKG_ENDING_DFLT is "GENERIC_BG_BRIGHT", which is one
	/// of them.
	/// </summary>
	internal static HashSet<string> GAME_BACKGROUNDS = new HashSet<string>()
	{
		"BATHROOMS",
		"CLASS",
		"GYM",
		"AUDITORIUM",
		"OUTDOORS",
		"LIBRARY",
		"CAFETERIA",
		"GENERIC_BG_BRIGHT",
		"GENERIC_BG_DARK",
		"FAILURE_BG",
		"CALCOTS",
		"CORREFOCS",
		"CASTELLERS",
		"ACTUAL_FOREST",
		"NOTEBOOK",
		"HOPE_MEMORY",
		"HOPE_GROUP",
		"HOPE_DEATHS",
		"FOURTHWALL_BLACKOUT",
		"SUCCESS"
	};
	
	/// <summary>
	/// The entries are lower-case and start with "npc_", the same prefix as
	/// ModFileConsts.PFX_FILENAME_CHARACTER. This differs from the upper-case sets above.
	/// </summary>
	internal static HashSet<string> FORBIDDEN_CHARACTERS_MOODS = new HashSet<string>()
	{
		"npc_liam_00_raisehand",
		"npc_liam_00_liamback",
		"npc_dmitri_00_kawaiisad",
		"npc_dmitri_00_kawaiismile"
	};

	/// <summary>
	/// It is far above MAX_NUM_SCENES (200), so it can't be confused with any index from 0 to 199.
	/// </summary>
	internal const int NOTSET_SCENE_IDX = 9999;
	
	internal const double REMINDER_COOLDOWN = 30.0;
	
	// Column counts
	internal const int ONE_ELEM = 1;
	internal const int TWO_ELEMS = 2;
	internal const int THREE_ELEMS = 3;
	internal const int FOUR_ELEMS = 4;
	internal const int FIVE_ELEMS = 5;
	
	// Limits on entity numbers
	internal const int MAX_NUM_BACKGROUNDS = 50;
	internal const int MAX_NUM_CHARACTERS = 30;
	internal const int MAX_NUM_ENDINGS = 50;
	internal const int MAX_NUM_EVENTS = 450;
	internal const int MAX_NUM_ITEMS = 20;
	internal const int MAX_NUM_MODS = 50;
	internal const int MAX_NUM_MOODS = 20;
	internal const int MAX_NUM_OUTFITS = 15;
	internal const int MAX_NUM_SCENES = 200;
	internal const int MAX_NUM_SFXS = 100;
	
	// Limits on string lengths
	internal const int MAX_LENGTH_DIALOG = 440;
	/// <summary>
	/// The option limit is exactly half the dialog limit of 440.
	/// </summary>
	internal const int MAX_LENGTH_OPTION = 220;
	internal const int MAX_LENGTH_ITEM_NARRATIVE_DESCRIPTION = 200;
	internal const int MAX_LENGTH_ITEM_NARRATIVE_NAME = 50;
	
	/// <summary>
	/// Each per-kind limit below is a separate constant that happens to equal 16. Changing this one
	/// does not change them.
	/// </summary>
	internal const int MAX_NAME_GENERIC				= 16;
	
	internal const int MAX_NAME_LENGTH_BACKGROUND = 16;
	internal const int MAX_NAME_LENGTH_CHARACTER	= 16;
	internal const int MAX_NAME_LENGTH_ENDING		= 16;
	internal const int MAX_NAME_LENGTH_EVENT		= 16;
	internal const int MAX_NAME_LENGTH_ITEM			= 16;
	internal const int MAX_NAME_LENGTH_MOD			= 16;
	internal const int MAX_NAME_LENGTH_MOOD			= 16;
	internal const int MAX_NAME_LENGTH_OUTFIT		= 16;
	internal const int MAX_NAME_LENGTH_SFX			= 16;
	
	// Other fundamental constants
	internal const float MAX_DURATION_SFX = 4.0F;
	
	/// <summary>
	/// Background images are close to square (1276 by 1076), while character bodies below are tall
	/// and narrow (568 by 1080).
	/// </summary>
	internal const int BACKGROUND_IMAGE_WIDTH = 1276;
	internal const int BACKGROUND_IMAGE_HEIGHT = 1076;

	internal const int CHARACTER_ICON_IMAGE_SIZE = 512;     
	internal const int CHARACTER_BODY_IMAGE_WIDTH = 568;
	internal const int CHARACTER_BODY_IMAGE_HEIGHT = 1080;

	/// <summary>
	/// The big item image is twice the side of the small one (600 against 300).
	/// </summary>
	internal const int ITEM_BIG_IMAGE_SIZE = 600;
	internal const int ITEM_SML_IMAGE_SIZE = 300;
	
	internal const int PREVIEW_IMAGE_SIZE = -1;
	
	internal const int IMAGE_MIN_WEIGHT = -1;
	internal const int IMAGE_MAX_WEIGHT = -1;
	internal const int PREVIEW_IMG_MIN_WEIGHT = 16;
	/// <summary>
	/// 1024 * 1024 is evaluated at compile time to 1,048,576, the same upper bound as
	/// SFX_MAX_WEIGHT.
	/// </summary>
	internal const int PREVIEW_IMG_MAX_WEIGHT = 1024 * 1024;
	
	internal const int SFX_MAX_WEIGHT = 1024 * 1024;
	/// <summary>
	/// Evaluated at compile time from MAX_NUM_EVENTS, currently 450 + 50 = 500, so raising
	/// MAX_NUM_EVENTS raises this too.
	/// </summary>
	internal const int MAX_NUM_ACTIVEEVENTS = ModConsts.MAX_NUM_EVENTS + 50;
	internal const int MAX_NUM_ACTIVEMODS = 99;
	
	// Dummy data
	internal const string TEMP_WORKSHOP_DESC =
		"Lorem ipsum dolor sit amet consectetur dick cum adipiscing elit, urna consequat felis vehicula class ultricies mollis dictumst, aenean non a in donec nulla. Phasellus ante pellentesque erat cum risus consequat imperdiet aliquam, integer placerat et turpis mi eros nec lobortis taciti, vehicula nisl litora tellus ligula porttitor metus. ";
	
	// Website addresses
	internal const string URL_WORKSHOP = "http://steamcommunity.com/app/743450/workshop/";
	/// <summary>
	/// Item and legal-agreement constants hold the same string, but they are separate constants, so
	/// editing one leaves the other unchanged.
	/// </summary>
	internal const string URL_WORKSHOP_ITEM = "steam://url/CommunityFilePage/";
	internal const string URL_WORKSHOP_LEGAL_AGREEMENT = "steam://url/CommunityFilePage/";
}
