/*
 * Holds, for the GalleryManager component, one array of image paths per character plus a time
 * value of 0.1, and declares no methods, so everything here is data that the class's members read.
 * Each path is relative, has no file extension and follows
 * Illustrations/NPCs/<Name>/<NN>/npc_<name>_<NN>_<expression>, where the two-digit folder number
 * appears twice and the two copies match. Within an array the paths come in blocks, one per
 * folder, and each block repeats the same expression list in the same order. An entry therefore
 * sits at blockPosition * expressionsPerBlock + expressionIndex. Every array starts with its
 * default image at index 0, and lengths run from 3 to 88 entries.
 */
using UnityEngine;


public partial class GalleryManager : MonoBehaviour {
	/// <summary>
	/// A per-instance float set to 0.1 that no line here reads or changes. It is private and has no
	/// SerializeField attribute, so Unity does not serialize it and the Inspector cannot override
	/// it; only this initialiser or a later assignment sets its value. It is neither const nor
	/// readonly, so any member of the class may reassign it at run time.
	/// </summary>
	float mAnim_TimeStep = .1f;
  
  
  
	/// <summary>
	/// Damien's paths: 8 folders (00 to 07) times 7 expressions (default, smirk, scary, danger,
	/// angry, surprised, blush) gives 56 entries, indices 0 to 55. Every folder from 00 to 07
	/// appears, so block position equals folder number and index = folder * 7 + expression; for
	/// example, index 30 is 30 / 7 = 4 remainder 2, which is folder 04, scary. Inserting or
	/// removing an expression in one block shifts every later index, so each block must keep the
	/// same seven suffixes in the same order. Reading index 56 or above throws
	/// IndexOutOfRangeException.
	/// </summary>
	private string[] mDamienVariations = {
    "Illustrations/NPCs/Damien/00/npc_damien_00_default",
    "Illustrations/NPCs/Damien/00/npc_damien_00_smirk",
    "Illustrations/NPCs/Damien/00/npc_damien_00_scary",
    "Illustrations/NPCs/Damien/00/npc_damien_00_danger",
    "Illustrations/NPCs/Damien/00/npc_damien_00_angry",
    "Illustrations/NPCs/Damien/00/npc_damien_00_surprised",
    "Illustrations/NPCs/Damien/00/npc_damien_00_blush",
    "Illustrations/NPCs/Damien/01/npc_damien_01_default",
    "Illustrations/NPCs/Damien/01/npc_damien_01_smirk",
    "Illustrations/NPCs/Damien/01/npc_damien_01_scary",
    "Illustrations/NPCs/Damien/01/npc_damien_01_danger",
    "Illustrations/NPCs/Damien/01/npc_damien_01_angry",
    "Illustrations/NPCs/Damien/01/npc_damien_01_surprised",
    "Illustrations/NPCs/Damien/01/npc_damien_01_blush",
    "Illustrations/NPCs/Damien/02/npc_damien_02_default",
    "Illustrations/NPCs/Damien/02/npc_damien_02_smirk",
    "Illustrations/NPCs/Damien/02/npc_damien_02_scary",
    "Illustrations/NPCs/Damien/02/npc_damien_02_danger",
    "Illustrations/NPCs/Damien/02/npc_damien_02_angry",
    "Illustrations/NPCs/Damien/02/npc_damien_02_surprised",
    "Illustrations/NPCs/Damien/02/npc_damien_02_blush",
    "Illustrations/NPCs/Damien/03/npc_damien_03_default",
    "Illustrations/NPCs/Damien/03/npc_damien_03_smirk",
    "Illustrations/NPCs/Damien/03/npc_damien_03_scary",
    "Illustrations/NPCs/Damien/03/npc_damien_03_danger",
    "Illustrations/NPCs/Damien/03/npc_damien_03_angry",
    "Illustrations/NPCs/Damien/03/npc_damien_03_surprised",
    "Illustrations/NPCs/Damien/03/npc_damien_03_blush",
    "Illustrations/NPCs/Damien/04/npc_damien_04_default",
    "Illustrations/NPCs/Damien/04/npc_damien_04_smirk",
    "Illustrations/NPCs/Damien/04/npc_damien_04_scary",
    "Illustrations/NPCs/Damien/04/npc_damien_04_danger",
    "Illustrations/NPCs/Damien/04/npc_damien_04_angry",
    "Illustrations/NPCs/Damien/04/npc_damien_04_surprised",
    "Illustrations/NPCs/Damien/04/npc_damien_04_blush",
    "Illustrations/NPCs/Damien/05/npc_damien_05_default",
    "Illustrations/NPCs/Damien/05/npc_damien_05_smirk",
    "Illustrations/NPCs/Damien/05/npc_damien_05_scary",
    "Illustrations/NPCs/Damien/05/npc_damien_05_danger",
    "Illustrations/NPCs/Damien/05/npc_damien_05_angry",
    "Illustrations/NPCs/Damien/05/npc_damien_05_surprised",
    "Illustrations/NPCs/Damien/05/npc_damien_05_blush",
    "Illustrations/NPCs/Damien/06/npc_damien_06_default",
    "Illustrations/NPCs/Damien/06/npc_damien_06_smirk",
    "Illustrations/NPCs/Damien/06/npc_damien_06_scary",
    "Illustrations/NPCs/Damien/06/npc_damien_06_danger",
    "Illustrations/NPCs/Damien/06/npc_damien_06_angry",
    "Illustrations/NPCs/Damien/06/npc_damien_06_surprised",
    "Illustrations/NPCs/Damien/06/npc_damien_06_blush",
    "Illustrations/NPCs/Damien/07/npc_damien_07_default",
    "Illustrations/NPCs/Damien/07/npc_damien_07_smirk",
    "Illustrations/NPCs/Damien/07/npc_damien_07_scary",
    "Illustrations/NPCs/Damien/07/npc_damien_07_danger",
    "Illustrations/NPCs/Damien/07/npc_damien_07_angry",
    "Illustrations/NPCs/Damien/07/npc_damien_07_surprised",
    "Illustrations/NPCs/Damien/07/npc_damien_07_blush"
	};


