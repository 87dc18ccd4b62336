/*
 * Fills EventManager arrays from upper-case string keys, builds Resources paths for NPC, location
 * and library sprites, and tidies text lines, as one part of a partial MonoBehaviour. Every append
 * helper grows its array by copying it into a new array one slot longer and writes the new array
 * back through a ref to the EventManager field or event member. Validation problems are logged
 * through Debug and reported by setting the caller's ref flag rProcessWithoutErrors to false;
 * nothing here sets it back to true, so a caller can run many steps and check the flag once. The
 * sprite file names built by GetNpcSpritePath have the npc_<name>_<outfit>_<mood> form that
 * ExtractNpcNameFromSprite reads back, so the two must change together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NGameConstants;

public partial class EventManagerEditor_Helper : MonoBehaviour {

    /// <summary>
    /// Appends aNewEventIndex to one EventManager array, chosen by location key and player color:
    /// nine location keys times four colors. Keys are matched exactly and case-sensitively. A
    /// location or color with no case falls through, so nothing is appended and no error is
    /// flagged. The plain "LIBRARY" key used by GetLocationSpritesPath has no case here; library
    /// events arrive under their four LIBRARY_ sub-keys. Adding the same index twice stores it
    /// twice.
    /// </summary>
    void AddNewStandardEventToArrays(    EventManager    aEventManager,
                                            string          aLocation,
                                            NGameConstants.EPlayerColor      aPlayer,
                                            int             aNewEventIndex)
    {
        switch (aLocation)
        {
            case "CLASS":
                switch (aPlayer)
                {
                    case EPlayerColor.Blue:
                        // Passing the field by ref lets AddIntToArray replace the array object
                        // held by aEventManager itself, not a local copy of the reference.
                        AddIntToArray(ref aEventManager.Standard_Class_Blue, aNewEventIndex);
                        break;
                    case EPlayerColor.Green:
                        AddIntToArray(ref aEventManager.Standard_Class_Green, aNewEventIndex);
                        break;
                    case EPlayerColor.Red:
                        AddIntToArray(ref aEventManager.Standard_Class_Red, aNewEventIndex);
                        break;
                    case EPlayerColor.Yellow:
                        AddIntToArray(ref aEventManager.Standard_Class_Yellow, aNewEventIndex);
                        break;
                }
                break;
            case "GYM":
                switch (aPlayer)
                {
                    case EPlayerColor.Blue:
                        AddIntToArray(ref aEventManager.Standard_Gym_Blue, aNewEventIndex);
                        break;
                    case EPlayerColor.Green:
                        AddIntToArray(ref aEventManager.Standard_Gym_Green, aNewEventIndex);
                        break;
                    case EPlayerColor.Red:
                        AddIntToArray(ref aEventManager.Standard_Gym_Red, aNewEventIndex);
                        break;
                    case EPlayerColor.Yellow:
                        AddIntToArray(ref aEventManager.Standard_Gym_Yellow, aNewEventIndex);
                        break;
                }
                break;
            case "OUTDOORS":
                switch (aPlayer)
                {
                    case EPlayerColor.Blue:
                        AddIntToArray(ref aEventManager.Standard_Outdoors_Blue, aNewEventIndex);
                        break;
                    case EPlayerColor.Green:
                        AddIntToArray(ref aEventManager.Standard_Outdoors_Green, aNewEventIndex);
                        break;
                    case EPlayerColor.Red:
                        AddIntToArray(ref aEventManager.Standard_Outdoors_Red, aNewEventIndex);
                        break;
                    case EPlayerColor.Yellow:
                        AddIntToArray(ref aEventManager.Standard_Outdoors_Yellow, aNewEventIndex);
                        break;
                }
                break;
            case "AUDITORIUM":
                switch (aPlayer)
                {
                    case EPlayerColor.Blue:
                        AddIntToArray(ref aEventManager.Standard_Auditorium_Blue, aNewEventIndex);
                        break;
                    case EPlayerColor.Green:
                        AddIntToArray(ref aEventManager.Standard_Auditorium_Green, aNewEventIndex);
                        break;
                    case EPlayerColor.Red:
                        AddIntToArray(ref aEventManager.Standard_Auditorium_Red, aNewEventIndex);
                        break;
                    case EPlayerColor.Yellow:
                        AddIntToArray(ref aEventManager.Standard_Auditorium_Yellow, aNewEventIndex);
                        break;
                }
                break;
            case "BATHROOMS":
                switch (aPlayer)
                {
                    case EPlayerColor.Blue:
                        AddIntToArray(ref aEventManager.Standard_Bathrooms_Blue, aNewEventIndex);
                        break;
                    case EPlayerColor.Green:
                        AddIntToArray(ref aEventManager.Standard_Bathrooms_Green, aNewEventIndex);
                        break;
                    case EPlayerColor.Red:
                        AddIntToArray(ref aEventManager.Standard_Bathrooms_Red, aNewEventIndex);
                        break;
                    case EPlayerColor.Yellow:
                        AddIntToArray(ref aEventManager.Standard_Bathrooms_Yellow, aNewEventIndex);
                        break;
                }
                break;
            case "LIBRARY_KS":
                switch (aPlayer)
                {
                    case EPlayerColor.Blue:
                        AddIntToArray(ref aEventManager.Standard_Library_KS_Blue, aNewEventIndex);
                        break;
                    case EPlayerColor.Green:
                        AddIntToArray(ref aEventManager.Standard_Library_KS_Green, aNewEventIndex);
                        break;
                    case EPlayerColor.Red:
                        AddIntToArray(ref aEventManager.Standard_Library_KS_Red, aNewEventIndex);
                        break;
                    case EPlayerColor.Yellow:
                        AddIntToArray(ref aEventManager.Standard_Library_KS_Yellow, aNewEventIndex);
                        break;
                }
                break;
            case "LIBRARY_POKER":
                switch (aPlayer)
                {
                    case EPlayerColor.Blue:
                        AddIntToArray(ref aEventManager.Standard_Library_Poker_Blue, aNewEventIndex);
                        break;
                    case EPlayerColor.Green:
                        AddIntToArray(ref aEventManager.Standard_Library_Poker_Green, aNewEventIndex);
                        break;
                    case EPlayerColor.Red:
                        AddIntToArray(ref aEventManager.Standard_Library_Poker_Red, aNewEventIndex);
                        break;
                    case EPlayerColor.Yellow:
                        AddIntToArray(ref aEventManager.Standard_Library_Poker_Yellow, aNewEventIndex);
                        break;
                }
                break;
            case "LIBRARY_BITCOIN":
                switch (aPlayer)
                {
                    case EPlayerColor.Blue:
                        AddIntToArray(ref aEventManager.Standard_Library_Bitcoin_Blue, aNewEventIndex);
                        break;
                    case EPlayerColor.Green:
                        AddIntToArray(ref aEventManager.Standard_Library_Bitcoin_Green, aNewEventIndex);
                        break;
                    case EPlayerColor.Red:
                        AddIntToArray(ref aEventManager.Standard_Library_Bitcoin_Red, aNewEventIndex);
                        break;
                    case EPlayerColor.Yellow:
                        AddIntToArray(ref aEventManager.Standard_Library_Bitcoin_Yellow, aNewEventIndex);
                        break;
                }
                break;
            case "LIBRARY_SCAM":
                switch (aPlayer)
                {
                    case EPlayerColor.Blue:
                        AddIntToArray(ref aEventManager.Standard_Library_Scam_Blue, aNewEventIndex);
                        break;
                    case EPlayerColor.Green:
                        AddIntToArray(ref aEventManager.Standard_Library_Scam_Green, aNewEventIndex);
                        break;
                    case EPlayerColor.Red:
                        AddIntToArray(ref aEventManager.Standard_Library_Scam_Red, aNewEventIndex);
                        break;
                    case EPlayerColor.Yellow:
                        AddIntToArray(ref aEventManager.Standard_Library_Scam_Yellow, aNewEventIndex);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Grows the array by one. It copies the old contents into a new array of Length + 1 and writes
    /// the value in the last slot, so earlier entries keep their positions: {4, 9} with 7 becomes
    /// {4, 9, 7}. The incoming array must not be null, because Clone is called on it before any
    /// check, unlike AddLoveModificatorToArray and AddNewRestrictionToEvent, which turn null into
    /// an empty array first.
    /// </summary>
    void AddIntToArray( ref int[]   aArrayToModify,
                        int         aIntToAdd)
    {
        int[] lTempArray = (int[])aArrayToModify.Clone();
        // Reassigning the ref parameter is how the grown array reaches the caller's field.
        aArrayToModify = new int[aArrayToModify.Length + 1];
        for (int i = 0; i < lTempArray.Length; i++)
        {
            aArrayToModify[i] = lTempArray[i];
        }
        aArrayToModify[aArrayToModify.Length - 1] = aIntToAdd;
    }

    /// <summary>
    /// Adds one restriction to the event at aEventIndex unless one with the same type and the same
    /// data string is already there. The duplicate test ignores aTrueOrFalse, so the same type and
    /// data with the opposite flag also count as repeated. On a repeat it logs a warning, clears
    /// rProcessWithoutErrors and leaves the array unchanged.
    /// </summary>
    void AddNewRestrictionToEvent(  EventManager                    aEventManager,
                                    int                             aEventIndex,
                                    NGameConstants.EEventRestrictionType  aRestrictionType,
                                    bool                            aTrueOrFalse,
                                    string                          aRestrictionData,
                                    string                          aEventName,
                                    ref bool                        rProcessWithoutErrors)
    {
        // A null restriction list is replaced by an empty one, so the duplicate loop and the copy
        // in AddRestrictionToArray can run on events that have no restrictions yet.
        if (aEventManager.Events[aEventIndex].EventRestrictions == null)
        {
            aEventManager.Events[aEventIndex].EventRestrictions = new EventManager.CEventFlow.CEventRestriction[0];
        }

        // check if this restriction data has already been added to avoid conflicts
        for (int i = 0; i < aEventManager.Events[aEventIndex].EventRestrictions.Length; i++)
        {
            // Data strings are compared with ==, which is ordinal and case-sensitive, so "ABC" and
            // "abc" count as different restrictions.
            if (aEventManager.Events[aEventIndex].EventRestrictions[i].RestrictionType == aRestrictionType
                && aEventManager.Events[aEventIndex].EventRestrictions[i].RestrictionData == aRestrictionData)
            {
                Debug.LogWarning("Error! Repeated restriction: " + aRestrictionType + " -> " + aRestrictionData + " in " + aEventName);
                rProcessWithoutErrors = false;
                return;
            }
        }

        AddRestrictionToArray(ref aEventManager.Events[aEventIndex].EventRestrictions, aRestrictionType, aTrueOrFalse, aRestrictionData);
    }

    /// <summary>
    /// Uses the same grow-by-one copy as AddIntToArray and builds a new CEventRestriction from the
    /// three values for the last slot. It needs a non-null array, which AddNewRestrictionToEvent
    /// guarantees.
    /// </summary>
    void AddRestrictionToArray( ref EventManager.CEventFlow.CEventRestriction[] aArrayToModify,
                                NGameConstants.EEventRestrictionType aRestrictionType,
                                bool aTrueOrFalse,
                                string aRestrictionData)
    {
        EventManager.CEventFlow.CEventRestriction[] lTempArray = (EventManager.CEventFlow.CEventRestriction[])aArrayToModify.Clone();
        aArrayToModify = new EventManager.CEventFlow.CEventRestriction[aArrayToModify.Length + 1];
        for (int i = 0; i < lTempArray.Length; i++)
        {
            aArrayToModify[i] = lTempArray[i];
        }
        aArrayToModify[aArrayToModify.Length - 1] = new EventManager.CEventFlow.CEventRestriction(aRestrictionType, aTrueOrFalse, aRestrictionData);
    }

    /// <summary>
    /// Records aLover in one of four love lists of the event, chosen by the option path key. The
    /// lover must appear exactly, case included, in NpcSpeakers_ALL; otherwise an error is logged,
    /// rProcessWithoutErrors is cleared and nothing is added. A path key with no case adds nothing
    /// and flags no error, and repeated calls with the same lover add it again.
    /// </summary>
    void AddNewLoveModificatorToEvent(  EventManager    aEventManager,
                                        int             aEventIndex,
                                        string          lCurrentOptionPathScenes,
                                        string          aLover,
                                        string          aEventName,
                                        ref bool rProcessWithoutErrors)
    {
        // check if the lover is correct
        List<string> lCheckLover = new List<string>(NGameConstants.GameConstants.NpcSpeakers_ALL);
        if (!lCheckLover.Contains(aLover))
        {
            Debug.LogError("Error! Unrecognized Love interest: " + aLover + " in " + aEventName);
            rProcessWithoutErrors = false;
            return;
        }

        // Each key picks the love list for one outcome of one option; the event must already exist
        // at aEventIndex in Events.
        switch (lCurrentOptionPathScenes)
        {
            case "OPTION1_SUCCESS":
                AddLoveModificatorToArray(ref aEventManager.Events[aEventIndex].Option1Success_Loves, aLover);
                break;
            case "OPTION1_FAILURE":
                AddLoveModificatorToArray(ref aEventManager.Events[aEventIndex].Option1Failure_Loves, aLover);
                break;
            case "OPTION2_SUCCESS":
                AddLoveModificatorToArray(ref aEventManager.Events[aEventIndex].Option2Success_Loves, aLover);
                break;
            case "OPTION2_FAILURE":
                AddLoveModificatorToArray(ref aEventManager.Events[aEventIndex].Option2Failure_Loves, aLover);
                break;
        }   // end of switch (lCurrentOptionPathScenes)
    }

    /// <summary>
    /// Appends one name and treats a null array as empty, so the first lover added to an option
    /// creates the array: null with "VERA" becomes {"VERA"}.
    /// </summary>
    void AddLoveModificatorToArray( ref string[] aArrayToModify,
                                    string aLover)
    {
        if (aArrayToModify == null)
        {
            aArrayToModify = new string[0];
        }
        string[] lTempArray = (string[])aArrayToModify.Clone();
        aArrayToModify = new string[aArrayToModify.Length + 1];
        for (int i = 0; i < lTempArray.Length; i++)
        {
            aArrayToModify[i] = lTempArray[i];
        }
        aArrayToModify[aArrayToModify.Length - 1] = aLover;
    }

    /// <summary>
    /// Builds a Resources path for an NPC sprite from an upper-case name key, an outfit number and
    /// a mood. The outfit is written with at least two digits, both as a folder and inside the file
    /// name, and the mood is lower-cased. Example: "POLLY", 2, "Default" gives
    /// "Illustrations/NPCs/Polly/02/npc_polly_02_default". aMood must not be null.
    /// </summary>
    string GetNpcSpritePath(    string  aNpcName, 
                                int     aOutfit, 
                                string  aMood)
    {
        string lPath = "Illustrations/NPCs/";

        switch (aNpcName)
        {
            case "POLLY":
                // The "00" format pads to two digits: 5 becomes "05", 12 stays "12" and 100 gives
                // "100".
                lPath += "Polly/" + aOutfit.ToString("00") + "/npc_polly";
                break;
            case "VERA":
                lPath += "Vera/" + aOutfit.ToString("00") + "/npc_vera";
                break;
            case "LIAM":
                lPath += "Liam/" + aOutfit.ToString("00") + "/npc_liam";
                break;
            case "DAMIEN":
                lPath += "Damien/" + aOutfit.ToString("00") + "/npc_damien";
                break;
            case "SCOTT":
                lPath += "Scott/" + aOutfit.ToString("00") + "/npc_scott";
                break;
            case "MIRANDA":
                lPath += "Miranda/" + aOutfit.ToString("00") + "/npc_miranda";
                break;
            case "SHOPKEEPER":
                lPath += "Shopkeeper/" + aOutfit.ToString("00") + "/npc_shopkeeper";
                break;
            case "COACH":
                lPath += "Coach/" + aOutfit.ToString("00") + "/npc_coach";
                break;
            case "COVEN":
                lPath += "Coven/" + aOutfit.ToString("00") + "/npc_coven";
                break;
            case "HUNTER":
                lPath += "Hunter/" + aOutfit.ToString("00") + "/npc_hunter";
                break;
            case "PRINCE":
                lPath += "Prince/" + aOutfit.ToString("00") + "/npc_prince";
                break;
            case "WOLFPACK":
                lPath += "WolfPack/" + aOutfit.ToString("00") + "/npc_wolfpack";
                break;
            case "BLOBERT":
                lPath += "Blobert/" + aOutfit.ToString("00") + "/npc_blobert";
                break;
            case "FIRSTCALCULESTER":
                lPath += "FirstCalculester/" + aOutfit.ToString("00") + "/npc_firstcalculester";
                break;
            case "FAITH":
                lPath += "Faith/" + aOutfit.ToString("00") + "/npc_faith";
                break;
            case "HOPE":
                lPath += "Hope/" + aOutfit.ToString("00") + "/npc_hope";
                break;
            case "JOY":
                lPath += "Joy/" + aOutfit.ToString("00") + "/npc_joy";
                break;
            case "PHEEL":
                lPath += "Pheel/" + aOutfit.ToString("00") + "/npc_pheel";
                break;
            case "ZOE":
                lPath += "Zoe/" + aOutfit.ToString("00") + "/npc_zoe";
                break;
            case "CALCULESTER":
                lPath += "Calculester/" + aOutfit.ToString("00") + "/npc_calculester";
                break;
            case "COUPLE":
                lPath += "Couple/" + aOutfit.ToString("00") + "/npc_couple";
                break;
            case "LEONARD":
                lPath += "Leonard/" + aOutfit.ToString("00") + "/npc_leonard";
                break;
            case "DAHLIA":
                lPath += "Dahlia/" + aOutfit.ToString("00") + "/npc_dahlia";
                break;
            case "DMITRI":
                lPath += "Dmitri/" + aOutfit.ToString("00") + "/npc_dmitri";
                break;
            case "CULT":
                lPath += "Cult/" + aOutfit.ToString("00") + "/npc_cult";
                break;
            case "FELLOWSTUDENT":
                lPath += "FellowStudent/" + aOutfit.ToString("00") + "/npc_fellowstudent";
                break;
            case "BELLANDA":
                lPath += "Bellanda/" + aOutfit.ToString("00") + "/npc_bellanda";
                break;
            case "NORAH":
                lPath += "Norah/" + aOutfit.ToString("00") + "/npc_norah";
                break;
            case "EVILFAITH":
                lPath += "EvilFaith/" + aOutfit.ToString("00") + "/npc_evilfaith";
                break;
            case "OLDHOPE1":
                lPath += "OldHope1/" + aOutfit.ToString("00") + "/npc_oldhope1";
                break;
            case "OLDHOPE2":
                lPath += "OldHope2/" + aOutfit.ToString("00") + "/npc_oldhope2";
                break;
            case "OLDHOPE3":
                lPath += "OldHope3/" + aOutfit.ToString("00") + "/npc_oldhope3";
                break;
            case "NARRATORBODY":
                lPath += "NarratorBody/" + aOutfit.ToString("00") + "/npc_narratorbody";
                break;
            
            // A name with no case, including a lower-case spelling of a known one, returns before
            // the suffix is added, so the caller receives an empty string rather than a partial
            // path.
            default:
                return string.Empty;
        } // end of switch (aNpcName)

        // The file name repeats the padded outfit, giving npc_<name>_<outfit>_<mood>, which
        // ExtractNpcNameFromSprite relies on to read the name back.
        lPath = lPath + "_" + aOutfit.ToString("00") + "_" + aMood.ToLower();

        return lPath;
    }

    /// <summary>
    /// Works out which outfit an NPC wears in an event. NPCs not in LovableNpcs_ALL always get 0.
    /// Otherwise a forced entry of the form text:number that mentions the NPC decides, converted
    /// from 1-based to 0-based. Without one, gym events get 2, auditorium events get 3 and other
    /// locations get 0. Format errors and repeated entries for the same NPC log errors and clear
    /// rProcessWithoutErrors.
    /// </summary>
    int CheckForcedOutfitForNpc(List<string>    aForcedOutfits, 
                                string          aNpcName,
                                string          lEventLocation,
                                string          aEventName, 
                                ref bool rProcessWithoutErrors)
    {
        // check if the NPC can vary outfits
        bool lNpcCanVaryOutfits = false;
        // Both sides are upper-cased, so this membership test ignores case, unlike the Contains
        // test on the forced entries below.
        for (int l = 0; l < GameConstants.LovableNpcs_ALL.Length; l++)
        {
            if (GameConstants.LovableNpcs_ALL[l].ToUpper() == aNpcName.ToUpper())
            {
                lNpcCanVaryOutfits = true;
                break;
            }
        }
        if (!lNpcCanVaryOutfits)
        {
            // no need to check any more if the NPC can't vary outfits
            return 0;
        }

        int returnOutfit = 0;
        bool lFoundOutfitForCurrentNPC = false;
        if (aForcedOutfits.Count > 0)
        {
            for (int l = 0; l < aForcedOutfits.Count; l++)
            {
                // An entry matches when it contains the NPC name anywhere as a case-sensitive
                // substring; the part before the colon is not compared on its own.
                if (aForcedOutfits[l].Contains(aNpcName))
                {
                    // A second matching entry is reported, but parsing still goes on, so the last
                    // entry that parses decides the outfit.
                    if (lFoundOutfitForCurrentNPC)
                    {
                        // we've already looked for an outfit for this NPC, error...too many forced outfits
                        Debug.LogError("Error! Several outfits for same NPC on same event: " + aNpcName + ", " + aEventName);
                        rProcessWithoutErrors = false;
                    }

                    // found outfit for forced NPC
                    try
                    {
                        // Parses everything after the first colon, so "VERA:3" gives 3. With no
                        // colon, IndexOf returns -1, the whole entry is parsed, and int.Parse
                        // throws for non-numeric text, which lands in the catch.
                        returnOutfit = int.Parse(aForcedOutfits[l].Substring(aForcedOutfits[l].IndexOf(':') + 1));
                        // Only positive values are shifted: "VERA:3" ends as 2, while "VERA:0"
                        // stays 0, the same as "VERA:1".
                        if (returnOutfit > 0)
                        {
                            // outfits from arrays start at 1, not 0
                            returnOutfit--;
                        }
                        lFoundOutfitForCurrentNPC = true;       // found
                    }
                    catch (Exception ex)
                    {
                        // A failed parse leaves lFoundOutfitForCurrentNPC unchanged, so if no
                        // other entry parses, the location default below is used.
                        Debug.LogError("Error! Unrecognized outfit: " + aForcedOutfits[l] + ", " + aEventName + " :: " + ex);
                        rProcessWithoutErrors = false;
                    }
                }
            } // end of for (int l = 0; l < aForcedOutfits.Count; l++)
        }

        // ESchoolLocation.Gym.ToString() yields the member name "Gym", so the test matches "GYM"
        // in any case. These defaults are returned as they stand, without the decrement applied to
        // parsed values. lEventLocation must not be null when this point is reached.
        if (!lFoundOutfitForCurrentNPC)
        {
            // we haven't found a forced outfit for this NPC, let's assign default values depending on location
            if (ESchoolLocation.Gym.ToString().ToUpper() == lEventLocation.ToUpper())
            {
                return 2;
            }
            else if (ESchoolLocation.Auditorium.ToString().ToUpper() == lEventLocation.ToUpper())
            {
                return 3;
            }
        }

        return returnOutfit;
    }

    /// <summary>
    /// Sets the sprite and the large flag for an NPC that is on screen but not speaking. "NONE", in
    /// any case, leaves both ref values as they were. When the previous sprite already shows the
    /// same NPC it is kept, so that NPC's earlier outfit and mood carry over; otherwise the Default
    /// mood sprite for aOutfit is loaded.
    /// </summary>
    void PlaceNpcSpriteForNonSpeaker(ref Sprite   aCurrentSprite, 
                                    ref bool    aIsLargeSpeaker,
                                    Sprite      aPreviousSprite,
                                    string      aNonSpeaker,
                                    int         aOutfit)
    {
        // Upper-casing lets the name match the upper-case keys of GetNpcSpritePath and the
        // upper-cased name read back from the previous sprite.
        aNonSpeaker = aNonSpeaker.ToUpper();
        if (aNonSpeaker == "NONE")
        {
            return;
        }

        // The large flag is updated even when the previous sprite is reused below.
        aIsLargeSpeaker = IsLargeSpeaker(aNonSpeaker);

        if (aPreviousSprite != null && ExtractNpcNameFromSprite(aPreviousSprite) == aNonSpeaker)
        {
            aCurrentSprite = aPreviousSprite;
        }
        else
        {
            // Resources.Load returns null when no asset exists at the path, and the cast keeps
            // null, so an NPC with no path case leaves aCurrentSprite null.
            aCurrentSprite = (Sprite)Resources.Load(GetNpcSpritePath(aNonSpeaker, aOutfit, "Default"), typeof(Sprite));
        }
    }

    /// <summary>
    /// Reads the NPC key back out of a sprite name made by GetNpcSpritePath: the text between the
    /// first and second underscore, upper-cased. "npc_polly_02_default" gives "POLLY". A null
    /// sprite gives "NONE", the same marker PlaceNpcSpriteForNonSpeaker treats as no NPC. The name
    /// needs at least two underscores; with fewer, the second Substring gets a length of -1 and
    /// throws.
    /// </summary>
    string ExtractNpcNameFromSprite(Sprite aSprite)
    {
        if (aSprite == null)
        {
            return "NONE";
        }

        string lNpcName = aSprite.name;
        lNpcName = lNpcName.Substring(lNpcName.IndexOf('_') + 1);
        lNpcName = lNpcName.Substring(0, lNpcName.IndexOf('_'));
        lNpcName = lNpcName.ToUpper();

        return lNpcName;
    }

    /// <summary>
    /// Maps an upper-case location key to a background path and, for CLASS, GYM and OUTDOORS only,
    /// a foreground path. Every other outcome returns oPathFG as an empty string. Most keys append
    /// to the Locations folder, while the ending keys replace the whole path. For a null, empty or
    /// unknown key it logs, clears rProcessWithoutErrors and returns false, and oPathBG is left as
    /// the bare folder prefix.
    /// </summary>
    bool GetLocationSpritesPath(string aEventName, string lEventLocation, out string oPathBG, out string oPathFG, ref bool rProcessWithoutErrors)
    {
        bool lSuccess = true;
        bool lRequiresForeground = false;
        oPathBG = "Illustrations/Locations/";
        oPathFG = "Illustrations/Locations/";

        // Null is tested before the switch so it gets the same unknown-location message as an
        // unrecognised key.
        if (lEventLocation != null)
        {
            switch (lEventLocation)
            {
                // locations
                case "BATHROOMS":
                    oPathBG += "Bathroom/bathroom_blank";
                    break;
                case "CLASS":
                    oPathBG += "Class/class_blank";
                    lRequiresForeground = true;
                    oPathFG += "Class/class_foreground";
                    break;
                case "GYM":
                    oPathBG += "Gym/gym_blank";
                    lRequiresForeground = true;
                    oPathFG += "Gym/gym_foreground";
                    break;
                case "AUDITORIUM":
                    oPathBG += "Auditorium/auditorium_blank";
                    break;
                case "OUTDOORS":
                    oPathBG += "Outdoors/outdoors_blank";
                    lRequiresForeground = true;
                    oPathFG += "Outdoors/outdoors_foreground";
                    break;
                case "LIBRARY":
                    oPathBG += "Library/library_blank";
                    break;
                case "CAFETERIA":
                    oPathBG += "Cafeteria/cafeteria_blank";
                    break;
                case "GENERIC_BG_BRIGHT":
                    // Assignment rather than += because these backgrounds sit under Endings,
                    // outside the Locations folder.
                    oPathBG = "Illustrations/Endings/generic_bg_bright";
                    break;
                case "GENERIC_BG_DARK":
                    oPathBG = "Illustrations/Endings/generic_bg_dark";
                    break;
                case "FAILURE_BG":
                    oPathBG = "Illustrations/Endings/Failure/ending_failure_blank";
                    break;
                case "CALCOTS":
                    oPathBG += "calcots";
                    break;
                case "CORREFOCS":
                    oPathBG += "correfocs";
                    break;
                case "CASTELLERS":
                    oPathBG += "castellers";
                    break;
                case "ACTUAL_FOREST":
                    oPathBG += "actual_forest";
                    break;
                case "NOTEBOOK":
                    oPathBG += "notebook";
                    break;

                // slide events
                case "HOPE_MEMORY":
                    oPathBG += "hope_memory";
                    break;
                case "HOPE_GROUP":
                    oPathBG += "Anim_HopeGroup/HopeGroup1";
                    break;
                case "HOPE_DEATHS":
                    oPathBG += "Anim_HopeDeaths/HopeDeaths1";
                    break;
                case "FOURTHWALL_BLACKOUT":
                    oPathBG += "fourthwall_blackout";
                    break;
                case "AMANDA_PORTRAIT":
                    oPathBG = oPathBG + "amanda_portrait";
                    break;
                case "BELLANDA_PORTRAIT":
                    oPathBG = oPathBG + "bellanda_portrait";
                    break;
                case "LAUDANDA_PORTRAIT":
                    oPathBG = oPathBG + "laudanda_portrait";
                    break;
                case "MIRANDA_DOODLE":
                    oPathBG = oPathBG + "miranda_doodle";
                    break;

                // An empty key differs from an unknown one only in its message; both fail the same
                // way.
                case "":
                    lSuccess = false;
                    Debug.LogError("Location not set! in " + aEventName);
                    rProcessWithoutErrors = false;
                    break;

                default:
                    lSuccess = false;
                    Debug.LogError("Location unknown! -> " + lEventLocation + " in " + aEventName);
                    rProcessWithoutErrors = false;
                    break;
            } // end of switch (event location)
        } // end of if location != null
        else
        {
            lSuccess = false;
            Debug.LogError("Location unknown! -> " + lEventLocation + " in " + aEventName);
            rProcessWithoutErrors = false;
        }

        // Cleared at the end so callers can test oPathFG for emptiness, including after a failed
        // lookup that never set a foreground.
        if (!lRequiresForeground)
        {
            oPathFG = string.Empty;
        }

        return lSuccess;

    }

    /// <summary>
    /// Fixed background paths. The cafeteria, bright generic and failure strings repeat those in
    /// the matching GetLocationSpritesPath cases, so moving one of those assets means changing both
    /// places.
    /// </summary>
    string GetCafeteriaBG()
    {
        return "Illustrations/Locations/Cafeteria/cafeteria_blank";
    }

    string GetGenericBG()
    {
        return "Illustrations/Endings/generic_bg_bright";
    }

    string GetEndingFailureBG()
    {
        return "Illustrations/Endings/Failure/ending_failure_blank";
    }

    string GetEndingSuccessBG()
    {
        return "Illustrations/Endings/Success/ending_success_blank";
    }

    /// <summary>
    /// Trims the ' ' character from both ends, not just the start, and no other whitespace such as
    /// tabs or line breaks. Both loops stop once one character is left, so "   " becomes " " rather
    /// than empty, while "  Hi " becomes "Hi". An empty string is returned unchanged; a null one
    /// throws on Length.
    /// </summary>
    public static void RemoveSpacesAtStart(ref string aString)
    {
        // removes all the initial blank spaces from a string
        while (aString.Length > 1 && aString[0] == ' ')
        {
            aString = aString.Substring(1);
        }

        // removes all the finals blank spaces after the string
        while (aString.Length > 1 && aString[aString.Length - 1] == ' ')
        {
            aString = aString.Substring(0, aString.Length - 1);
        }
    }

    /// <summary>
    /// The string must hold at least one character, since index 0 is read without a check. Only a
    /// letter in the first position is raised, using invariant culture so the result does not
    /// depend on the machine's language; " hi" stays as it is.
    /// </summary>
    public static void SetFirstLetterToUppercase(ref string aString)
    {
        // set first letter to uppercase
        if (char.IsLetter(aString[0]))
        {
            aString = aString[0].ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture) + aString.Substring(1);
        }
    }

    /// <summary>
    /// Adds a full stop when the last character is not one that
    /// GameConstants.IsPunctuationCharacter accepts, so "Hello" becomes "Hello.". The string must
    /// not be empty, as the last index is read directly.
    /// </summary>
    public static void CheckAddFinalPoint(ref string aString)
    {
        // if last letter is not type of punctuation: +"."
        if (!GameConstants.IsPunctuationCharacter(aString[aString.Length - 1]))
        {
            aString = aString + ".";
        }
    }

    /// <summary>
    /// Builds the background for one of the four library standard events, with the player color
    /// appended in lower case. "LIBRARY_POKER" with Red gives
    /// "Illustrations/Locations/Library/Poker/library_poker_red". An unknown event key logs, clears
    /// rProcessWithoutErrors, skips the color and returns false, leaving the folder prefix. A color
    /// with no case still returns true, with the path ending in the underscore.
    /// </summary>
    bool GetLibraryStandardEventSpritesPath(    string                  aLibraryStandardEvent, 
                                                NGameConstants.EPlayerColor   aPlayerColor, 
                                                out string              oPathBG, 
                                                ref bool                rProcessWithoutErrors)
    {
        bool lSuccess = true;
        oPathBG = "Illustrations/Locations/Library/";
        
        switch (aLibraryStandardEvent)
        {
            case "LIBRARY_KS":
                oPathBG += "Kickstarter/library_kickstarter_";
                break;
            case "LIBRARY_POKER":
                oPathBG += "Poker/library_poker_";
                break;
            case "LIBRARY_BITCOIN":
                oPathBG += "Bitcoins/library_bitcoins_";
                break;
            case "LIBRARY_SCAM":
                oPathBG += "Scam/library_scam_";
                break;
            default:
                lSuccess = false;
                Debug.LogError("Event unknown! -> " + aLibraryStandardEvent);
                rProcessWithoutErrors = false;
                break;
        } // end of switch (library event)

        if (lSuccess)
        {
            switch (aPlayerColor)
            {
                case EPlayerColor.Blue:
                    oPathBG += "blue";
                    break;
                case EPlayerColor.Green:
                    oPathBG += "green";
                    break;
                case EPlayerColor.Red:
                    oPathBG += "red";
                    break;
                case EPlayerColor.Yellow:
                    oPathBG += "yellow";
                    break;
            }
        }

        return lSuccess;

    }

    /// <summary>
    /// Exact, case-sensitive membership test against NpcSpeakers_ALL, the same list
    /// AddNewLoveModificatorToEvent checks lovers against.
    /// </summary>
    bool IsSpeaker(string aSeparator)
    {
        for (int i = 0; i < GameConstants.NpcSpeakers_ALL.Length; i++)
        {
            if (aSeparator == GameConstants.NpcSpeakers_ALL[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Linear, case-sensitive search of mLargeSpeakers, so callers must pass names in the same case
    /// as that list; PlaceNpcSpriteForNonSpeaker passes an upper-case name.
    /// </summary>
    bool IsLargeSpeaker(string aSpeaker)
    {
        for (int i = 0; i < mLargeSpeakers.Length; i++)
        {
            if (aSpeaker == mLargeSpeakers[i])
            {
                return true;
            }
        }

        return false;
    }

    // method to call after adding + - to numbers that reference a player color/anxiety/attribute
    string FixStatModificators(string aAllLines)
    {
        // Runs the plus pass before the minus pass on a copy and returns the result. The minus
        // pass scans the text as already changed by the plus pass, and each pass leaves modifiers
        // that already have a single space unchanged.
        string lAllLines = aAllLines;

        // positives: +17 BLUE
        CheckAndAddSpaceToStatModificators(ref lAllLines, true);

        // negatives: -17 BLUE
        CheckAndAddSpaceToStatModificators(ref lAllLines, false);

        return lAllLines;
    }

    // common routine to add space to stat modification (- or +) before or after the number
    public void CheckAndAddSpaceToStatModificators(ref string aText, bool aPositiveOrNegative)
    {
        // list to track all indexes where a +number|color has been found
        List<int> lStartIndex = new List<int>();
        // Finds sign-number-capital-word modifiers in aText and rewrites each with exactly one
        // space between the number and its words. A match is the sign, one or more digits, one
        // skipped character, then a run of capitals, optionally followed by more space-separated
        // capital words. "Gain +17BLUE." becomes "Gain +17 BLUE.", while "+17 BLUE" is left as it
        // is.
        List<int> lEndIndex = new List<int>();
        // Start position of the next IndexOf search; it moves one past each sign found.
        int lCurrentIndex = 0;
        int lPlusIndex = -1;
        string lSymbol = aPositiveOrNegative ? "+" : "-";
        bool lFoundStat = false;

        do
        {
            // check if we find an + or - in the text that hasn't been processed before
            lPlusIndex = aText.IndexOf(lSymbol, lCurrentIndex);

            // A sign not followed by a digit, such as a hyphen between words, is passed over
            // without recording anything.
            if (lPlusIndex != -1)
            {
                // look if the text after the + is a number
                lFoundStat = false;
                int lOffsetCharsLooked = 1;
                string lColors = string.Empty;
                for (; lPlusIndex + lOffsetCharsLooked < aText.Length && char.IsNumber(aText[lPlusIndex + lOffsetCharsLooked]); lOffsetCharsLooked++)
                {
                    lColors += aText[lPlusIndex + lOffsetCharsLooked];
                    lFoundStat = true;
                }

                // we've found a number, go forward
                string lColor = string.Empty;
                if (lFoundStat)
                {
                    // The character after the digits is skipped unchecked, so both "+17 BLUE" and
                    // "+17BLUE" reach the capitals; in the second case the skipped character is
                    // the B, and LUE is the run found. With two spaces, as in "+17  BLUE", a space
                    // sits where a capital is expected, so nothing is recorded.
                    lOffsetCharsLooked++;       // skip the char right after the number

                    lFoundStat = false;

                    // look if any of the next characters is an Uppercase letter
                    for (; lPlusIndex + lOffsetCharsLooked < aText.Length && char.IsUpper(aText[lPlusIndex + lOffsetCharsLooked]); lOffsetCharsLooked++)
                    {
                        lColor += aText[lPlusIndex + lOffsetCharsLooked];
                        lFoundStat = true;
                    }
                }

                // we've found the color
                if (lFoundStat)
                {
                    // Offset one past the last capital word accepted so far; each failed attempt
                    // to extend the match falls back to it.
                    int lLastRecordedIndexLookedChar = lOffsetCharsLooked;

                    // check if more modificators can be expanded
                    bool lContinueCheckingForMoreModificators = false;
                    // Each pass tries to extend the match by one more space and capital word. For
                    // "+5 BLUE RED." BLUE is taken first, then the space and RED are read, and the
                    // character after RED decides. If IsPunctuationCharacter accepts it, RED joins
                    // the match; if it is a lowercase letter, the match falls back to end after
                    // BLUE.
                    while (!lContinueCheckingForMoreModificators)
                    {
                        // check if the next char is a ' ', to see if we can find another word after the color
                        if (lPlusIndex + lOffsetCharsLooked < aText.Length && aText[lPlusIndex + lOffsetCharsLooked] == ' ')
                        {
                            // save the space position
                            lOffsetCharsLooked++;

                            // and now see if after the " " there's another uppercase word
                            if (lPlusIndex + lOffsetCharsLooked >= aText.Length || !char.IsUpper(aText[lPlusIndex + lOffsetCharsLooked]))
                            {
                                // nope, the next character is not an Uppercase, so no following text is found...restore index to last position
                                lOffsetCharsLooked = lLastRecordedIndexLookedChar;
                                lContinueCheckingForMoreModificators = true;
                                break;
                            }
                            else
                            {
                                // the next character is an Uppercase, check how long it lasts
                                for (; lPlusIndex + lOffsetCharsLooked < aText.Length && char.IsUpper(aText[lPlusIndex + lOffsetCharsLooked]); lOffsetCharsLooked++)
                                { }

                                // now this is the end of the string, there's no dot, to check anything
                                if (lPlusIndex + lOffsetCharsLooked >= aText.Length)
                                {
                                    // the color is expanded up to the end of the line, there's no more options to search
                                    lOffsetCharsLooked--;
                                    lLastRecordedIndexLookedChar = lOffsetCharsLooked;      // add this data
                                    lContinueCheckingForMoreModificators = true;
                                    break;
                                }
                                else if (GameConstants.IsPunctuationCharacter(aText[lPlusIndex + lOffsetCharsLooked]))
                                {
                                    // yup, there's a punctuation character after the modificator, so we can add it and end
                                    lLastRecordedIndexLookedChar = lOffsetCharsLooked;      // add this data
                                    lContinueCheckingForMoreModificators = true;
                                    break;
                                }
                                else if (aText[lPlusIndex + lOffsetCharsLooked] != ' ')
                                {
                                    // we've already expanded the string, what follows after is not punctuation and not a new modificator
                                    // so, we've finished looking for new modificators and didn't found any
                                    // restore index to last position
                                    lOffsetCharsLooked = lLastRecordedIndexLookedChar;
                                    lContinueCheckingForMoreModificators = true;
                                    break;
                                }   // if x, last char

                                // we've found a " " after the uppercase word, so let's record the current char looked
                                lLastRecordedIndexLookedChar = lOffsetCharsLooked;
                            }
                        }   // if next char is a ' ', we can look for another word
                        else
                        {
                            // the next character is not a blank space, this means that the modificator is at the end of the detected word
                            // restore index to last position
                            lOffsetCharsLooked = lLastRecordedIndexLookedChar;
                            lContinueCheckingForMoreModificators = true;
                        }
                    }   // while x check if more modificators can be expanded

                    // now we have calculated all modificators expanded up to the end of the user defined string, add to array
                    if (lFoundStat)
                    {
                        // The start is an absolute index into aText, but the second value is the
                        // match length minus one, relative to that start, not an end position; the
                        // rewrite loop uses it that way. For "+17BLUE" at index 5 the pair is 5
                        // and 6.
                        lStartIndex.Add(lPlusIndex);
                        lEndIndex.Add(lOffsetCharsLooked - 1);
                    }

                }   // if x stat found

                // always increase lCurrentIndex to avoid infinite loops
                lCurrentIndex = lPlusIndex + 1;
                // Moving one past the sign makes each search start after the previous hit, so the
                // loop ends; a sign in the last position ends it at once.
                if (lCurrentIndex >= aText.Length)
                {
                    // we've finished, there's no more text after the previous position, out of the string
                    break;
                }
            }   //  if x                    found +

        } while (lPlusIndex != -1);

        // now iterate backwards the list we've found to create new spaces in those modificators
        for (int i = lStartIndex.Count - 1; i >= 0; i--)
        {
            // expand the value back!
            string lMod = aText.Substring(lStartIndex[i], lEndIndex[i] + 1);

            // search for the end of the modificator +-0123456789
            int lPosiblePos = 0;
            // Stops at the first character that is neither a sign nor a digit: index 3 in both
            // "+17BLUE" and "+17 BLUE", where it is the B in one and the space in the other.
            for (; lPosiblePos < lMod.Length && (lMod[lPosiblePos] == '+' || lMod[lPosiblePos] == '-' || char.IsNumber(lMod[lPosiblePos])); lPosiblePos++)
            { }

            // split the number from the text
            string lMod1 = lMod.Substring(0, lPosiblePos).Replace(" ", string.Empty);
            // RemoveSpacesAtStart then drops the space that followed the digits, so joining never
            // produces two spaces.
            string lMod2 = lMod.Substring(lPosiblePos);
            RemoveSpacesAtStart(ref lMod2);
            // Matches are rewritten from the last to the first, because inserting a space only
            // shifts text after the current match, so the start indices still waiting, all
            // earlier, stay valid. Text already of the form "+17 BLUE" is rebuilt unchanged.
            lMod = lMod1 + " " + lMod2;

            // modify the allLines and add the space!
            aText = aText.Substring(0, lStartIndex[i]) + lMod + aText.Substring(lStartIndex[i] + lEndIndex[i] + 1);
        }   // for x                            iterate back
    }
}
