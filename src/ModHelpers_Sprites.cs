/*
 * Fills a ModScene's background, foreground and NPC sprite fields, and caches speaker icons,
 * loading each image at most once per cache key through the dictionary the caller passes in.
 * Built-in backgrounds and characters are loaded with Unity Resources paths, while mod-supplied
 * ones are read from files under the mod's basePath with FileSystem.LoadSprite. Background ids
 * become resource paths through two GetLocationSpritesPath overloads: one takes a string and uses
 * a lazily built static lookup table, and the other takes a school location. SetNpcSprites walks
 * the scene's layout characters by index. It fetches each sprite with GetSprite, then SetNpcSprite
 * hands it to the layout-specific Setup method that owns the matching slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModHelpers_Sprites : MonoBehaviour
{
    // ============================================================================================
    internal static void SetBackgroundSprites(ref Dictionary<string, Sprite> spritesDDBB, string basePath, string backgroundId, ModScene modScene, NGameConstants.EEventType eventType, NGameConstants.ESchoolLocation location)
    {
        // Built-in backgrounds can set both layers, but mod backgrounds set only the back layer.
        // Every loaded sprite is stored in spritesDDBB under its path, so callers that share one
        // dictionary load each path at most once.
        Sprite spr = null;

        // "NORMAL" is tested next to IsGameBackground, so it always takes the built-in branch
        // whatever that helper answers for it.
        if (ModHelpers.IsGameBackground(backgroundId) || backgroundId == "NORMAL")
        {
            string pathBG = string.Empty;
            string pathFG = string.Empty;

            // "NORMAL" follows the scene's context. A Cafeteria event always uses the cafeteria
            // art, whatever the location. Any other event uses the location; for example,
            // ESchoolLocation.Gym gives BG "Illustrations/Locations/Gym/gym_blank" and FG
            // "Illustrations/Locations/Gym/gym_foreground".
            if (backgroundId == "NORMAL")
            {
                if (eventType == NGameConstants.EEventType.Cafeteria)
                {
                    GetLocationSpritesPath("CAFETERIA", ref pathBG, ref pathFG);
                }
                else
                {
                    GetLocationSpritesPath(location, ref pathBG, ref pathFG);
                }
            }
            else
            {
                // Specific config backgrounds
                GetLocationSpritesPath(backgroundId, ref pathBG, ref pathFG);
            }

            // Fore/Back Ground
            if (!string.IsNullOrEmpty(pathBG))
            {
                // Resources.Load returns null when no asset exists at the path, and that null is
                // cached too. A missing asset is therefore not looked up again for as long as this
                // dictionary is in use.
                if (spritesDDBB.ContainsKey(pathBG))
                {
                    spr = spritesDDBB[pathBG];
                }
                else
                {
                    spr = (Sprite)Resources.Load(pathBG, typeof(Sprite));
                    spritesDDBB.Add(pathBG, spr);
                }

                modScene.Illustration_BG = spr;
            }

            // A foreground path exists only for the large locations (class, gym, outdoors). For
            // any other background, Illustration_FG keeps whatever it held before this call.
            if (!string.IsNullOrEmpty(pathFG))
            {
                if (spritesDDBB.ContainsKey(pathFG))
                {
                    // spr still holds the background sprite from the step above, but it is
                    // reassigned on both branches here, so the background never ends up in the
                    // foreground slot.
                    spr = spritesDDBB[pathFG];
                }
                else
                {
                    spr = (Sprite)Resources.Load(pathFG, typeof(Sprite));
                    spritesDDBB.Add(pathFG, spr);
                }

                modScene.Illustration_FG = spr;
            }
        }
        else
        {
            // Mod backgrounds
            string bgImagePath = ModPath.GetBackgroundImage(basePath, backgroundId);

            // Mod backgrounds are cached under their full file path, so the same backgroundId
            // under two different basePaths is loaded and stored separately. Only Illustration_BG
            // is assigned here; the foreground slot is left untouched.
            if (spritesDDBB.ContainsKey(bgImagePath))
            {
                spr = spritesDDBB[bgImagePath];
            }
            else
            {
                spr = FileSystem.LoadSprite(bgImagePath, 100f);
                spritesDDBB.Add(bgImagePath, spr);
            }

            modScene.Illustration_BG = spr;
        }
    }

    // ============================================================================================
    internal static void SetSpeakerIcon(ref Dictionary<string, Sprite> speakingSpritesDDBB, string modIdStr, string basePath, ModScene modScene)
    {
        // Only speakers that are not game characters get an icon loaded here; game characters are
        // skipped entirely. The cache key joins the mod id and speaker name; for example, modIdStr
        // "modA" and speaker "npc1" give "modA_npc1", so same-named characters in different mods
        // do not collide.
        string speaker = modScene.WhoSpeaksNPC;
        if (!ModHelpers.IsGameCharacter(speaker))
        {
            string iconCh1Path = ModPath.GetCharacterIcon(basePath, speaker);

            string keyLeft = modIdStr + "_" + speaker;
            // An existing key returns before the file check, so the first icon stored for a key
            // stays for as long as the dictionary is kept.
            if (speakingSpritesDDBB.ContainsKey(keyLeft))
            {
                // Skip: already loaded
                return;
            }

            // A missing icon file adds nothing, so the key stays absent and the file is checked
            // again on the next call.
            if (!FileSystem.ExistsFile(iconCh1Path))
            {
                return;
            }

            speakingSpritesDDBB.Add(keyLeft, FileSystem.LoadSprite(iconCh1Path, 100f));
        }
    }

    // ============================================================================================
    internal static void SetNpcSprites(ref Dictionary<string, Sprite> spritesDDBB, string basePath, NGameConstants.ESchoolLocation location, ModScene modScene)
    {
        // GetNumberOfNpcs sets how many slots are filled. modScene.layoutCharacters must hold at
        // least that many entries, because both calls below index it by chNum.
        int nPeople = ModHelpers.GetNumberOfNpcs(modScene.SceneLayout);
        for (int chNum = 0; chNum < nPeople; chNum++)
        {
            // Loading and slot assignment are separate steps: GetSprite resolves and caches the
            // image, and SetNpcSprite picks the ModScene field that receives it. Ascending order
            // matters for the speaker: if two entries share WhoSpeaksNPC's name, the later index
            // writes WhoSpeaksSprite last and wins.
            Sprite spr = GetSprite(ref spritesDDBB, basePath, location, modScene, chNum);
            SetNpcSprite(spr, basePath, location, modScene, chNum);
        }
    }

    // ============================================================================================
    #region STATIC SPRITE METHODS

    // ============================================================================================
    private static Dictionary<string, int> locationToInt = null;

    // ============================================================================================
    private static bool GetLocationSpritesPath(string backgroundId, ref string pathBG, ref string pathFG)
    {
        // Returns true when backgroundId names a known background, and fills pathBG with its
        // Resources path. pathFG is set only for CLASS, GYM and OUTDOORS and is otherwise empty.
        // On a false return (null id, unknown id, or the empty-string entry, which maps to 20 and
        // reaches the default case), pathBG still holds the bare "Illustrations/Locations/"
        // prefix.
        bool succeed = true;
        bool locationIsLarge = false;

        // Both paths start from the locations folder. Most cases append to it, while
        // GENERIC_BG_BRIGHT, GENERIC_BG_DARK, FAILURE_BG and SUCCESS replace pathBG with a path
        // under Illustrations/Endings.
        pathBG = "Illustrations/Locations/";
        pathFG = "Illustrations/Locations/";

        if (backgroundId != null)
        {
            // The table is static and built on the first call, so every later call shares it. Its
            // numbers serve only as the case labels of the switch below, so an added id needs both
            // a table entry and a matching case.
            if (locationToInt == null)
            {
                locationToInt = new Dictionary<string, int>() { 
                    { "BATHROOMS"                                   , 0 },
                    { "CLASS"                                       , 1 },
                    { "GYM"                                         , 2 },
                    { "AUDITORIUM"                                  , 3 },
                    { "OUTDOORS"                                    , 4 },
                    { "LIBRARY"                                     , 5 },
                    { "CAFETERIA"                                   , 6 },

                    { "GENERIC_BG_BRIGHT"                           , 7 },
                    { "GENERIC_BG_DARK"                             , 8 },
                    { "FAILURE_BG"                                  , 9 },

                    { "CALCOTS"                                     , 10 },
                    { "CORREFOCS"                                   , 11 },
                    { "CASTELLERS"                                  , 12 },

                    { "ACTUAL_FOREST"                               , 13 },

                    { "NOTEBOOK"                                    , 14 },

                    { "HOPE_MEMORY"                                 , 15 },
                    { "HOPE_GROUP"                                  , 16 },
                    { "HOPE_DEATHS"                                 , 17 },

                    { "FOURTHWALL_BLACKOUT"                         , 18 },
                    { "SUCCESS"                                     , 19 },

                    { string.Empty                                  , 20 }
                };
            }

            int locO;
            // The lookup uses the default case-sensitive string comparer, so "class" fails where
            // "CLASS" succeeds.
            if (locationToInt.TryGetValue(backgroundId, out locO))
            {
                // Worked case: "CLASS" maps to 1, giving BG
                // "Illustrations/Locations/Class/class_blank" and FG
                // "Illustrations/Locations/Class/class_foreground", and setting locationIsLarge so
                // the foreground survives the clearing step below.
                switch (locO)
                {
                    case 0: // BATHROOMS
                        pathBG = pathBG + "Bathroom/bathroom_blank";
                        break;
                    case 1: // CLASS
                        pathBG = pathBG + "Class/class_blank";
                        locationIsLarge = true;
                        pathFG = pathFG + "Class/class_foreground";
                        break;
                    case 2: // GYM
                        pathBG = pathBG + "Gym/gym_blank";
                        locationIsLarge = true;
                        pathFG = pathFG + "Gym/gym_foreground";
                        break;
                    case 3: // AUDITORIUM
                        pathBG = pathBG + "Auditorium/auditorium_blank";
                        break;
                    case 4: // OUTDOORS
                        pathBG = pathBG + "Outdoors/outdoors_blank";
                        locationIsLarge = true;
                        pathFG = pathFG + "Outdoors/outdoors_foreground";
                        break;
                    case 5: // LIBRARY
                        pathBG = pathBG + "Library/library_blank";
                        break;
                    case 6: // CAFETERIA
                        pathBG = pathBG + "Cafeteria/cafeteria_blank";
                        break;

                    case 7: // GENERIC_BG_BRIGHT
                        pathBG = "Illustrations/Endings/generic_bg_bright";
                        break;
                    case 8: // GENERIC_BG_DARK
                        pathBG = "Illustrations/Endings/generic_bg_dark";
                        break;
                    case 9: // FAILURE_BG
                        pathBG = "Illustrations/Endings/Failure/ending_failure_blank";
                        break;

                    case 10: // CALCOTS
                        pathBG = pathBG + "calcots";
                        break;
                    case 11: // CORREFOCS
                        pathBG = pathBG + "correfocs";
                        break;
                    case 12: // CASTELLERS
                        pathBG = pathBG + "castellers";
                        break;

                    case 13: // ACTUAL_FOREST
                        pathBG = pathBG + "actual_forest";
                        break;

                    case 14: // NOTEBOOK
                        pathBG = pathBG + "notebook";
                        break;

                    case 15: // HOPE_MEMORY
                        pathBG = pathBG + "hope_memory";
                        break;
                    case 16: // HOPE_GROUP
                        pathBG = pathBG + "Anim_HopeGroup/HopeGroup1";
                        break;
                    case 17: // HOPE_DEATHS
                        pathBG = pathBG + "Anim_HopeDeaths/HopeDeaths1";
                        break;

                    case 18: // FOURTHWALL_BLACKOUT
                        pathBG = pathBG + "fourthwall_blackout";
                        break;
                    case 19: // SUCCESS
                        pathBG = "Illustrations/Endings/Success/ending_success_blank";
                        break;

                    // Only the empty-string entry (20) lands here, since every other value in the
                    // table has a case.
                    default:
                        succeed = false;
                        break;
                }
            }
            else
            {
                succeed = false;
            }
        }
        else
        {
            succeed = false;
        }

        // Clearing here gives an empty foreground for every non-large or failed id.
        // SetBackgroundSprites depends on this to skip Illustration_FG.
        if (!locationIsLarge)
        {
            pathFG = string.Empty;
        }

        return succeed;
    }

    // ============================================================================================
    private static bool GetLocationSpritesPath(NGameConstants.ESchoolLocation location, ref string pathBG, ref string pathFG)
    {
        // Enum counterpart of the string overload, returning the same folder paths for matching
        // locations. None maps to the bright generic background under Endings. Any location
        // without a case returns false, with pathBG left as the folder prefix and pathFG empty.
        bool succeed = true;
        bool locationIsLarge = false;

        pathBG = "Illustrations/Locations/";
        pathFG = "Illustrations/Locations/";

        switch (location)
        {
            case NGameConstants.ESchoolLocation.Bathrooms:
                pathBG = pathBG + "Bathroom/bathroom_blank";
                break;
            case NGameConstants.ESchoolLocation.Class:
                pathBG = pathBG + "Class/class_blank";
                locationIsLarge = true;
                pathFG = pathFG + "Class/class_foreground";
                break;
            case NGameConstants.ESchoolLocation.Gym:
                pathBG = pathBG + "Gym/gym_blank";
                locationIsLarge = true;
                pathFG = pathFG + "Gym/gym_foreground";
                break;
            case NGameConstants.ESchoolLocation.Auditorium:
                pathBG = pathBG + "Auditorium/auditorium_blank";
                break;
            case NGameConstants.ESchoolLocation.Outdoors:
                pathBG = pathBG + "Outdoors/outdoors_blank";
                locationIsLarge = true;
                pathFG = pathFG + "Outdoors/outdoors_foreground";
                break;
            case NGameConstants.ESchoolLocation.Library:
                pathBG = pathBG + "Library/library_blank";
                break;
            case NGameConstants.ESchoolLocation.None:
                pathBG = "Illustrations/Endings/generic_bg_bright";
                break;

            default:
                succeed = false;
                break;
        }

        if (!locationIsLarge)
        {
            pathFG = string.Empty;
        }

        return succeed;
    }

    // ============================================================================================
    private static Sprite GetSprite(ref Dictionary<string, Sprite> spritesDDBB, string basePath, NGameConstants.ESchoolLocation location, ModScene modScene, int characterIdx)
    {
        // Game characters are addressed by a Resources path built from location, name, outfit and
        // mood. Mod characters use a file path under basePath, after GetProcessedOutfit adjusts
        // the outfit for the location. Either way the resolved path is the cache key, so two slots
        // that resolve to the same path share one Sprite.
        Sprite spr = null;

        ModCharacterData npcC = modScene.layoutCharacters[characterIdx];

        if (ModHelpers.IsGameCharacter(npcC.name))
        {
            string illustComplexPath = ModHelpers.GetGameNpcSpritePath(location, npcC.name, npcC.outfit, npcC.mood);

            if (spritesDDBB.ContainsKey(illustComplexPath))
            {
                spr = spritesDDBB[illustComplexPath];
            }
            else
            {
                // A null from Resources.Load is cached as well, and that null is returned for this
                // slot.
                spr = (Sprite)Resources.Load(illustComplexPath, typeof(Sprite));
                spritesDDBB.Add(illustComplexPath, spr);
            }
        }
        else
        {
            // For mod characters, the location has an effect only through the processed outfit,
            // because GetCharacterImage is not given the location.
            string outfit = ModHelpers.GetProcessedOutfit(location, npcC.name, npcC.outfit);
            string pathIllustration = ModPath.GetCharacterImage(basePath, npcC.name, outfit, npcC.mood);

            if (spritesDDBB.ContainsKey(pathIllustration))
            {
                spr = spritesDDBB[pathIllustration];
            }
            else
            {
                spr = FileSystem.LoadSprite(pathIllustration, 100f);
                spritesDDBB.Add(pathIllustration, spr);
            }
        }

        return spr;
    }

    // ============================================================================================
    private static void SetupSoloCharacter(ModScene modScene, Sprite spr, bool isSpeaker, bool isLarge)
    {
        // Solo has one slot, so characterIdx is not taken and every call writes Solo_1.
        // WhoSpeaksSprite holds the slot's name, matching the field suffix. It is written only for
        // the speaker, so a scene whose speaker matches no character keeps its previous value.
        if (isSpeaker) { modScene.WhoSpeaksSprite = "Solo_1"; }
        modScene.Illustration_NPC_Solo_1 = spr;
        modScene.IsLarge_Illustration_NPC_Solo_1 = isLarge;
    }

    // ============================================================================================
    private static void SetupDuoCharacter(ModScene modScene, Sprite spr, int characterIdx, bool isSpeaker, bool isLarge)
    {
        // Indices outside 0-1 match no branch and leave the scene unchanged; likewise, each Setup
        // method ignores indices beyond its slot count.
        if (characterIdx == 0)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Duo_1"; }
            modScene.Illustration_NPC_Duo_1 = spr;
            modScene.IsLarge_Illustration_NPC_Duo_1 = isLarge;
        }
        else if (characterIdx == 1)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Duo_2"; }
            modScene.Illustration_NPC_Duo_2 = spr;
            modScene.IsLarge_Illustration_NPC_Duo_2 = isLarge;
        }
    }

    // ============================================================================================
    private static void SetupTrioCharacter(ModScene modScene, Sprite spr, int characterIdx, bool isSpeaker, bool isLarge)
    {
        // Indices 0, 1 and 2 map in order to Trio_1, Trio_2 and Trio_3.
        if (characterIdx == 0)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Trio_1"; }
            modScene.Illustration_NPC_Trio_1 = spr;
            modScene.IsLarge_Illustration_NPC_Trio_1 = isLarge;
        }
        else if (characterIdx == 1)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Trio_2"; }
            modScene.Illustration_NPC_Trio_2 = spr;
            modScene.IsLarge_Illustration_NPC_Trio_2 = isLarge;
        }
        else if (characterIdx == 2)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Trio_3"; }
            modScene.Illustration_NPC_Trio_3 = spr;
            modScene.IsLarge_Illustration_NPC_Trio_3 = isLarge;
        }
    }

    // ============================================================================================
    private static void SetupQuartetCharacter(ModScene modScene, Sprite spr, int characterIdx, bool isSpeaker, bool isLarge)
    {
        // Indices 0 to 3 map in order to Quartet_1 through Quartet_4.
        if (characterIdx == 0)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Quartet_1"; }
            modScene.Illustration_NPC_Quartet_1 = spr;
            modScene.IsLarge_Illustration_NPC_Quartet_1 = isLarge;
        }
        else if (characterIdx == 1)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Quartet_2"; }
            modScene.Illustration_NPC_Quartet_2 = spr;
            modScene.IsLarge_Illustration_NPC_Quartet_2 = isLarge;
        }
        else if (characterIdx == 2)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Quartet_3"; }
            modScene.Illustration_NPC_Quartet_3 = spr;
            modScene.IsLarge_Illustration_NPC_Quartet_3 = isLarge;
        }
        else if (characterIdx == 3)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Quartet_4"; }
            modScene.Illustration_NPC_Quartet_4 = spr;
            modScene.IsLarge_Illustration_NPC_Quartet_4 = isLarge;
        }
    }

    // ============================================================================================
    private static void SetupTeam1to2Character(ModScene modScene, Sprite spr, int characterIdx, bool isSpeaker, bool isLarge)
    {
        // Index 0 is team 1's only member (T1_1); indices 1 and 2 fill team 2 as T2_1 and T2_2.
        if (characterIdx == 0)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team1to2_T1_1"; }
            modScene.Illustration_NPC_Team1to2_T1_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team1to2_T1_1 = isLarge;
        }
        else if (characterIdx == 1)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team1to2_T2_1"; }
            modScene.Illustration_NPC_Team1to2_T2_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team1to2_T2_1 = isLarge;
        }
        else if (characterIdx == 2)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team1to2_T2_2"; }
            modScene.Illustration_NPC_Team1to2_T2_2 = spr;
            modScene.IsLarge_Illustration_NPC_Team1to2_T2_2 = isLarge;
        }
    }

    // ============================================================================================
    private static void SetupTeam2to1Character(ModScene modScene, Sprite spr, int characterIdx, bool isSpeaker, bool isLarge)
    {
        // Indices 0 and 1 fill team 1 as T1_1 and T1_2; index 2 is team 2's only member (T2_1).
        if (characterIdx == 0)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team2to1_T1_1"; }
            modScene.Illustration_NPC_Team2to1_T1_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team2to1_T1_1 = isLarge;
        }
        else if (characterIdx == 1)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team2to1_T1_2"; }
            modScene.Illustration_NPC_Team2to1_T1_2 = spr;
            modScene.IsLarge_Illustration_NPC_Team2to1_T1_2 = isLarge;
        }
        else if (characterIdx == 2)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team2to1_T2_1"; }
            modScene.Illustration_NPC_Team2to1_T2_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team2to1_T2_1 = isLarge;
        }
    }

    // ============================================================================================
    private static void SetupTeam2to2Character(ModScene modScene, Sprite spr, int characterIdx, bool isSpeaker, bool isLarge)
    {
        // Indices 0 and 1 fill team 1; indices 2 and 3 fill team 2, each numbered from 1 within
        // its team.
        if (characterIdx == 0)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team2to2_T1_1"; }
            modScene.Illustration_NPC_Team2to2_T1_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team2to2_T1_1 = isLarge;
        }
        else if (characterIdx == 1)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team2to2_T1_2"; }
            modScene.Illustration_NPC_Team2to2_T1_2 = spr;
            modScene.IsLarge_Illustration_NPC_Team2to2_T1_2 = isLarge;
        }
        else if (characterIdx == 2)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team2to2_T2_1"; }
            modScene.Illustration_NPC_Team2to2_T2_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team2to2_T2_1 = isLarge;
        }
        else if (characterIdx == 3)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team2to2_T2_2"; }
            modScene.Illustration_NPC_Team2to2_T2_2 = spr;
            modScene.IsLarge_Illustration_NPC_Team2to2_T2_2 = isLarge;
        }
    }

    // ============================================================================================
    private static void SetupTeam1to3Character(ModScene modScene, Sprite spr, int characterIdx, bool isSpeaker, bool isLarge)
    {
        // Index 0 is team 1's only member; indices 1, 2 and 3 become T2_1, T2_2 and T2_3.
        if (characterIdx == 0)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team1to3_T1_1"; }
            modScene.Illustration_NPC_Team1to3_T1_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team1to3_T1_1 = isLarge;
        }
        else if (characterIdx == 1)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team1to3_T2_1"; }
            modScene.Illustration_NPC_Team1to3_T2_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team1to3_T2_1 = isLarge;
        }
        else if (characterIdx == 2)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team1to3_T2_2"; }
            modScene.Illustration_NPC_Team1to3_T2_2 = spr;
            modScene.IsLarge_Illustration_NPC_Team1to3_T2_2 = isLarge;
        }
        else if (characterIdx == 3)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team1to3_T2_3"; }
            modScene.Illustration_NPC_Team1to3_T2_3 = spr;
            modScene.IsLarge_Illustration_NPC_Team1to3_T2_3 = isLarge;
        }
    }

    // ============================================================================================
    private static void SetupTeam3to1Character(ModScene modScene, Sprite spr, int characterIdx, bool isSpeaker, bool isLarge)
    {
        // Indices 0, 1 and 2 become T1_1, T1_2 and T1_3; index 3 is team 2's only member (T2_1).
        if (characterIdx == 0)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team3to1_T1_1"; }
            modScene.Illustration_NPC_Team3to1_T1_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team3to1_T1_1 = isLarge;
        }
        else if (characterIdx == 1)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team3to1_T1_2"; }
            modScene.Illustration_NPC_Team3to1_T1_2 = spr;
            modScene.IsLarge_Illustration_NPC_Team3to1_T1_2 = isLarge;
        }
        else if (characterIdx == 2)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team3to1_T1_3"; }
            modScene.Illustration_NPC_Team3to1_T1_3 = spr;
            modScene.IsLarge_Illustration_NPC_Team3to1_T1_3 = isLarge;
        }
        else if (characterIdx == 3)
        {
            if (isSpeaker) { modScene.WhoSpeaksSprite = "Team3to1_T2_1"; }
            modScene.Illustration_NPC_Team3to1_T2_1 = spr;
            modScene.IsLarge_Illustration_NPC_Team3to1_T2_1 = isLarge;
        }
    }

    // ============================================================================================
    private static void SetNpcSprite(Sprite spr, string basePath, NGameConstants.ESchoolLocation location, ModScene modScene, int characterIdx)
    {
        // isLarge depends only on the character's name, not on the location. isSpeaker is an exact
        // string comparison, so a difference in case means the character is not treated as the
        // speaker.
        ModCharacterData npcC = modScene.layoutCharacters[characterIdx];

        bool isLarge = ModHelpers.IsLarge(npcC.name);
        bool isSpeaker = (npcC.name == modScene.WhoSpeaksNPC);

        // Layouts without a case here leave every slot untouched, even though GetSprite has
        // already loaded and cached the sprite.
        switch (modScene.SceneLayout)
        {
            case NGameConstants.EEventLayoutType.Solo:
                SetupSoloCharacter(modScene, spr, isSpeaker, isLarge);
                break;

            case NGameConstants.EEventLayoutType.Duo:
                SetupDuoCharacter(modScene, spr, characterIdx, isSpeaker, isLarge);
                break;

            case NGameConstants.EEventLayoutType.Trio:
                SetupTrioCharacter(modScene, spr, characterIdx, isSpeaker, isLarge);
                break;

            case NGameConstants.EEventLayoutType.Quartet:
                SetupQuartetCharacter(modScene, spr, characterIdx, isSpeaker, isLarge);
                break;

            case NGameConstants.EEventLayoutType.Team1to2:
                SetupTeam1to2Character(modScene, spr, characterIdx, isSpeaker, isLarge);
                break;

            case NGameConstants.EEventLayoutType.Team2to1:
                SetupTeam2to1Character(modScene, spr, characterIdx, isSpeaker, isLarge);
                break;

            case NGameConstants.EEventLayoutType.Team2to2:
                SetupTeam2to2Character(modScene, spr, characterIdx, isSpeaker, isLarge);
                break;

            case NGameConstants.EEventLayoutType.Team1to3:
                SetupTeam1to3Character(modScene, spr, characterIdx, isSpeaker, isLarge);
                break;

            case NGameConstants.EEventLayoutType.Team3to1:
                SetupTeam3to1Character(modScene, spr, characterIdx, isSpeaker, isLarge);
                break;
        }
    }
    #endregion
}