	/// <summary>
	/// Liam's paths: 8 folders times 8 expressions (default, smile, bored, eyeroll, disgust,
	/// glasses, surprised, blush) gives 64 entries. The stride here is 8, not Damien's 7, so an
	/// expression position worked out for one character does not carry over to another. For
	/// example, index 21 is 21 / 8 = 2 remainder 5, which is folder 02, glasses. The last entry,
	/// index 63, is folder 07, blush. The glasses suffix occurs in no other array here.
	/// </summary>
	private string[] mLiamVariations = {
    "Illustrations/NPCs/Liam/00/npc_liam_00_default",
    "Illustrations/NPCs/Liam/00/npc_liam_00_smile",
    "Illustrations/NPCs/Liam/00/npc_liam_00_bored",
    "Illustrations/NPCs/Liam/00/npc_liam_00_eyeroll",
    "Illustrations/NPCs/Liam/00/npc_liam_00_disgust",
    "Illustrations/NPCs/Liam/00/npc_liam_00_glasses",
    "Illustrations/NPCs/Liam/00/npc_liam_00_surprised",
    "Illustrations/NPCs/Liam/00/npc_liam_00_blush",
    "Illustrations/NPCs/Liam/01/npc_liam_01_default",
    "Illustrations/NPCs/Liam/01/npc_liam_01_smile",
    "Illustrations/NPCs/Liam/01/npc_liam_01_bored",
    "Illustrations/NPCs/Liam/01/npc_liam_01_eyeroll",
    "Illustrations/NPCs/Liam/01/npc_liam_01_disgust",
    "Illustrations/NPCs/Liam/01/npc_liam_01_glasses",
    "Illustrations/NPCs/Liam/01/npc_liam_01_surprised",
    "Illustrations/NPCs/Liam/01/npc_liam_01_blush",
    "Illustrations/NPCs/Liam/02/npc_liam_02_default",
    "Illustrations/NPCs/Liam/02/npc_liam_02_smile",
    "Illustrations/NPCs/Liam/02/npc_liam_02_bored",
    "Illustrations/NPCs/Liam/02/npc_liam_02_eyeroll",
    "Illustrations/NPCs/Liam/02/npc_liam_02_disgust",
    "Illustrations/NPCs/Liam/02/npc_liam_02_glasses",
    "Illustrations/NPCs/Liam/02/npc_liam_02_surprised",
    "Illustrations/NPCs/Liam/02/npc_liam_02_blush",
    "Illustrations/NPCs/Liam/03/npc_liam_03_default",
    "Illustrations/NPCs/Liam/03/npc_liam_03_smile",
    "Illustrations/NPCs/Liam/03/npc_liam_03_bored",
    "Illustrations/NPCs/Liam/03/npc_liam_03_eyeroll",
    "Illustrations/NPCs/Liam/03/npc_liam_03_disgust",
    "Illustrations/NPCs/Liam/03/npc_liam_03_glasses",
    "Illustrations/NPCs/Liam/03/npc_liam_03_surprised",
    "Illustrations/NPCs/Liam/03/npc_liam_03_blush",
    "Illustrations/NPCs/Liam/04/npc_liam_04_default",
    "Illustrations/NPCs/Liam/04/npc_liam_04_smile",
    "Illustrations/NPCs/Liam/04/npc_liam_04_bored",
    "Illustrations/NPCs/Liam/04/npc_liam_04_eyeroll",
    "Illustrations/NPCs/Liam/04/npc_liam_04_disgust",
    "Illustrations/NPCs/Liam/04/npc_liam_04_glasses",
    "Illustrations/NPCs/Liam/04/npc_liam_04_surprised",
    "Illustrations/NPCs/Liam/04/npc_liam_04_blush",
    "Illustrations/NPCs/Liam/05/npc_liam_05_default",
    "Illustrations/NPCs/Liam/05/npc_liam_05_smile",
    "Illustrations/NPCs/Liam/05/npc_liam_05_bored",
    "Illustrations/NPCs/Liam/05/npc_liam_05_eyeroll",
    "Illustrations/NPCs/Liam/05/npc_liam_05_disgust",
    "Illustrations/NPCs/Liam/05/npc_liam_05_glasses",
    "Illustrations/NPCs/Liam/05/npc_liam_05_surprised",
    "Illustrations/NPCs/Liam/05/npc_liam_05_blush",
    "Illustrations/NPCs/Liam/06/npc_liam_06_default",
    "Illustrations/NPCs/Liam/06/npc_liam_06_smile",
    "Illustrations/NPCs/Liam/06/npc_liam_06_bored",
    "Illustrations/NPCs/Liam/06/npc_liam_06_eyeroll",
    "Illustrations/NPCs/Liam/06/npc_liam_06_disgust",
    "Illustrations/NPCs/Liam/06/npc_liam_06_glasses",
    "Illustrations/NPCs/Liam/06/npc_liam_06_surprised",
    "Illustrations/NPCs/Liam/06/npc_liam_06_blush",
    "Illustrations/NPCs/Liam/07/npc_liam_07_default",
    "Illustrations/NPCs/Liam/07/npc_liam_07_smile",
    "Illustrations/NPCs/Liam/07/npc_liam_07_bored",
    "Illustrations/NPCs/Liam/07/npc_liam_07_eyeroll",
    "Illustrations/NPCs/Liam/07/npc_liam_07_disgust",
    "Illustrations/NPCs/Liam/07/npc_liam_07_glasses",
    "Illustrations/NPCs/Liam/07/npc_liam_07_surprised",
    "Illustrations/NPCs/Liam/07/npc_liam_07_blush"
	};


	/// <summary>
	/// Miranda's paths: 8 folders times 11 expressions gives 88 entries, the longest array here.
	/// blushA and blushB are two separate entries, which is why the stride is 11 rather than 10.
	/// For example, index 45 is 45 / 11 = 4 remainder 1, which is folder 04, kawaii. The final
	/// index, 87 = 7 * 11 + 10, is folder 07, blushB. Adding a third blush variant to one folder
	/// only would shift every later entry by one and break the stride for all later folders.
	/// </summary>
	private string[] mMirandaVariations = {
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_default",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_kawaii",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_sing",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_winky",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_thinking",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_surprised",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_angry",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_fear",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_evil",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_blushA",
    "Illustrations/NPCs/Miranda/00/npc_miranda_00_blushB",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_default",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_kawaii",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_sing",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_winky",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_thinking",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_surprised",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_angry",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_fear",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_evil",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_blushA",
    "Illustrations/NPCs/Miranda/01/npc_miranda_01_blushB",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_default",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_kawaii",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_sing",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_winky",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_thinking",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_surprised",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_angry",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_fear",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_evil",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_blushA",
    "Illustrations/NPCs/Miranda/02/npc_miranda_02_blushB",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_default",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_kawaii",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_sing",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_winky",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_thinking",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_surprised",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_angry",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_fear",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_evil",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_blushA",
    "Illustrations/NPCs/Miranda/03/npc_miranda_03_blushB",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_default",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_kawaii",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_sing",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_winky",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_thinking",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_surprised",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_angry",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_fear",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_evil",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_blushA",
    "Illustrations/NPCs/Miranda/04/npc_miranda_04_blushB",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_default",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_kawaii",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_sing",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_winky",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_thinking",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_surprised",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_angry",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_fear",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_evil",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_blushA",
    "Illustrations/NPCs/Miranda/05/npc_miranda_05_blushB",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_default",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_kawaii",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_sing",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_winky",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_thinking",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_surprised",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_angry",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_fear",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_evil",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_blushA",
    "Illustrations/NPCs/Miranda/06/npc_miranda_06_blushB",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_default",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_kawaii",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_sing",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_winky",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_thinking",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_surprised",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_angry",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_fear",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_evil",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_blushA",
    "Illustrations/NPCs/Miranda/07/npc_miranda_07_blushB"
	};


