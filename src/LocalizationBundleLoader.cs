/*
 * Replaces sprites in the current scene with Chinese variants read from per-scene asset bundles in
 * StreamingAssets. Each public method serves one scene and follows the same path: it reads
 * GeneralManager's GameLanguage, returns true at once for English, and for Chinese loads the
 * bundle named "localization_ch_" plus a scene tag. It then assigns sprites, looked up by name
 * plus "_CH", onto scene objects and manager fields, and unloads the bundle with false so the
 * assigned sprites stay alive. The scene's managers and named objects must already exist when a
 * method runs, because the results of Instance, Find and GetComponent are used without null
 * checks.
 */
using UnityEngine;
using System.IO;

public class LocalizationBundleLoader
{
    /// <summary>
    /// Appended as is to asset names inside a bundle, and lowercased to "_ch" for bundle file
    /// names. For example, the prologue loads the file "localization_ch_prologue" and the asset
    /// "controller_share_CH".
    /// </summary>
    private const string ChineseSuffix = "_CH";
    
    //*****************************************************************************************************
    // PROLOGUE
    public static bool LoadLocalizationBundle_PrologueStart()
    {
        // Load bundles depending on language
        string suffix = string.Empty;
        // Only Chinese does any work. English returns true with the scene untouched. Any other
        // language is logged, and then the Chinese check below fails, so it also falls through to
        // return true with nothing changed.
        switch (GeneralManager.Instance.GameLanguage)
        {
            // Only this case sets the suffix that both the bundle file name and every asset name
            // below depend on.
            case NGameConstants.ELanguage.Chinese:
                suffix = ChineseSuffix;
                break;

            // This early return means English never touches the file system or any bundle.
            case NGameConstants.ELanguage.English:
                // Use original assets
                return true;

            // Logging does not stop the method. The method still returns true afterwards, so
            // callers cannot tell an unsupported language apart from English.
            default:
                GeneralManager.Instance.LogToFileOrConsole("Language not supported", false, true);
                break;
        }

        // CHINA
        if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
        {
            // Load asset bundle if exists
            AssetBundle ab = null;
            // The existence check keeps ab null when the file is absent, which leads to the false
            // return below. AssetBundle.LoadFromFile also returns null if the file cannot be
            // loaded as a bundle, so both cases end the same way.
            if (File.Exists(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_prologue")))
            {
                ab = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_prologue"));
            }

            // Fix every asset
            if (ab != null)
            {
                // Players count
                PrepareGameManager.Instance.ControllerMode_Share.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("controller_share" + suffix, typeof(Sprite)) as Sprite;
                // Controller_Each is reached as a sibling through the parent of
                // ControllerMode_Share. If no child has that exact name, Find returns null and the
                // next access throws.
                PrepareGameManager.Instance.ControllerMode_Share.transform.parent.Find("Controller_Each").GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("controller_each" + suffix, typeof(Sprite)) as Sprite;

                // Game Modes
                Transform tr = PrepareGameManager.Instance.GameMode_MultiRegularContainer.transform;
                // The regular-length containers, both multiplayer and single player, share the
                // single "GameMode_Long" sprite. No hover sprite is passed, so the helper sets the
                // hover and pressed sprites to null.
                SetSpritesForButton(tr, ab.LoadAsset("GameMode_Long" + suffix, typeof(Sprite)) as Sprite);
                // Reusing tr matters here: each SetSpritesForButton call must receive the
                // transform assigned just before it.
                tr = PrepareGameManager.Instance.GameMode_SingleRegularContainer.transform;
                SetSpritesForButton(tr, ab.LoadAsset("GameMode_Long" + suffix, typeof(Sprite)) as Sprite);
                tr = PrepareGameManager.Instance.GameMode_MultiShortContainer.transform;
                // The short-mode containers use "GameMode_Short" in the same way as the long ones
                // above, again without a hover sprite.
                SetSpritesForButton(tr, ab.LoadAsset("GameMode_Short" + suffix, typeof(Sprite)) as Sprite);
                tr = PrepareGameManager.Instance.GameMode_SingleShortContainer.transform;
                SetSpritesForButton(tr, ab.LoadAsset("GameMode_Short" + suffix, typeof(Sprite)) as Sprite);

                // The player-count buttons are direct children of PlayersParent and are looked up
                // by name, so renaming one in the scene breaks this line.
                tr = PrepareGameManager.Instance.PlayersParent.transform.Find("Button_1P");
                // Unlike the game-mode buttons, these pass a "_Highlight" sprite, which becomes
                // both the hover and the pressed sprite.
                SetSpritesForButton(tr, ab.LoadAsset("Monster Prom UI_Players_1" + suffix, typeof(Sprite)) as Sprite, ab.LoadAsset("Monster Prom UI_Players_1_Highlight" + suffix, typeof(Sprite)) as Sprite);
                tr = PrepareGameManager.Instance.PlayersParent.transform.Find("Button_2P");
                SetSpritesForButton(tr, ab.LoadAsset("Monster Prom UI_Players_2" + suffix, typeof(Sprite)) as Sprite, ab.LoadAsset("Monster Prom UI_Players_2_Highlight" + suffix, typeof(Sprite)) as Sprite);
                tr = PrepareGameManager.Instance.PlayersParent.transform.Find("Button_3P");
                SetSpritesForButton(tr, ab.LoadAsset("Monster Prom UI_Players_3" + suffix, typeof(Sprite)) as Sprite, ab.LoadAsset("Monster Prom UI_Players_3_Highlight" + suffix, typeof(Sprite)) as Sprite);
                tr = PrepareGameManager.Instance.PlayersParent.transform.Find("Button_4P");
                SetSpritesForButton(tr, ab.LoadAsset("Monster Prom UI_Players_4" + suffix, typeof(Sprite)) as Sprite, ab.LoadAsset("Monster Prom UI_Players_4_Highlight" + suffix, typeof(Sprite)) as Sprite);

                // Backgrounds
                PrepareGameManager.Instance.BgSprite.sprite2D = ab.LoadAsset("PROLOGUE2_background" + suffix, typeof(Sprite)) as Sprite;
                // Only stored on the manager at this point, not shown. Whatever code later
                // displays the love-interest background reads this field, so it must run after
                // this method to pick up the localized version.
                PrepareGameManager.Instance.Bg_LoveInterests = ab.LoadAsset("PROLOGUE3_background" + suffix, typeof(Sprite)) as Sprite;
                // Reaches the Liam sprite through the path BgSprite > LoveInterests > Liam. Both
                // Find calls must succeed, or the next access throws.
                PrepareGameManager.Instance.BgSprite.transform.Find("LoveInterests").Find("Liam").GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("PROLOGUE3_liam" + suffix, typeof(Sprite)) as Sprite;

                // Release the bundle but keep the sprites already taken from it
                ab.Unload(false);
            }
            else
            {
                // False here means Chinese is selected but the prologue bundle is missing or
                // unreadable. The scene keeps its original sprites.
                return false;
            }
        }

        // Reached for Chinese after a successful swap, and also for unsupported languages.
        return true;
    }

    //*****************************************************************************************************
    // POP QUIZ
    public static bool LoadLocalizationBundle_PopQuizIntro()
    {
        // Load bundles depending on language
        string suffix = string.Empty;
        switch (GeneralManager.Instance.GameLanguage)
        {
            case NGameConstants.ELanguage.Chinese:
                suffix = ChineseSuffix;
                break;

            case NGameConstants.ELanguage.English:
                // Use original assets
                return true;

            default:
                GeneralManager.Instance.LogToFileOrConsole("Language not supported", false, true);
                break;
        }

        // CHINA
        if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
        {
            // Load asset bundle if exists
            AssetBundle ab = null;
            // Same pattern as the prologue, with the scene tag "_popquizintro". The file looked
            // for is "localization_ch_popquizintro".
            if (File.Exists(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_popquizintro")))
            {
                ab = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_popquizintro"));
            }

            // Fix every asset
            if (ab != null)
            {
                // Only the magazine cover is swapped. GameObject.Find only returns active objects,
                // so "QuizCover" must be active in the scene when this runs.
                GameObject.Find("QuizCover").GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_PopQuiz_Magazine" + suffix, typeof(Sprite)) as Sprite;
                // Unloading with false keeps the cover sprite that was just assigned.
                ab.Unload(false);
            }
            else
            {
                // A missing or unreadable intro bundle reports false and leaves the original cover
                // in place.
                return false;
            }
        }

        // Also reached for languages other than English and Chinese, after the log message.
        return true;
    }

    /// <summary>
    /// Loads the bundle "localization_ch_popquiz" and localizes every quiz sticker, working out
    /// each asset name from the sprite the sticker currently shows.
    /// </summary>
    public static bool LoadLocalizationBundle_PopQuiz()
    {
        // Load bundles depending on language
        string suffix = string.Empty;
        // Language handling is the same as in the other loaders: English returns true early, and
        // other languages log and still return true.
        switch (GeneralManager.Instance.GameLanguage)
        {
            case NGameConstants.ELanguage.Chinese:
                suffix = ChineseSuffix;
                break;

            case NGameConstants.ELanguage.English:
                // Use original assets
                return true;

            default:
                GeneralManager.Instance.LogToFileOrConsole("Language not supported", false, true);
                break;
        }

        // CHINA
        if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
        {
            // Load asset bundle if exists
            AssetBundle ab = null;
            // The popquiz bundle is looked up by exact file name, so it must not be confused with
            // the "_popquizintro" bundle that shares the same prefix.
            if (File.Exists(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_popquiz")))
            {
                ab = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_popquiz"));
            }

            // Fix every asset
            if (ab != null)
            {
                // Pop Quiz question
                UI2DSprite ui2DSprite;
                Sprite spriteToSet;
                // Walks every entry of QuizStickers. Each entry must have a UI2DSprite with a
                // sprite assigned, because that sprite's name is read.
                for (int i = 0; i < PopQuizManager.Instance.QuizStickers.Length; i++)
                {
                    ui2DSprite = PopQuizManager.Instance.QuizStickers[i].GetComponent<UI2DSprite>();
                    // The asset name is built from the current sprite's name. For example, a
                    // sticker showing "sticker_a" looks up "sticker_a_CH". If the method runs a
                    // second time, the sticker now shows "sticker_a_CH", the lookup becomes
                    // "sticker_a_CH_CH", nothing is found, and the sprite is left as it is.
                    spriteToSet = ab.LoadAsset(ui2DSprite.sprite2D.name + suffix, typeof(Sprite)) as Sprite;
                    // A sticker with no Chinese counterpart in the bundle keeps its original
                    // sprite, so the bundle only needs to contain stickers that actually differ.
                    if (spriteToSet != null)
                    {
                        ui2DSprite.sprite2D = spriteToSet;
                    }
                }
                // Unloaded after the loop so that every sticker has taken its sprite before the
                // bundle is released.
                ab.Unload(false);
            }
            else
            {
                // False only when Chinese is active and the popquiz bundle could not be opened.
                return false;
            }
        }

        // Success, also for unsupported languages.
        return true;
    }

    //*****************************************************************************************************
    // MAIN GAME - SCHOOL
    public static bool LoadLocalizationBundle_InGameSchool()
    {
        // Load bundles depending on language
        string suffix = string.Empty;
        // Same language branching as the other loaders. This one touches the most managers, so
        // StatsManager, EventManager, ShopManager, MapNavigation and GameManager must all have
        // their Instance set before it is called.
        switch (GeneralManager.Instance.GameLanguage)
        {
            case NGameConstants.ELanguage.Chinese:
                suffix = ChineseSuffix;
                break;

            case NGameConstants.ELanguage.English:
                // Use original assets
                return true;

            default:
                GeneralManager.Instance.LogToFileOrConsole("Language not supported", false, true);
                break;
        }

        // CHINA
        if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
        {
            // Load asset bundle if exists
            AssetBundle ab = null;
            // The bundle file is "localization_ch_ingameschool".
            if (File.Exists(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_ingameschool")))
            {
                ab = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_ingameschool"));
            }

            // Fix every asset
            if (ab != null)
            {
                // Apply culturally-adapted assets to Stat Panels
                StatsManager.Instance.StatsPanel_Blue_StatBox.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_Stats_Blue" + suffix, typeof(Sprite)) as Sprite;
                StatsManager.Instance.StatsPanel_Green_StatBox.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_Stats_Green" + suffix, typeof(Sprite)) as Sprite;
                StatsManager.Instance.StatsPanel_Red_StatBox.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_Stats_Red" + suffix, typeof(Sprite)) as Sprite;
                StatsManager.Instance.StatsPanel_Yellow_StatBox.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_Stats_Yellow" + suffix, typeof(Sprite)) as Sprite;
                
                // Apply culturally-adapted assets to Stat feedback
                EventManager.Instance.SpriteStatFeedback_Fun_Bad = ab.LoadAsset("fun_bad" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Charm_Good = ab.LoadAsset("charm_good" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Boldness_Bad = ab.LoadAsset("bold_bad" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Money_Good = ab.LoadAsset("wealth_good" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Smarts_Bad = ab.LoadAsset("smart_bad" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Creativity_Bad = ab.LoadAsset("creative_bad" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Charm_Bad = ab.LoadAsset("charm_bad" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Boldness_Good = ab.LoadAsset("bold_good" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Smarts_Good = ab.LoadAsset("smart_good" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Money_Bad = ab.LoadAsset("wealth_bad" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Fun_Good = ab.LoadAsset("fun_good" + suffix, typeof(Sprite)) as Sprite;
                EventManager.Instance.SpriteStatFeedback_Creativity_Good = ab.LoadAsset("creative_good" + suffix, typeof(Sprite)) as Sprite;

                // Apply culturally-adapted assets to shop items
                Sprite spriteToSet;
                // Loops over every shop item. Each one gets two lookups, the item name alone and
                // the item name plus "_small". For an item named "X", the method asks for "X_CH"
                // and "X_small_CH".
                for (int i = 0; i < ShopManager.Instance.Items.Length; i++)
                {
                    // Big sprite
                    spriteToSet = ab.LoadAsset(ShopManager.Instance.Items[i].itemName + suffix, typeof(Sprite)) as Sprite;
                    // Only a sprite actually found replaces the big sprite, so items without a
                    // localized version keep their original art.
                    if (spriteToSet != null)
                    {
                        ShopManager.Instance.Items[i].bigSprite = spriteToSet;
                    }

                    // Small sprite
                    spriteToSet = ab.LoadAsset(ShopManager.Instance.Items[i].itemName + "_small" + suffix, typeof(Sprite)) as Sprite;
                    // The small sprite is checked on its own. An item can end up with a localized
                    // big sprite and the original small one, or the other way round.
                    if (spriteToSet != null)
                    {
                        ShopManager.Instance.Items[i].smallSprite = spriteToSet;
                    }
                }

                // Shopkeeper
                ShopManager.Instance.ShopkeeperMoodSprites[0] = ab.LoadAsset("shop_shopkeeper_00_bored" + suffix, typeof(Sprite)) as Sprite;
                ShopManager.Instance.ShopkeeperMoodSprites[1] = ab.LoadAsset("shop_shopkeeper_00_disgust" + suffix, typeof(Sprite)) as Sprite;
                ShopManager.Instance.ShopkeeperMoodSprites[2] = ab.LoadAsset("shop_shopkeeper_00_hello" + suffix, typeof(Sprite)) as Sprite;
                ShopManager.Instance.ShopkeeperMoodSprites[3] = ab.LoadAsset("shop_shopkeeper_00_orly" + suffix, typeof(Sprite)) as Sprite;
                // The sold-out, expensive and narrative tags are stored for ShopManager to use
                // when it shows item tags.
                ShopManager.Instance.SoldOutSprite = ab.LoadAsset("Shop_TagSoldOut" + suffix, typeof(Sprite)) as Sprite;
                ShopManager.Instance.ExpensiveSprite = ab.LoadAsset("Shop_TagExpensive" + suffix, typeof(Sprite)) as Sprite;
                ShopManager.Instance.NarrativeItem = ab.LoadAsset("Shop_TagNarrative" + suffix, typeof(Sprite)) as Sprite;
                // The per-color cash box and exit sprites are kept on MapNavigation, which
                // presumably chooses one by the active player's color when the shop opens.
                MapNavigation.Instance.ShopCashBoxBlue = ab.LoadAsset("Shop_Cash_Blue" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ShopCashBoxGreen = ab.LoadAsset("Shop_Cash_Green" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ShopCashBoxRed = ab.LoadAsset("Shop_Cash_Red" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ShopCashBoxYellow = ab.LoadAsset("Shop_Cash_Yellow" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ShopExitBlue = ab.LoadAsset("Shop_Exit_Blue" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ShopExitGreen = ab.LoadAsset("Shop_Exit_Green" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ShopExitRed = ab.LoadAsset("Shop_Exit_Red" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ShopExitYellow = ab.LoadAsset("Shop_Exit_Yellow" + suffix, typeof(Sprite)) as Sprite;
                // The visible UI sprites are set straight away to the blue variants, so the shop
                // shows localized art before any color switch happens. These two lines must come
                // after the fields above are filled.
                MapNavigation.Instance.ShopCashBoxUiSprite.sprite2D = MapNavigation.Instance.ShopCashBoxBlue;
                MapNavigation.Instance.ShopExitButtonUiSprite.sprite2D = MapNavigation.Instance.ShopExitBlue;

                // Location feedbacks
                MapNavigation.Instance.ChallengeNumeralFirst = ab.LoadAsset("Challenge_first" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ChallengeNumeralSecond = ab.LoadAsset("Challenge_second" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ChallengeNumeralThird = ab.LoadAsset("Challenge_third" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ChallengeNumeralFourth = ab.LoadAsset("Challenge_fourth" + suffix, typeof(Sprite)) as Sprite;
                // Each location gets five sprites: "None", which loads the "_Black" asset, and one
                // for each of the four colors. Note that the class assets are named
                // "LocationClass" without the underscore the other locations use.
                MapNavigation.Instance.BathroomsNone = ab.LoadAsset("Monster Prom UI_Location_Bathrooms_Black" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.BathroomsBlue = ab.LoadAsset("Monster Prom UI_Location_Bathrooms_Blue" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.BathroomsGreen = ab.LoadAsset("Monster Prom UI_Location_Bathrooms_Green" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.BathroomsRed = ab.LoadAsset("Monster Prom UI_Location_Bathrooms_Red" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.BathroomsYellow = ab.LoadAsset("Monster Prom UI_Location_Bathrooms_Yellow" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ClassNone = ab.LoadAsset("Monster Prom UI_LocationClass_Black" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ClassBlue = ab.LoadAsset("Monster Prom UI_LocationClass_Blue" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ClassGreen = ab.LoadAsset("Monster Prom UI_LocationClass_Green" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ClassRed = ab.LoadAsset("Monster Prom UI_LocationClass_Red" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ClassYellow = ab.LoadAsset("Monster Prom UI_LocationClass_Yellow" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.GymNone = ab.LoadAsset("Monster Prom UI_Location_Gym_Black" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.GymBlue = ab.LoadAsset("Monster Prom UI_Location_Gym_Blue" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.GymGreen = ab.LoadAsset("Monster Prom UI_Location_Gym_Green" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.GymRed = ab.LoadAsset("Monster Prom UI_Location_Gym_Red" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.GymYellow = ab.LoadAsset("Monster Prom UI_Location_Gym_Yellow" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.AuditoriumNone = ab.LoadAsset("Monster Prom UI_Location_Auditorium_Black" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.AuditoriumBlue = ab.LoadAsset("Monster Prom UI_Location_Auditorium_Blue" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.AuditoriumGreen = ab.LoadAsset("Monster Prom UI_Location_Auditorium_Green" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.AuditoriumRed = ab.LoadAsset("Monster Prom UI_Location_Auditorium_Red" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.AuditoriumYellow = ab.LoadAsset("Monster Prom UI_Location_Auditorium_Yellow" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.OutdoorsNone = ab.LoadAsset("Monster Prom UI_Location_Outdoors_Black" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.OutdoorsBlue = ab.LoadAsset("Monster Prom UI_Location_Outdoors_Blue" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.OutdoorsGreen = ab.LoadAsset("Monster Prom UI_Location_Outdoors_Green" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.OutdoorsRed = ab.LoadAsset("Monster Prom UI_Location_Outdoors_Red" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.OutdoorsYellow = ab.LoadAsset("Monster Prom UI_Location_Outdoors_Yellow" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.LibraryNone = ab.LoadAsset("Monster Prom UI_Location_Library_Black" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.LibraryBlue = ab.LoadAsset("Monster Prom UI_Location_Library_Blue" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.LibraryGreen = ab.LoadAsset("Monster Prom UI_Location_Library_Green" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.LibraryRed = ab.LoadAsset("Monster Prom UI_Location_Library_Red" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.LibraryYellow = ab.LoadAsset("Monster Prom UI_Location_Library_Yellow" + suffix, typeof(Sprite)) as Sprite;

                // Top Bar
                GameObject globalTurnGO = GameObject.Find("GlobalTurn");
                globalTurnGO.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_GlobalTurn_Box" + suffix, typeof(Sprite)) as Sprite;
                StatsManager.Instance.TimeContainer.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_Time_Box" + suffix, typeof(Sprite)) as Sprite;
                GlobalTurnTimeHelper globalTurnTimeHelper = globalTurnGO.GetComponent<GlobalTurnTimeHelper>();
                // Each time-of-day sprite is loaded once and assigned to both
                // StatsManager.TimeOfDay and the helper's TimeOfDay at the same index, so the two
                // displays share one sprite object.
                spriteToSet = ab.LoadAsset("Monster Prom UI_Time_Morning" + suffix, typeof(Sprite)) as Sprite;
                StatsManager.Instance.TimeOfDay[0].GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                globalTurnTimeHelper.TimeOfDay[0].GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                spriteToSet = ab.LoadAsset("Monster Prom UI_Time_Noon" + suffix, typeof(Sprite)) as Sprite;
                StatsManager.Instance.TimeOfDay[1].GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                globalTurnTimeHelper.TimeOfDay[1].GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                spriteToSet = ab.LoadAsset("Monster Prom UI_Time_Evening" + suffix, typeof(Sprite)) as Sprite;
                StatsManager.Instance.TimeOfDay[2].GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                globalTurnTimeHelper.TimeOfDay[2].GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                // For night, only StatsManager's fourth entry is set. The helper's TimeOfDay is
                // touched only at indices 0 to 2.
                spriteToSet = ab.LoadAsset("Monster Prom UI_Time_Night" + suffix, typeof(Sprite)) as Sprite;
                StatsManager.Instance.TimeOfDay[3].GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                // EndingTurn, WeekendTurn and GlobalTurnEnd are found by name. Each must be active
                // when this runs, or Find returns null and the assignment throws.
                GameObject.Find("EndingTurn").GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_Ending_Box" + suffix, typeof(Sprite)) as Sprite;
                GameObject.Find("WeekendTurn").GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_Weekend_Box" + suffix, typeof(Sprite)) as Sprite;                
                GameObject.Find("GlobalTurnEnd").GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Monster Prom UI_PlayerOrder_Box" + suffix, typeof(Sprite)) as Sprite;

                // Stat box interactive locked
                spriteToSet = ab.LoadAsset("Monster Prom UI_InteractiveLocked_Box" + suffix, typeof(Sprite)) as Sprite;
                StatsManager.Instance.StatsPanel_Blue_StatBox.InteractiveLockedSprite.GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                StatsManager.Instance.StatsPanel_Green_StatBox.InteractiveLockedSprite.GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                StatsManager.Instance.StatsPanel_Red_StatBox.InteractiveLockedSprite.GetComponent<UI2DSprite>().sprite2D = spriteToSet;
                StatsManager.Instance.StatsPanel_Yellow_StatBox.InteractiveLockedSprite.GetComponent<UI2DSprite>().sprite2D = spriteToSet;

                // Map status
                MapNavigation.Instance.PlayerOrder_ChallengeButtonGO.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Challenge_Challenge_Big" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.PlayerOrder_RandomButtonGO.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Challenge_Random_Big" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.ChallengeRandomButton.GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("Challenge_Random_Small" + suffix, typeof(Sprite)) as Sprite;
                MapNavigation.Instance.MapCity = ab.LoadAsset("map-city" + suffix, typeof(Sprite)) as Sprite;


                // Sticker
                EventManager.Instance.SpriteSticker_Narrator = ab.LoadAsset("icon_npc_narrator" + suffix, typeof(Sprite)) as Sprite;

                // Apply culturally-adapted assets to CGs
                // Special Cases
                    // Bathroom/Cafeteria blanks
                GameManager.Instance.Event_BG_Bathrooms = ab.LoadAsset("bathroom_blank" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Event_BG_Cafeteria = ab.LoadAsset("cafeteria_blank" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Bathroom_BG_CH = GameManager.Instance.Event_BG_Bathrooms;
                GameManager.Instance.Loc_Cafeteria_BG_CH = GameManager.Instance.Event_BG_Cafeteria;
                    // Ending cards/Secret endings/Special item CGs etc...
                GameManager.Instance.Loc_Ending_Success_BG_CH = ab.LoadAsset("ending_success_blank" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Bitcoins_Blue_BG_CH = ab.LoadAsset("library_bitcoins_blue" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Bitcoins_Green_BG_CH = ab.LoadAsset("library_bitcoins_green" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Bitcoins_Red_BG_CH = ab.LoadAsset("library_bitcoins_red" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Bitcoins_Yellow_BG_CH = ab.LoadAsset("library_bitcoins_yellow" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Kickstarter_Blue_BG_CH = ab.LoadAsset("library_kickstarter_blue" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Kickstarter_Green_BG_CH = ab.LoadAsset("library_kickstarter_green" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Kickstarter_Red_BG_CH = ab.LoadAsset("library_kickstarter_red" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Kickstarter_Yellow_BG_CH = ab.LoadAsset("library_kickstarter_yellow" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Poker_Blue_BG_CH = ab.LoadAsset("library_poker_blue" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Poker_Green_BG_CH = ab.LoadAsset("library_poker_green" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Poker_Red_BG_CH = ab.LoadAsset("library_poker_red" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Poker_Yellow_BG_CH = ab.LoadAsset("library_poker_yellow" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Scam_Blue_BG_CH = ab.LoadAsset("library_scam_blue" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Scam_Green_BG_CH = ab.LoadAsset("library_scam_green" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Scam_Red_BG_CH = ab.LoadAsset("library_scam_red" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_Library_Scam_Yellow_BG_CH = ab.LoadAsset("library_scam_yellow" + suffix, typeof(Sprite)) as Sprite;
                GameManager.Instance.Loc_secretending_liam_promking_CH = ab.LoadAsset("secretending_liam_promking" + suffix, typeof(Sprite)) as Sprite;

                // Release the bundle but keep the sprites already taken from it
                ab.Unload(false);
            }
            else
            {
                // False when Chinese is selected and the in-game bundle is missing or unreadable.
                // In that case none of the manager fields above are changed.
                return false;
            }
        }

        // Also returned for unsupported languages, after the log message.
        return true;
    }

    //*****************************************************************************************************
    // CREDITS
    public static bool LoadLocalizationBundle_Credits()
    {
        // Load bundles depending on language
        string suffix = string.Empty;
        // Same language branching as the other loaders, here for the credits scene.
        switch (GeneralManager.Instance.GameLanguage)
        {
            case NGameConstants.ELanguage.Chinese:
                suffix = ChineseSuffix;
                break;

            case NGameConstants.ELanguage.English:
                // Use original assets
                return true;

            default:
                GeneralManager.Instance.LogToFileOrConsole("Language not supported", false, true);
                break;
        }

        // CHINA
        if (GeneralManager.Instance.GameLanguage == NGameConstants.ELanguage.Chinese)
        {
            // Load asset bundle if exists
            AssetBundle ab = null;
            // The bundle file is "localization_ch_credits".
            if (File.Exists(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_credits")))
            {
                ab = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "localization" + suffix.ToLower() + "_credits"));
            }

            // Fix every asset
            if (ab != null)
            {
                // The credits object must carry a CreditsAnimationSpriteHelper and an active child
                // named "Detail".
                GameObject creditsGO = GameObject.Find("CreditsAnimationSprite");
                // Only the first frame, at index 0 of SpritesInOrder, is replaced. The asset is
                // named "0_CH" and the remaining frames stay as they are.
                creditsGO.GetComponent<CreditsAnimationSpriteHelper>().SpritesInOrder[0] = ab.LoadAsset("0" + suffix, typeof(Sprite)) as Sprite;
                // Finds the same CreditsAnimationSprite object again instead of reusing creditsGO,
                // then sets the sprite of its Detail child from "0_Detail_CH".
                GameObject.Find("CreditsAnimationSprite").transform.Find("Detail").GetComponent<UI2DSprite>().sprite2D = ab.LoadAsset("0_Detail" + suffix, typeof(Sprite)) as Sprite;
                ab.Unload(false);
            }
            else
            {
                // False when Chinese is active but the credits bundle could not be loaded.
                return false;
            }
        }

        // Success, also for unsupported languages.
        return true;
    }

    //*****************************************************************************************************
    // AUXILIAR FUNCTIONS
    private static void SetSpritesForButton(Transform aButtonTransform, Sprite aNormalSprite, Sprite aHoverSprite = null)
    {
        // The UI2DSprite is optional and is only updated when present. The UIButton read below has
        // no such check and must exist on the transform.
        UI2DSprite ui2dSprite = aButtonTransform.GetComponent<UI2DSprite>();
        if (ui2dSprite != null)
        {
            ui2dSprite.sprite2D = aNormalSprite;
        }
        UIButton uIButton = aButtonTransform.GetComponent<UIButton>();
        // The normal and disabled states get the same sprite, and hover and pressed share the
        // other one. When aHoverSprite is left at its null default, the hover and pressed sprites
        // are set to null rather than kept.
        uIButton.normalSprite2D = aNormalSprite;
        uIButton.disabledSprite2D = aNormalSprite;
        uIButton.hoverSprite2D = aHoverSprite;
        uIButton.pressedSprite2D = aHoverSprite;
    }
}