	/// <summary>
	/// Polly's paths: 8 folders times 10 expressions (default, happy, winky, eyebrows, bummed,
	/// bored, surprised, angry, mad, determined) gives 80 entries. angry and mad are distinct
	/// adjacent entries at positions 7 and 8 of each block. For example, index 57 is 57 / 10 = 5
	/// remainder 7, which is folder 05, angry, and index 58 is folder 05, mad.
	/// </summary>
	private string[] mPollyVariations = {
    "Illustrations/NPCs/Polly/00/npc_polly_00_default",
    "Illustrations/NPCs/Polly/00/npc_polly_00_happy",
    "Illustrations/NPCs/Polly/00/npc_polly_00_winky",
    "Illustrations/NPCs/Polly/00/npc_polly_00_eyebrows",
    "Illustrations/NPCs/Polly/00/npc_polly_00_bummed",
    "Illustrations/NPCs/Polly/00/npc_polly_00_bored",
    "Illustrations/NPCs/Polly/00/npc_polly_00_surprised",
    "Illustrations/NPCs/Polly/00/npc_polly_00_angry",
    "Illustrations/NPCs/Polly/00/npc_polly_00_mad",
    "Illustrations/NPCs/Polly/00/npc_polly_00_determined",
    "Illustrations/NPCs/Polly/01/npc_polly_01_default",
    "Illustrations/NPCs/Polly/01/npc_polly_01_happy",
    "Illustrations/NPCs/Polly/01/npc_polly_01_winky",
    "Illustrations/NPCs/Polly/01/npc_polly_01_eyebrows",
    "Illustrations/NPCs/Polly/01/npc_polly_01_bummed",
    "Illustrations/NPCs/Polly/01/npc_polly_01_bored",
    "Illustrations/NPCs/Polly/01/npc_polly_01_surprised",
    "Illustrations/NPCs/Polly/01/npc_polly_01_angry",
    "Illustrations/NPCs/Polly/01/npc_polly_01_mad",
    "Illustrations/NPCs/Polly/01/npc_polly_01_determined",
    "Illustrations/NPCs/Polly/02/npc_polly_02_default",
    "Illustrations/NPCs/Polly/02/npc_polly_02_happy",
    "Illustrations/NPCs/Polly/02/npc_polly_02_winky",
    "Illustrations/NPCs/Polly/02/npc_polly_02_eyebrows",
    "Illustrations/NPCs/Polly/02/npc_polly_02_bummed",
    "Illustrations/NPCs/Polly/02/npc_polly_02_bored",
    "Illustrations/NPCs/Polly/02/npc_polly_02_surprised",
    "Illustrations/NPCs/Polly/02/npc_polly_02_angry",
    "Illustrations/NPCs/Polly/02/npc_polly_02_mad",
    "Illustrations/NPCs/Polly/02/npc_polly_02_determined",
    "Illustrations/NPCs/Polly/03/npc_polly_03_default",
    "Illustrations/NPCs/Polly/03/npc_polly_03_happy",
    "Illustrations/NPCs/Polly/03/npc_polly_03_winky",
    "Illustrations/NPCs/Polly/03/npc_polly_03_eyebrows",
    "Illustrations/NPCs/Polly/03/npc_polly_03_bummed",
    "Illustrations/NPCs/Polly/03/npc_polly_03_bored",
    "Illustrations/NPCs/Polly/03/npc_polly_03_surprised",
    "Illustrations/NPCs/Polly/03/npc_polly_03_angry",
    "Illustrations/NPCs/Polly/03/npc_polly_03_mad",
    "Illustrations/NPCs/Polly/03/npc_polly_03_determined",
    "Illustrations/NPCs/Polly/04/npc_polly_04_default",
    "Illustrations/NPCs/Polly/04/npc_polly_04_happy",
    "Illustrations/NPCs/Polly/04/npc_polly_04_winky",
    "Illustrations/NPCs/Polly/04/npc_polly_04_eyebrows",
    "Illustrations/NPCs/Polly/04/npc_polly_04_bummed",
    "Illustrations/NPCs/Polly/04/npc_polly_04_bored",
    "Illustrations/NPCs/Polly/04/npc_polly_04_surprised",
    "Illustrations/NPCs/Polly/04/npc_polly_04_angry",
    "Illustrations/NPCs/Polly/04/npc_polly_04_mad",
    "Illustrations/NPCs/Polly/04/npc_polly_04_determined",
    "Illustrations/NPCs/Polly/05/npc_polly_05_default",
    "Illustrations/NPCs/Polly/05/npc_polly_05_happy",
    "Illustrations/NPCs/Polly/05/npc_polly_05_winky",
    "Illustrations/NPCs/Polly/05/npc_polly_05_eyebrows",
    "Illustrations/NPCs/Polly/05/npc_polly_05_bummed",
    "Illustrations/NPCs/Polly/05/npc_polly_05_bored",
    "Illustrations/NPCs/Polly/05/npc_polly_05_surprised",
    "Illustrations/NPCs/Polly/05/npc_polly_05_angry",
    "Illustrations/NPCs/Polly/05/npc_polly_05_mad",
    "Illustrations/NPCs/Polly/05/npc_polly_05_determined",
    "Illustrations/NPCs/Polly/06/npc_polly_06_default",
    "Illustrations/NPCs/Polly/06/npc_polly_06_happy",
    "Illustrations/NPCs/Polly/06/npc_polly_06_winky",
    "Illustrations/NPCs/Polly/06/npc_polly_06_eyebrows",
    "Illustrations/NPCs/Polly/06/npc_polly_06_bummed",
    "Illustrations/NPCs/Polly/06/npc_polly_06_bored",
    "Illustrations/NPCs/Polly/06/npc_polly_06_surprised",
    "Illustrations/NPCs/Polly/06/npc_polly_06_angry",
    "Illustrations/NPCs/Polly/06/npc_polly_06_mad",
    "Illustrations/NPCs/Polly/06/npc_polly_06_determined",
    "Illustrations/NPCs/Polly/07/npc_polly_07_default",
    "Illustrations/NPCs/Polly/07/npc_polly_07_happy",
    "Illustrations/NPCs/Polly/07/npc_polly_07_winky",
    "Illustrations/NPCs/Polly/07/npc_polly_07_eyebrows",
    "Illustrations/NPCs/Polly/07/npc_polly_07_bummed",
    "Illustrations/NPCs/Polly/07/npc_polly_07_bored",
    "Illustrations/NPCs/Polly/07/npc_polly_07_surprised",
    "Illustrations/NPCs/Polly/07/npc_polly_07_angry",
    "Illustrations/NPCs/Polly/07/npc_polly_07_mad",
    "Illustrations/NPCs/Polly/07/npc_polly_07_determined"
	};



	/// <summary>
	/// Scott's paths: 8 folders times 9 expressions (default, laugh, eureka, confused, bummed,
	/// thinking, surprised, angry, mad) gives 72 entries. For example, index 40 is 40 / 9 = 4
	/// remainder 4, which is folder 04, bummed. This array has the same length and stride as
	/// mVeraVariations, but its suffix order differs, so the same index names a different
	/// expression in each.
	/// </summary>
	private string[] mScottVariations = {
    "Illustrations/NPCs/Scott/00/npc_scott_00_default",
    "Illustrations/NPCs/Scott/00/npc_scott_00_laugh",
    "Illustrations/NPCs/Scott/00/npc_scott_00_eureka",
    "Illustrations/NPCs/Scott/00/npc_scott_00_confused",
    "Illustrations/NPCs/Scott/00/npc_scott_00_bummed",
    "Illustrations/NPCs/Scott/00/npc_scott_00_thinking",
    "Illustrations/NPCs/Scott/00/npc_scott_00_surprised",
    "Illustrations/NPCs/Scott/00/npc_scott_00_angry",
    "Illustrations/NPCs/Scott/00/npc_scott_00_mad",
    "Illustrations/NPCs/Scott/01/npc_scott_01_default",
    "Illustrations/NPCs/Scott/01/npc_scott_01_laugh",
    "Illustrations/NPCs/Scott/01/npc_scott_01_eureka",
    "Illustrations/NPCs/Scott/01/npc_scott_01_confused",
    "Illustrations/NPCs/Scott/01/npc_scott_01_bummed",
    "Illustrations/NPCs/Scott/01/npc_scott_01_thinking",
    "Illustrations/NPCs/Scott/01/npc_scott_01_surprised",
    "Illustrations/NPCs/Scott/01/npc_scott_01_angry",
    "Illustrations/NPCs/Scott/01/npc_scott_01_mad",
    "Illustrations/NPCs/Scott/02/npc_scott_02_default",
    "Illustrations/NPCs/Scott/02/npc_scott_02_laugh",
    "Illustrations/NPCs/Scott/02/npc_scott_02_eureka",
    "Illustrations/NPCs/Scott/02/npc_scott_02_confused",
    "Illustrations/NPCs/Scott/02/npc_scott_02_bummed",
    "Illustrations/NPCs/Scott/02/npc_scott_02_thinking",
    "Illustrations/NPCs/Scott/02/npc_scott_02_surprised",
    "Illustrations/NPCs/Scott/02/npc_scott_02_angry",
    "Illustrations/NPCs/Scott/02/npc_scott_02_mad",
    "Illustrations/NPCs/Scott/03/npc_scott_03_default",
    "Illustrations/NPCs/Scott/03/npc_scott_03_laugh",
    "Illustrations/NPCs/Scott/03/npc_scott_03_eureka",
    "Illustrations/NPCs/Scott/03/npc_scott_03_confused",
    "Illustrations/NPCs/Scott/03/npc_scott_03_bummed",
    "Illustrations/NPCs/Scott/03/npc_scott_03_thinking",
    "Illustrations/NPCs/Scott/03/npc_scott_03_surprised",
    "Illustrations/NPCs/Scott/03/npc_scott_03_angry",
    "Illustrations/NPCs/Scott/03/npc_scott_03_mad",
    "Illustrations/NPCs/Scott/04/npc_scott_04_default",
    "Illustrations/NPCs/Scott/04/npc_scott_04_laugh",
    "Illustrations/NPCs/Scott/04/npc_scott_04_eureka",
    "Illustrations/NPCs/Scott/04/npc_scott_04_confused",
    "Illustrations/NPCs/Scott/04/npc_scott_04_bummed",
    "Illustrations/NPCs/Scott/04/npc_scott_04_thinking",
    "Illustrations/NPCs/Scott/04/npc_scott_04_surprised",
    "Illustrations/NPCs/Scott/04/npc_scott_04_angry",
    "Illustrations/NPCs/Scott/04/npc_scott_04_mad",
    "Illustrations/NPCs/Scott/05/npc_scott_05_default",
    "Illustrations/NPCs/Scott/05/npc_scott_05_laugh",
    "Illustrations/NPCs/Scott/05/npc_scott_05_eureka",
    "Illustrations/NPCs/Scott/05/npc_scott_05_confused",
    "Illustrations/NPCs/Scott/05/npc_scott_05_bummed",
    "Illustrations/NPCs/Scott/05/npc_scott_05_thinking",
    "Illustrations/NPCs/Scott/05/npc_scott_05_surprised",
    "Illustrations/NPCs/Scott/05/npc_scott_05_angry",
    "Illustrations/NPCs/Scott/05/npc_scott_05_mad",
    "Illustrations/NPCs/Scott/06/npc_scott_06_default",
    "Illustrations/NPCs/Scott/06/npc_scott_06_laugh",
    "Illustrations/NPCs/Scott/06/npc_scott_06_eureka",
    "Illustrations/NPCs/Scott/06/npc_scott_06_confused",
    "Illustrations/NPCs/Scott/06/npc_scott_06_bummed",
    "Illustrations/NPCs/Scott/06/npc_scott_06_thinking",
    "Illustrations/NPCs/Scott/06/npc_scott_06_surprised",
    "Illustrations/NPCs/Scott/06/npc_scott_06_angry",
    "Illustrations/NPCs/Scott/06/npc_scott_06_mad",
    "Illustrations/NPCs/Scott/07/npc_scott_07_default",
    "Illustrations/NPCs/Scott/07/npc_scott_07_laugh",
    "Illustrations/NPCs/Scott/07/npc_scott_07_eureka",
    "Illustrations/NPCs/Scott/07/npc_scott_07_confused",
    "Illustrations/NPCs/Scott/07/npc_scott_07_bummed",
    "Illustrations/NPCs/Scott/07/npc_scott_07_thinking",
    "Illustrations/NPCs/Scott/07/npc_scott_07_surprised",
    "Illustrations/NPCs/Scott/07/npc_scott_07_angry",
    "Illustrations/NPCs/Scott/07/npc_scott_07_mad"
	};



	/// <summary>
	/// Vera's paths: 8 folders times 9 expressions (default, smile, laugh, eyeroll, annoyed, angry,
	/// disgust, shock, blush) gives 72 entries. For example, index 62 is 62 / 9 = 6 remainder 8,
	/// which is folder 06, blush, while index 62 of mScottVariations is folder 06, mad. The strides
	/// match but the expressions at each position do not. This array uses shock where most others
	/// use surprised.
	/// </summary>
	private string[] mVeraVariations = {
    "Illustrations/NPCs/Vera/00/npc_vera_00_default",
    "Illustrations/NPCs/Vera/00/npc_vera_00_smile",
    "Illustrations/NPCs/Vera/00/npc_vera_00_laugh",
    "Illustrations/NPCs/Vera/00/npc_vera_00_eyeroll",
    "Illustrations/NPCs/Vera/00/npc_vera_00_annoyed",
    "Illustrations/NPCs/Vera/00/npc_vera_00_angry",
    "Illustrations/NPCs/Vera/00/npc_vera_00_disgust",
    "Illustrations/NPCs/Vera/00/npc_vera_00_shock",
    "Illustrations/NPCs/Vera/00/npc_vera_00_blush",
    "Illustrations/NPCs/Vera/01/npc_vera_01_default",
    "Illustrations/NPCs/Vera/01/npc_vera_01_smile",
    "Illustrations/NPCs/Vera/01/npc_vera_01_laugh",
    "Illustrations/NPCs/Vera/01/npc_vera_01_eyeroll",
    "Illustrations/NPCs/Vera/01/npc_vera_01_annoyed",
    "Illustrations/NPCs/Vera/01/npc_vera_01_angry",
    "Illustrations/NPCs/Vera/01/npc_vera_01_disgust",
    "Illustrations/NPCs/Vera/01/npc_vera_01_shock",
    "Illustrations/NPCs/Vera/01/npc_vera_01_blush",
    "Illustrations/NPCs/Vera/02/npc_vera_02_default",
    "Illustrations/NPCs/Vera/02/npc_vera_02_smile",
    "Illustrations/NPCs/Vera/02/npc_vera_02_laugh",
    "Illustrations/NPCs/Vera/02/npc_vera_02_eyeroll",
    "Illustrations/NPCs/Vera/02/npc_vera_02_annoyed",
    "Illustrations/NPCs/Vera/02/npc_vera_02_angry",
    "Illustrations/NPCs/Vera/02/npc_vera_02_disgust",
    "Illustrations/NPCs/Vera/02/npc_vera_02_shock",
    "Illustrations/NPCs/Vera/02/npc_vera_02_blush",
    "Illustrations/NPCs/Vera/03/npc_vera_03_default",
    "Illustrations/NPCs/Vera/03/npc_vera_03_smile",
    "Illustrations/NPCs/Vera/03/npc_vera_03_laugh",
    "Illustrations/NPCs/Vera/03/npc_vera_03_eyeroll",
    "Illustrations/NPCs/Vera/03/npc_vera_03_annoyed",
    "Illustrations/NPCs/Vera/03/npc_vera_03_angry",
    "Illustrations/NPCs/Vera/03/npc_vera_03_disgust",
    "Illustrations/NPCs/Vera/03/npc_vera_03_shock",
    "Illustrations/NPCs/Vera/03/npc_vera_03_blush",
    "Illustrations/NPCs/Vera/04/npc_vera_04_default",
    "Illustrations/NPCs/Vera/04/npc_vera_04_smile",
    "Illustrations/NPCs/Vera/04/npc_vera_04_laugh",
    "Illustrations/NPCs/Vera/04/npc_vera_04_eyeroll",
    "Illustrations/NPCs/Vera/04/npc_vera_04_annoyed",
    "Illustrations/NPCs/Vera/04/npc_vera_04_angry",
    "Illustrations/NPCs/Vera/04/npc_vera_04_disgust",
    "Illustrations/NPCs/Vera/04/npc_vera_04_shock",
    "Illustrations/NPCs/Vera/04/npc_vera_04_blush",
    "Illustrations/NPCs/Vera/05/npc_vera_05_default",
    "Illustrations/NPCs/Vera/05/npc_vera_05_smile",
    "Illustrations/NPCs/Vera/05/npc_vera_05_laugh",
    "Illustrations/NPCs/Vera/05/npc_vera_05_eyeroll",
    "Illustrations/NPCs/Vera/05/npc_vera_05_annoyed",
    "Illustrations/NPCs/Vera/05/npc_vera_05_angry",
    "Illustrations/NPCs/Vera/05/npc_vera_05_disgust",
    "Illustrations/NPCs/Vera/05/npc_vera_05_shock",
    "Illustrations/NPCs/Vera/05/npc_vera_05_blush",
    "Illustrations/NPCs/Vera/06/npc_vera_06_default",
    "Illustrations/NPCs/Vera/06/npc_vera_06_smile",
    "Illustrations/NPCs/Vera/06/npc_vera_06_laugh",
    "Illustrations/NPCs/Vera/06/npc_vera_06_eyeroll",
    "Illustrations/NPCs/Vera/06/npc_vera_06_annoyed",
    "Illustrations/NPCs/Vera/06/npc_vera_06_angry",
    "Illustrations/NPCs/Vera/06/npc_vera_06_disgust",
    "Illustrations/NPCs/Vera/06/npc_vera_06_shock",
    "Illustrations/NPCs/Vera/06/npc_vera_06_blush",
    "Illustrations/NPCs/Vera/07/npc_vera_07_default",
    "Illustrations/NPCs/Vera/07/npc_vera_07_smile",
    "Illustrations/NPCs/Vera/07/npc_vera_07_laugh",
    "Illustrations/NPCs/Vera/07/npc_vera_07_eyeroll",
    "Illustrations/NPCs/Vera/07/npc_vera_07_annoyed",
    "Illustrations/NPCs/Vera/07/npc_vera_07_angry",
    "Illustrations/NPCs/Vera/07/npc_vera_07_disgust",
    "Illustrations/NPCs/Vera/07/npc_vera_07_shock",
    "Illustrations/NPCs/Vera/07/npc_vera_07_blush"
	};


  /// <summary>
  /// Coach's paths: only folders 00 and 05 appear, each with 6 expressions (default, laugh, winky,
  /// thinking, plotting, surprised), giving 12 entries. Block position and folder number differ
  /// here: index 6 is 6 / 6 = 1 remainder 0, the second block, which is folder 05, default.
  /// Computing folder * 6 = 30 would land past the last index, 11, so only block position gives a
  /// valid index.
  /// </summary>
  private string[] mCoachVariations = {
    "Illustrations/NPCs/Coach/00/npc_coach_00_default",
    "Illustrations/NPCs/Coach/00/npc_coach_00_laugh",
    "Illustrations/NPCs/Coach/00/npc_coach_00_winky",
    "Illustrations/NPCs/Coach/00/npc_coach_00_thinking",
    "Illustrations/NPCs/Coach/00/npc_coach_00_plotting",
    "Illustrations/NPCs/Coach/00/npc_coach_00_surprised",
    "Illustrations/NPCs/Coach/05/npc_coach_05_default",
    "Illustrations/NPCs/Coach/05/npc_coach_05_laugh",
    "Illustrations/NPCs/Coach/05/npc_coach_05_winky",
    "Illustrations/NPCs/Coach/05/npc_coach_05_thinking",
    "Illustrations/NPCs/Coach/05/npc_coach_05_plotting",
    "Illustrations/NPCs/Coach/05/npc_coach_05_surprised"
	};



  /// <summary>
  /// Coven's paths: folders 00 and 05, each with 5 expressions (default, smile, eyeroll, surprised,
  /// angry), giving 10 entries. As with mCoachVariations, the second block is folder 05, not folder
  /// 01. For example, index 7 is 7 / 5 = 1 remainder 2, which is folder 05, eyeroll.
  /// </summary>
  private string[] mCovenVariations = {
    "Illustrations/NPCs/Coven/00/npc_coven_00_default",
    "Illustrations/NPCs/Coven/00/npc_coven_00_smile",
    "Illustrations/NPCs/Coven/00/npc_coven_00_eyeroll",
    "Illustrations/NPCs/Coven/00/npc_coven_00_surprised",
    "Illustrations/NPCs/Coven/00/npc_coven_00_angry",
    "Illustrations/NPCs/Coven/05/npc_coven_05_default",
    "Illustrations/NPCs/Coven/05/npc_coven_05_smile",
    "Illustrations/NPCs/Coven/05/npc_coven_05_eyeroll",
    "Illustrations/NPCs/Coven/05/npc_coven_05_surprised",
    "Illustrations/NPCs/Coven/05/npc_coven_05_angry"
	};


  /// <summary>
  /// Hunter's paths: folders 00 and 05, each with 5 expressions (default, happy, eyebrows,
  /// surprised, angry), giving 10 entries. The layout and length match mCovenVariations, but the
  /// suffixes differ: index 7 is 7 / 5 = 1 remainder 2, which is folder 05, eyebrows here and
  /// folder 05, eyeroll there.
  /// </summary>
  private string[] mHunterVariations = {
    "Illustrations/NPCs/Hunter/00/npc_hunter_00_default",
    "Illustrations/NPCs/Hunter/00/npc_hunter_00_happy",
    "Illustrations/NPCs/Hunter/00/npc_hunter_00_eyebrows",
    "Illustrations/NPCs/Hunter/00/npc_hunter_00_surprised",
    "Illustrations/NPCs/Hunter/00/npc_hunter_00_angry",
    "Illustrations/NPCs/Hunter/05/npc_hunter_05_default",
    "Illustrations/NPCs/Hunter/05/npc_hunter_05_happy",
    "Illustrations/NPCs/Hunter/05/npc_hunter_05_eyebrows",
    "Illustrations/NPCs/Hunter/05/npc_hunter_05_surprised",
    "Illustrations/NPCs/Hunter/05/npc_hunter_05_angry"
	};



  /// <summary>
  /// Prince's paths: folders 00 and 05, each with 7 expressions (default, winky, serious,
  /// determined, surprised, worried, disgust), giving 14 entries. For example, index 12 is 12 / 7 =
  /// 1 remainder 5, which is folder 05, worried. The second block begins at index 7, so entries 0
  /// to 6 are all folder 00.
  /// </summary>
  private string[] mPrinceVariations = {
    "Illustrations/NPCs/Prince/00/npc_prince_00_default",
    "Illustrations/NPCs/Prince/00/npc_prince_00_winky",
    "Illustrations/NPCs/Prince/00/npc_prince_00_serious",
    "Illustrations/NPCs/Prince/00/npc_prince_00_determined",
    "Illustrations/NPCs/Prince/00/npc_prince_00_surprised",
    "Illustrations/NPCs/Prince/00/npc_prince_00_worried",
    "Illustrations/NPCs/Prince/00/npc_prince_00_disgust",
    "Illustrations/NPCs/Prince/05/npc_prince_05_default",
    "Illustrations/NPCs/Prince/05/npc_prince_05_winky",
    "Illustrations/NPCs/Prince/05/npc_prince_05_serious",
    "Illustrations/NPCs/Prince/05/npc_prince_05_determined",
    "Illustrations/NPCs/Prince/05/npc_prince_05_surprised",
    "Illustrations/NPCs/Prince/05/npc_prince_05_worried",
    "Illustrations/NPCs/Prince/05/npc_prince_05_disgust"
	};



  /// <summary>
  /// Wolfpack's paths: folders 00 and 05, each with 6 expressions (default, laugh, thinking,
  /// confused, surprised, angry), giving 12 entries. For example, index 9 is 9 / 6 = 1 remainder 3,
  /// which is folder 05, confused. The folder 05 default sits at index 6.
  /// </summary>
  private string[] mWolfpackVariations = {
    "Illustrations/NPCs/Wolfpack/00/npc_wolfpack_00_default",
    "Illustrations/NPCs/Wolfpack/00/npc_wolfpack_00_laugh",
    "Illustrations/NPCs/Wolfpack/00/npc_wolfpack_00_thinking",
    "Illustrations/NPCs/Wolfpack/00/npc_wolfpack_00_confused",
    "Illustrations/NPCs/Wolfpack/00/npc_wolfpack_00_surprised",
    "Illustrations/NPCs/Wolfpack/00/npc_wolfpack_00_angry",
    "Illustrations/NPCs/Wolfpack/05/npc_wolfpack_05_default",
    "Illustrations/NPCs/Wolfpack/05/npc_wolfpack_05_laugh",
    "Illustrations/NPCs/Wolfpack/05/npc_wolfpack_05_thinking",
    "Illustrations/NPCs/Wolfpack/05/npc_wolfpack_05_confused",
    "Illustrations/NPCs/Wolfpack/05/npc_wolfpack_05_surprised",
    "Illustrations/NPCs/Wolfpack/05/npc_wolfpack_05_angry"
	};


  /// <summary>
  /// FirstCalculester's paths come from folder 00 only, so the 9 entries form a single block and an
  /// index is just the expression position. The order differs from mCalculesterVariations: slash is
  /// at index 2 here but index 6 there, and surprised is at 6 here but 7 there. An index cannot be
  /// reused between the two arrays, even though their suffix names overlap. The awww suffix appears
  /// only here.
  /// </summary>
  private string[] mFirstCalculesterVariations = {
    "Illustrations/NPCs/FirstCalculester/00/npc_firstcalculester_00_default",
    "Illustrations/NPCs/FirstCalculester/00/npc_firstcalculester_00_happy",
    "Illustrations/NPCs/FirstCalculester/00/npc_firstcalculester_00_slash",
    "Illustrations/NPCs/FirstCalculester/00/npc_firstcalculester_00_neutral",
    "Illustrations/NPCs/FirstCalculester/00/npc_firstcalculester_00_sad",
    "Illustrations/NPCs/FirstCalculester/00/npc_firstcalculester_00_awww",
    "Illustrations/NPCs/FirstCalculester/00/npc_firstcalculester_00_surprised",
    "Illustrations/NPCs/FirstCalculester/00/npc_firstcalculester_00_penis",
    "Illustrations/NPCs/FirstCalculester/00/npc_firstcalculester_00_error"
	};



  /// <summary>
  /// Blobert's paths: folders 00 and 05, each with 6 expressions (default, laugh, serious,
  /// surprised, bummed, shocked), giving 12 entries. surprised (position 3) and shocked (position
  /// 5) are separate images. For example, index 11 is 11 / 6 = 1 remainder 5, which is folder 05,
  /// shocked.
  /// </summary>
  private string[] mBlobertVariations = {
    "Illustrations/NPCs/Blobert/00/npc_blobert_00_default",
    "Illustrations/NPCs/Blobert/00/npc_blobert_00_laugh",
    "Illustrations/NPCs/Blobert/00/npc_blobert_00_serious",
    "Illustrations/NPCs/Blobert/00/npc_blobert_00_surprised",
    "Illustrations/NPCs/Blobert/00/npc_blobert_00_bummed",
    "Illustrations/NPCs/Blobert/00/npc_blobert_00_shocked",
    "Illustrations/NPCs/Blobert/05/npc_blobert_05_default",
    "Illustrations/NPCs/Blobert/05/npc_blobert_05_laugh",
    "Illustrations/NPCs/Blobert/05/npc_blobert_05_serious",
    "Illustrations/NPCs/Blobert/05/npc_blobert_05_surprised",
    "Illustrations/NPCs/Blobert/05/npc_blobert_05_bummed",
    "Illustrations/NPCs/Blobert/05/npc_blobert_05_shocked"
 	};



  /// <summary>
  /// Shopkeeper's paths: three blocks from folders 00, 05 and 06, each with 8 expressions (default,
  /// distracted, eyebrows, verysmile, glare, thinking, surprised, angry), giving 24 entries. For
  /// example, index 16 is 16 / 8 = 2 remainder 0, the third block, which is folder 06, default.
  /// Index 13 is 1 remainder 5, which is folder 05, thinking. Folder numbers 05 and 06 sit at block
  /// positions 1 and 2.
  /// </summary>
  private string[] mShopkeeperVariations = {
    "Illustrations/NPCs/Shopkeeper/00/npc_shopkeeper_00_default",
    "Illustrations/NPCs/Shopkeeper/00/npc_shopkeeper_00_distracted",
    "Illustrations/NPCs/Shopkeeper/00/npc_shopkeeper_00_eyebrows",
    "Illustrations/NPCs/Shopkeeper/00/npc_shopkeeper_00_verysmile",
    "Illustrations/NPCs/Shopkeeper/00/npc_shopkeeper_00_glare",
    "Illustrations/NPCs/Shopkeeper/00/npc_shopkeeper_00_thinking",
    "Illustrations/NPCs/Shopkeeper/00/npc_shopkeeper_00_surprised",
    "Illustrations/NPCs/Shopkeeper/00/npc_shopkeeper_00_angry",
    "Illustrations/NPCs/Shopkeeper/05/npc_shopkeeper_05_default",
    "Illustrations/NPCs/Shopkeeper/05/npc_shopkeeper_05_distracted",
    "Illustrations/NPCs/Shopkeeper/05/npc_shopkeeper_05_eyebrows",
    "Illustrations/NPCs/Shopkeeper/05/npc_shopkeeper_05_verysmile",
    "Illustrations/NPCs/Shopkeeper/05/npc_shopkeeper_05_glare",
    "Illustrations/NPCs/Shopkeeper/05/npc_shopkeeper_05_thinking",
    "Illustrations/NPCs/Shopkeeper/05/npc_shopkeeper_05_surprised",
    "Illustrations/NPCs/Shopkeeper/05/npc_shopkeeper_05_angry",
    "Illustrations/NPCs/Shopkeeper/06/npc_shopkeeper_06_default",
    "Illustrations/NPCs/Shopkeeper/06/npc_shopkeeper_06_distracted",
    "Illustrations/NPCs/Shopkeeper/06/npc_shopkeeper_06_eyebrows",
    "Illustrations/NPCs/Shopkeeper/06/npc_shopkeeper_06_verysmile",
    "Illustrations/NPCs/Shopkeeper/06/npc_shopkeeper_06_glare",
    "Illustrations/NPCs/Shopkeeper/06/npc_shopkeeper_06_thinking",
    "Illustrations/NPCs/Shopkeeper/06/npc_shopkeeper_06_surprised",
    "Illustrations/NPCs/Shopkeeper/06/npc_shopkeeper_06_angry"
 	};

	/// <summary>
	/// Pheel's paths come from folder 00 only, as one block of 11 entries. The four ev-prefixed
	/// suffixes (evsmile, evlaugh, evangry, evfurious) sit together at indices 7 to 10, after the
	/// plain set at 0 to 6. Those ev-prefixed names are separate files, distinct from the laugh
	/// entry at index 3.
	/// </summary>
	private string[] mPheelVariations = {
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_default",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_happy",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_kawaii",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_laugh",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_maracas",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_sad",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_surprised",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_evsmile",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_evlaugh",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_evangry",
    "Illustrations/NPCs/Pheel/00/npc_pheel_00_evfurious"
	};

  /// <summary>
  /// Calculester's paths: six blocks from folders 00, 01, 02, 03, 04 and 07, each with 10
  /// expressions, giving 60 entries. For blocks 0 to 4 the block position equals the folder number,
  /// but the sixth block (position 5) is folder 07. Index 50 is 50 / 10 = 5 remainder 0, which is
  /// folder 07, default, while 7 * 10 = 70 would be past the last index, 59. The heart and scream
  /// suffixes appear only here, not in mFirstCalculesterVariations.
  /// </summary>
  private string[] mCalculesterVariations = {
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_default",
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_happy",
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_heart",
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_neutral",
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_sad",
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_scream",
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_slash",
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_surprised",
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_penis",
    "Illustrations/NPCs/Calculester/00/npc_calculester_00_error",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_default",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_happy",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_heart",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_neutral",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_sad",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_scream",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_slash",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_surprised",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_penis",
    "Illustrations/NPCs/Calculester/01/npc_calculester_01_error",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_default",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_happy",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_heart",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_neutral",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_sad",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_scream",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_slash",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_surprised",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_penis",
    "Illustrations/NPCs/Calculester/02/npc_calculester_02_error",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_default",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_happy",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_heart",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_neutral",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_sad",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_scream",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_slash",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_surprised",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_penis",
    "Illustrations/NPCs/Calculester/03/npc_calculester_03_error",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_default",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_happy",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_heart",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_neutral",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_sad",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_scream",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_slash",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_surprised",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_penis",
    "Illustrations/NPCs/Calculester/04/npc_calculester_04_error",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_default",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_happy",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_heart",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_neutral",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_sad",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_scream",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_slash",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_surprised",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_penis",
    "Illustrations/NPCs/Calculester/07/npc_calculester_07_error"
	};

	/// <summary>
	/// Zoe's paths use the same six folders as mCalculesterVariations (00 to 04, then 07), each
	/// with 8 expressions (default, happy, eyebrows, what, angry, blush, surprised, chaos), giving
	/// 48 entries. For example, index 43 is 43 / 8 = 5 remainder 3, which is folder 07, what.
	/// Folder 07 starts at index 40, not 56.
	/// </summary>
	private string[] mZoeVariations = {
    "Illustrations/NPCs/Zoe/00/npc_zoe_00_default",
    "Illustrations/NPCs/Zoe/00/npc_zoe_00_happy",
    "Illustrations/NPCs/Zoe/00/npc_zoe_00_eyebrows",
    "Illustrations/NPCs/Zoe/00/npc_zoe_00_what",
    "Illustrations/NPCs/Zoe/00/npc_zoe_00_angry",
    "Illustrations/NPCs/Zoe/00/npc_zoe_00_blush",
    "Illustrations/NPCs/Zoe/00/npc_zoe_00_surprised",
    "Illustrations/NPCs/Zoe/00/npc_zoe_00_chaos",
    "Illustrations/NPCs/Zoe/01/npc_zoe_01_default",
    "Illustrations/NPCs/Zoe/01/npc_zoe_01_happy",
    "Illustrations/NPCs/Zoe/01/npc_zoe_01_eyebrows",
    "Illustrations/NPCs/Zoe/01/npc_zoe_01_what",
    "Illustrations/NPCs/Zoe/01/npc_zoe_01_angry",
    "Illustrations/NPCs/Zoe/01/npc_zoe_01_blush",
    "Illustrations/NPCs/Zoe/01/npc_zoe_01_surprised",
    "Illustrations/NPCs/Zoe/01/npc_zoe_01_chaos",
    "Illustrations/NPCs/Zoe/02/npc_zoe_02_default",
    "Illustrations/NPCs/Zoe/02/npc_zoe_02_happy",
    "Illustrations/NPCs/Zoe/02/npc_zoe_02_eyebrows",
    "Illustrations/NPCs/Zoe/02/npc_zoe_02_what",
    "Illustrations/NPCs/Zoe/02/npc_zoe_02_angry",
    "Illustrations/NPCs/Zoe/02/npc_zoe_02_blush",
    "Illustrations/NPCs/Zoe/02/npc_zoe_02_surprised",
    "Illustrations/NPCs/Zoe/02/npc_zoe_02_chaos",
    "Illustrations/NPCs/Zoe/03/npc_zoe_03_default",
    "Illustrations/NPCs/Zoe/03/npc_zoe_03_happy",
    "Illustrations/NPCs/Zoe/03/npc_zoe_03_eyebrows",
    "Illustrations/NPCs/Zoe/03/npc_zoe_03_what",
    "Illustrations/NPCs/Zoe/03/npc_zoe_03_angry",
    "Illustrations/NPCs/Zoe/03/npc_zoe_03_blush",
    "Illustrations/NPCs/Zoe/03/npc_zoe_03_surprised",
    "Illustrations/NPCs/Zoe/03/npc_zoe_03_chaos",
    "Illustrations/NPCs/Zoe/04/npc_zoe_04_default",
    "Illustrations/NPCs/Zoe/04/npc_zoe_04_happy",
    "Illustrations/NPCs/Zoe/04/npc_zoe_04_eyebrows",
    "Illustrations/NPCs/Zoe/04/npc_zoe_04_what",
    "Illustrations/NPCs/Zoe/04/npc_zoe_04_angry",
    "Illustrations/NPCs/Zoe/04/npc_zoe_04_blush",
    "Illustrations/NPCs/Zoe/04/npc_zoe_04_surprised",
    "Illustrations/NPCs/Zoe/04/npc_zoe_04_chaos",
    "Illustrations/NPCs/Zoe/07/npc_zoe_07_default",
    "Illustrations/NPCs/Zoe/07/npc_zoe_07_happy",
    "Illustrations/NPCs/Zoe/07/npc_zoe_07_eyebrows",
    "Illustrations/NPCs/Zoe/07/npc_zoe_07_what",
    "Illustrations/NPCs/Zoe/07/npc_zoe_07_angry",
    "Illustrations/NPCs/Zoe/07/npc_zoe_07_blush",
    "Illustrations/NPCs/Zoe/07/npc_zoe_07_surprised",
    "Illustrations/NPCs/Zoe/07/npc_zoe_07_chaos"
	};

  /// <summary>
  /// Dahlia's paths: folders 00 and 04, each with 8 expressions (default, winky, angry, angrier,
  /// disappointed, scary, surprised, thinking), giving 16 entries. angry and angrier are separate
  /// adjacent entries. For example, index 11 is 11 / 8 = 1 remainder 3, which is folder 04,
  /// angrier.
  /// </summary>
  private string[] mDahliaVariations = {
    "Illustrations/NPCs/Dahlia/00/npc_dahlia_00_default",
    "Illustrations/NPCs/Dahlia/00/npc_dahlia_00_winky",
    "Illustrations/NPCs/Dahlia/00/npc_dahlia_00_angry",
    "Illustrations/NPCs/Dahlia/00/npc_dahlia_00_angrier",
    "Illustrations/NPCs/Dahlia/00/npc_dahlia_00_disappointed",
    "Illustrations/NPCs/Dahlia/00/npc_dahlia_00_scary",
    "Illustrations/NPCs/Dahlia/00/npc_dahlia_00_surprised",
    "Illustrations/NPCs/Dahlia/00/npc_dahlia_00_thinking",
    "Illustrations/NPCs/Dahlia/04/npc_dahlia_04_default",
    "Illustrations/NPCs/Dahlia/04/npc_dahlia_04_winky",
    "Illustrations/NPCs/Dahlia/04/npc_dahlia_04_angry",
    "Illustrations/NPCs/Dahlia/04/npc_dahlia_04_angrier",
    "Illustrations/NPCs/Dahlia/04/npc_dahlia_04_disappointed",
    "Illustrations/NPCs/Dahlia/04/npc_dahlia_04_scary",
    "Illustrations/NPCs/Dahlia/04/npc_dahlia_04_surprised",
    "Illustrations/NPCs/Dahlia/04/npc_dahlia_04_thinking"
 	};

  /// <summary>
  /// Leonard's paths come from folder 00 only, as one block of 8 entries, so the index is the
  /// expression position. For example, index 5 is mischief and index 7 is the last entry.
  /// </summary>
  private string[] mLeonardVariations = {
    "Illustrations/NPCs/Leonard/00/npc_leonard_00_default",
    "Illustrations/NPCs/Leonard/00/npc_leonard_00_laugh",
    "Illustrations/NPCs/Leonard/00/npc_leonard_00_judging",
    "Illustrations/NPCs/Leonard/00/npc_leonard_00_disgust",
    "Illustrations/NPCs/Leonard/00/npc_leonard_00_angry",
    "Illustrations/NPCs/Leonard/00/npc_leonard_00_mischief",
    "Illustrations/NPCs/Leonard/00/npc_leonard_00_surprised",
    "Illustrations/NPCs/Leonard/00/npc_leonard_00_pervert"
 	};

  /// <summary>
  /// The Couple's paths come from folder 00 only, 9 entries. Two suffixes start with default: the
  /// plain default at index 0 and defaulthost at index 8, so a substring test for _default matches
  /// both paths. Some lines here are indented with tabs rather than spaces, which has no effect on
  /// the values.
  /// </summary>
  private string[] mCoupleVariations = {
    "Illustrations/NPCs/Couple/00/npc_couple_00_default",
		"Illustrations/NPCs/Couple/00/npc_couple_00_disgust",
    "Illustrations/NPCs/Couple/00/npc_couple_00_eyebrows",
    "Illustrations/NPCs/Couple/00/npc_couple_00_judging",
    "Illustrations/NPCs/Couple/00/npc_couple_00_laugh",
		"Illustrations/NPCs/Couple/00/npc_couple_00_kawaii",
		"Illustrations/NPCs/Couple/00/npc_couple_00_angry",
		"Illustrations/NPCs/Couple/00/npc_couple_00_chill",
    "Illustrations/NPCs/Couple/00/npc_couple_00_defaulthost"
 	};

  /// <summary>
  /// Dmitri's paths: folders 00 and 04, each with 6 expressions (default, smirk, thinking,
  /// disappointed, surprised, resigned), giving 12 entries. For example, index 10 is 10 / 6 = 1
  /// remainder 4, which is folder 04, surprised. The second block is folder 04, as in
  /// mDahliaVariations, not 05 as in the two-folder arrays above.
  /// </summary>
  private string[] mDmitriVariations = {
    "Illustrations/NPCs/Dmitri/00/npc_dmitri_00_default",
    "Illustrations/NPCs/Dmitri/00/npc_dmitri_00_smirk",
    "Illustrations/NPCs/Dmitri/00/npc_dmitri_00_thinking",
    "Illustrations/NPCs/Dmitri/00/npc_dmitri_00_disappointed",
    "Illustrations/NPCs/Dmitri/00/npc_dmitri_00_surprised",
    "Illustrations/NPCs/Dmitri/00/npc_dmitri_00_resigned",
    "Illustrations/NPCs/Dmitri/04/npc_dmitri_04_default",
    "Illustrations/NPCs/Dmitri/04/npc_dmitri_04_smirk",
    "Illustrations/NPCs/Dmitri/04/npc_dmitri_04_thinking",
    "Illustrations/NPCs/Dmitri/04/npc_dmitri_04_disappointed",
    "Illustrations/NPCs/Dmitri/04/npc_dmitri_04_surprised",
    "Illustrations/NPCs/Dmitri/04/npc_dmitri_04_resigned"
 	};

  /// <summary>
  /// The Cult's paths are the shortest list here: 3 entries from folder 00 (default, hands, head),
  /// valid indices 0 to 2. Any index of 3 or more throws IndexOutOfRangeException.
  /// </summary>
  private string[] mCultVariations = {
    "Illustrations/NPCs/Cult/00/npc_cult_00_default",
    "Illustrations/NPCs/Cult/00/npc_cult_00_hands",
    "Illustrations/NPCs/Cult/00/npc_cult_00_head"};

  /// <summary>
  /// Norah's paths come from folder 00 only, as one block of 8 entries (default, laugh, eyebrows,
  /// annoyed, judging, winky, surprised, thinking). The index is the expression position, for
  /// example index 4 is judging.
  /// </summary>
  private string[] mNorahVariations = {
    "Illustrations/NPCs/Norah/00/npc_norah_00_default",
    "Illustrations/NPCs/Norah/00/npc_norah_00_laugh",
    "Illustrations/NPCs/Norah/00/npc_norah_00_eyebrows",
    "Illustrations/NPCs/Norah/00/npc_norah_00_annoyed",
    "Illustrations/NPCs/Norah/00/npc_norah_00_judging",
    "Illustrations/NPCs/Norah/00/npc_norah_00_winky",
    "Illustrations/NPCs/Norah/00/npc_norah_00_surprised",
    "Illustrations/NPCs/Norah/00/npc_norah_00_thinking"};

  /// <summary>
  /// FellowStudent's paths are the largest single-folder list, 13 entries from folder 00, indices 0
  /// to 12. smile (index 6) and littlesmile (index 9) are separate images, as are sad (5) and tears
  /// (8). rabbit is the last entry, at index 12.
  /// </summary>
  private string[] mFellowStudentVariations = {
    "Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_default",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_metal",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_peace",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_radical",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_thumbsup",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_sad",
    "Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_smile",
    "Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_surprised",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_tears",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_littlesmile",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_exclamation",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_grumpy",
		"Illustrations/NPCs/FellowStudent/00/npc_fellowstudent_00_rabbit"};

  /// <summary>
  /// EvilFaith's paths come from folder 00 only, 8 entries. The first five suffixes (default,
  /// smile, eyeroll, disgust, angry) match the OldHope arrays position for position, but from index
  /// 5 they diverge. Here index 5 is surprised, 6 is thinking and 7 is evillaugh, while in the
  /// OldHope arrays 5 is sad. A shared index is therefore safe only for positions 0 to 4.
  /// </summary>
  private string[] mEvilFaithVariations = {"Illustrations/NPCs/EvilFaith/00/npc_evilfaith_00_default",
	"Illustrations/NPCs/EvilFaith/00/npc_evilfaith_00_smile",
	"Illustrations/NPCs/EvilFaith/00/npc_evilfaith_00_eyeroll",
	"Illustrations/NPCs/EvilFaith/00/npc_evilfaith_00_disgust",
	"Illustrations/NPCs/EvilFaith/00/npc_evilfaith_00_angry",
	"Illustrations/NPCs/EvilFaith/00/npc_evilfaith_00_surprised",
	"Illustrations/NPCs/EvilFaith/00/npc_evilfaith_00_thinking",
	"Illustrations/NPCs/EvilFaith/00/npc_evilfaith_00_evillaugh"};

  /// <summary>
  /// OldHope1's paths come from folder 00 only, 8 entries (default, smile, eyeroll, disgust, angry,
  /// sad, surprised, thinking). This suffix order is the same in mOldHope2Variations and
  /// mOldHope3Variations, so one index picks the matching expression in all three; for example,
  /// index 5 is sad in each.
  /// </summary>
  private string[] mOldHope1Variations = {"Illustrations/NPCs/OldHope1/00/npc_oldhope1_00_default",
	"Illustrations/NPCs/OldHope1/00/npc_oldhope1_00_smile",
	"Illustrations/NPCs/OldHope1/00/npc_oldhope1_00_eyeroll",
	"Illustrations/NPCs/OldHope1/00/npc_oldhope1_00_disgust",
	"Illustrations/NPCs/OldHope1/00/npc_oldhope1_00_angry",
	"Illustrations/NPCs/OldHope1/00/npc_oldhope1_00_sad",
	"Illustrations/NPCs/OldHope1/00/npc_oldhope1_00_surprised",
	"Illustrations/NPCs/OldHope1/00/npc_oldhope1_00_thinking"};

  /// <summary>
  /// OldHope2's paths mirror mOldHope1Variations entry for entry, differing only in the 2 inside
  /// the folder and file names. Reordering or adding a suffix here without making the same change
  /// in the other two OldHope arrays breaks the index correspondence between them.
  /// </summary>
  private string[] mOldHope2Variations = {"Illustrations/NPCs/OldHope2/00/npc_oldhope2_00_default",
	"Illustrations/NPCs/OldHope2/00/npc_oldhope2_00_smile",
	"Illustrations/NPCs/OldHope2/00/npc_oldhope2_00_eyeroll",
	"Illustrations/NPCs/OldHope2/00/npc_oldhope2_00_disgust",
	"Illustrations/NPCs/OldHope2/00/npc_oldhope2_00_angry",
	"Illustrations/NPCs/OldHope2/00/npc_oldhope2_00_sad",
	"Illustrations/NPCs/OldHope2/00/npc_oldhope2_00_surprised",
	"Illustrations/NPCs/OldHope2/00/npc_oldhope2_00_thinking"};
	/// <summary>
	/// OldHope3's paths also mirror the other two OldHope arrays entry for entry, 8 entries from
	/// folder 00. The mixed tab and space indentation on these lines has no effect on the strings.
	/// </summary>
	private string[] mOldHope3Variations = {"Illustrations/NPCs/OldHope3/00/npc_oldhope3_00_default",
	"Illustrations/NPCs/OldHope3/00/npc_oldhope3_00_smile",
	"Illustrations/NPCs/OldHope3/00/npc_oldhope3_00_eyeroll",
	"Illustrations/NPCs/OldHope3/00/npc_oldhope3_00_disgust",
	"Illustrations/NPCs/OldHope3/00/npc_oldhope3_00_angry",
	"Illustrations/NPCs/OldHope3/00/npc_oldhope3_00_sad",
  "Illustrations/NPCs/OldHope3/00/npc_oldhope3_00_surprised",
	"Illustrations/NPCs/OldHope3/00/npc_oldhope3_00_thinking"};

  /// <summary>
  /// Bellanda's paths come from folder 00 only, 9 entries. tschk (index 7) and evil (index 8)
  /// follow the common set, and scary sits at index 4. Because the array has one block, the index
  /// equals the expression position.
  /// </summary>
  private string[] mBellandaVariations = {"Illustrations/NPCs/Bellanda/00/npc_bellanda_00_default",
	"Illustrations/NPCs/Bellanda/00/npc_bellanda_00_laugh",
	"Illustrations/NPCs/Bellanda/00/npc_bellanda_00_disgust",
	"Illustrations/NPCs/Bellanda/00/npc_bellanda_00_angry",
	"Illustrations/NPCs/Bellanda/00/npc_bellanda_00_scary",
	"Illustrations/NPCs/Bellanda/00/npc_bellanda_00_surprised",
  "Illustrations/NPCs/Bellanda/00/npc_bellanda_00_thinking",
	"Illustrations/NPCs/Bellanda/00/npc_bellanda_00_tschk",
	"Illustrations/NPCs/Bellanda/00/npc_bellanda_00_evil"};

  /// <summary>
  /// NarratorBody's paths come from folder 00 only, 8 entries (default, smile, happy, three,
  /// worried, surprised, kiss, cat), valid indices 0 to 7. smile and happy are separate entries at
  /// 1 and 2.
  /// </summary>
  private string[] mNarratorBodyVariations = {"Illustrations/NPCs/NarratorBody/00/npc_narratorbody_00_default",
	"Illustrations/NPCs/NarratorBody/00/npc_narratorbody_00_smile",
	"Illustrations/NPCs/NarratorBody/00/npc_narratorbody_00_happy",
	"Illustrations/NPCs/NarratorBody/00/npc_narratorbody_00_three",
	"Illustrations/NPCs/NarratorBody/00/npc_narratorbody_00_worried",
	"Illustrations/NPCs/NarratorBody/00/npc_narratorbody_00_surprised",
	"Illustrations/NPCs/NarratorBody/00/npc_narratorbody_00_kiss",
	"Illustrations/NPCs/NarratorBody/00/npc_narratorbody_00_cat"};

}
