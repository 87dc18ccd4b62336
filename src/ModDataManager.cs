/*
 * Builds the built-in character and background catalogs from inspector-assigned profiles in Awake,
 * skipping DLC-group profiles when HasDlc reports no DLC. It answers editor lookups by merging
 * those built-in lists with the loaded mod's content from ModController.instance, rebuilding the
 * merged list on every call. GetAllBackgrounds and GetAllCharacters put game content first, while
 * the ModFirst variants used for display arrays put mod content first. Background index lookups
 * and display arrays can put the auto-location entry at index 0, which shifts every other index by
 * one. File selection runs through a coroutine that leaves fullscreen while the native panel is
 * open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModDataManager : MonoBehaviour
{
    public enum OverrideHasDlc
    {
        DoNotOverride,
        OverrideNoDLC,
        OverrideYesDLC,
    }

    // Databases
    public List<CharacterProfile> gameCharacterProfiles;
    /// <summary>
    /// Source profiles set in the inspector; LoadGameBackgrounds wraps each one that passes the DLC
    /// filter in a ModBackground.
    /// </summary>
    public List<BackgroundProfile> gameBackgroundProfiles;

    // Game Assets
    [Header("General Assets")]
    public Texture2D defaultPreviewFile;
    public Sprite notSetIcon;              // NONE option in the upload dialog
    public Sprite customIcon;              // CUSTOM option in the upload dialog
    [Header("Background Assets")]
    public Sprite backgroundUnknown;       // UNKNOWN in the editor
    /// <summary>
    /// Always wrapped into autoBackground at load, even when DLC is filtered out; that entry sits
    /// at index 0 when includeAutoLocation is true and is what "NORMAL" resolves to.
    /// </summary>
    public BackgroundProfile autoBackgroundProfile;
    [Header("Item Assets")]
    public Sprite itemTextureMissing;      // MISSING in the editor or download screen
    public Sprite itemTextureSmallMissing; // MISSING in the inventory
    [Header("Character Assets")]
    public Sprite characterNotSet;         // NOT SET in the editor
    public Sprite characterTextureMissing; // MISSING in the editor
    public Sprite characterTextureMissingNoText; // MISSING in the editor without the frame options label
    public Sprite characterIconNotSet;     // NOT SET in the speaker icon dialog
    public Sprite characterIconMissing;    // MISSING in the speaker icon dialog
    [Header("Stats Assets")]
    public Sprite[] statSprites;

    // DEBUG
    [Header("Debug")]
    public OverrideHasDlc overrideHasDlc;

    // Private
    private ModBackground autoBackground;
    /// <summary>
    /// Holds built-in characters only and is filled once in Awake; mod characters are merged in per
    /// call rather than stored here.
    /// </summary>
    private List<ModCharacter> gameCharacters = new List<ModCharacter>();
    private List<ModBackground> gameBackgrounds = new List<ModBackground>();
    /// <summary>
    /// Codenames of lovable profiles that passed the DLC filter; GetLovableNames hands out this
    /// same list instance.
    /// </summary>
    private List<string> lovableNames = new List<string>();

    /// <summary>
    /// LoadGameBackgrounds creates autoBackground, which the background getters dereference, so
    /// those getters must not run before Awake.
    /// </summary>
    void Awake()
    {
        LoadLovables();
        LoadGameCharacters();
        LoadGameBackgrounds();
    }

    // Backgrounds public methods

    internal ModBackground GetBackground(int idx, bool includeAutoLocation)
    {
        // With the auto entry, indices are shifted: idx 0 is autoBackground and idx 3 maps to
        // merged index 2; an out-of-range idx throws from the list indexer.
        if (includeAutoLocation)
        {
            if (idx == 0)
            {
                return autoBackground;
            }

            // Merged list is rebuilt on each call, game backgrounds first, then mod ones.
            var bkgs = GetAllBackgrounds();
            return bkgs[idx - 1];
        }

        var bkgs2 = GetAllBackgrounds();
        return bkgs2[idx];
    }

    internal ModBackground GetBackgroundByDisplayName(string displayName)
    {
        // The auto entry is checked first, so a game or mod background with the same display name
        // is never returned; among the rest the first match wins.
        if (displayName == autoBackground.GetDisplayName())
        {
            return autoBackground;
        }

        var backgrounds = GetAllBackgrounds();
        for (int i = 0; i < backgrounds.Count; i++)
        {
            var bkg = backgrounds[i];
            if (bkg.GetDisplayName() == displayName)
            {
                return bkg;
            }
        }
        // Null when no display name matches exactly (case-sensitive).
        return null;
    }

    internal Sprite GetBackgroundSprite(string name)
    {
        // The unknown tag and codenames match case-insensitively, but the NORMAL check below
        // compares the original string exactly, so only upper-case "NORMAL" maps to the auto
        // background.
        var nameLower = name.ToLower();

        if (nameLower == ModTag.TAG_UNKNOWN_LOWER)
        {
            return backgroundUnknown;
        }

        if (name == "NORMAL") // "normal" is locally scoped (see SceneSlide.cs)
        {
            return autoBackground.sprite;
        }

        var backgrounds = GetAllBackgrounds();
        for (int i = 0; i < backgrounds.Count; i++)
        {
            var bkg = backgrounds[i];
            if (bkg.codename.ToLower() == nameLower)
            {
                return bkg.sprite;
            }
        }
        // Null for an unmatched name, which is distinct from the backgroundUnknown sprite returned
        // for the unknown tag.
        return null;
    }

    internal void GetBackgroundsDisplayData(bool includeAutoLocation, out string[] displayNames, out Sprite[] icons)
    {
        // Entries are listed mod first; with the auto entry, two game backgrounds and one mod
        // background, the arrays read auto, mod, game1, game2.
        var backgrounds = GetAllBackgroundsModFirst();
        int size = backgrounds.Count;

        if (includeAutoLocation)
        {
            displayNames = new string[size + 1];
            icons = new Sprite[size + 1];

            displayNames[0] = autoBackground.GetDisplayName();
            icons[0] = autoBackground.sprite;

            for (int i = 0; i < size; i++)
            {
                var bkg = backgrounds[i];

                displayNames[i + 1] = bkg.GetDisplayName();
                icons[i + 1] = bkg.sprite;
            }
        }
        else
        {
            displayNames = new string[size];
            icons = new Sprite[size];

            for (int i = 0; i < size; i++)
            {
                var bkg = backgrounds[i];
                displayNames[i] = bkg.GetDisplayName();
                icons[i] = bkg.sprite;
            }
        }
    }

    /// <summary>
    /// Codenames in game-then-mod order; the auto background is not included.
    /// </summary>
    internal List<string> GetBackgroundNames()
    {
        var backgrounds = GetAllBackgrounds();
        var names = new List<string>();
        for (int i = 0; i < backgrounds.Count; i++)
        {
            names.Add(backgrounds[i].codename);
        }
        return names;
    }

    // Items public methods

    internal ModItem GetItem(int idx)
    {
        // Items come only from the loaded mod, so idx indexes ModController's list directly.
        var items = GetAllItems();
        return items[idx];
    }

    internal void GetItemsDisplayData(out string[] displayNames, out Sprite[] icons)
    {
        var items = GetAllItems();
        int size = items.Count;

        displayNames = new string[size];
        icons = new Sprite[size];

        for (int i = 0; i < size; i++)
        {
            var item = items[i];

            displayNames[i] = item.itemName;
            // A missing big sprite falls back to the item-missing placeholder instead of leaving
            // the slot null.
            if (item.bigSprite != null)
            {
                icons[i] = item.bigSprite;
            }
            else
            {
                icons[i] = itemTextureMissing;
            }
        }
    }

    // Characters public methods

    internal ModCharacter GetCharacter(string name)
    {
        // Case-insensitive codename match over game characters first, so a mod character sharing a
        // built-in codename is never found here.
        var nameLower = name.ToLower();
        var characters = GetAllCharacters();
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].name.ToLower() == nameLower)
            {
                return characters[i];
            }
        }
        return null;
    }

    internal ModCharacter GetCharacter(int idx)
    {
        var characters = GetAllCharacters();
        return characters[idx];
    }

    internal ModCharacter GetCharacterByDisplayName(string displayName)
    {
        var characters = GetAllCharacters();
        for (int i = 0; i < characters.Count; i++)
        {
            var cha = characters[i];
            // Display names are compared exactly, unlike the case-insensitive codename lookup.
            if (cha.GetDisplayName() == displayName)
            {
                return cha;
            }
        }
        return null;
    }

    internal Sprite GetCharacterIcon(string name)
    {
        var nameLower = name.ToLower();

        // Both the unknown and none tags give the not-set icon rather than null.
        if (nameLower == ModTag.TAG_UNKNOWN_LOWER || nameLower == ModTag.TAG_NONE_LOWER)
        {
            return characterIconNotSet;
        }

        if (nameLower == ModTag.TAG_NARRATOR_LOWER)
        {
            // The narrator tag is redirected to the character with codename "narratorbody".
            nameLower = "narratorbody";
        }

        var characters = GetAllCharacters();
        for (int i = 0; i < characters.Count; i++)
        {
            var cha = characters[i];
            if (cha.name.ToLower() == nameLower)
            {
                // A found character without a speaker sprite yields the missing placeholder; null
                // is returned only when no character matches.
                if (cha.speakerSprite != null)
                {
                    return cha.speakerSprite;
                }
                else
                {
                    return characterIconMissing;
                }
            }
        }
        return null;
    }

    internal Sprite GetCharacterSprite(string name, string outfitName, string moodName)
    {
        // Invalid or none character
        if (name == ModTag.TAG_UNKNOWN_UPPER)
        {
            // Only the exact upper-case tag short-circuits; other casings fall through to
            // GetCharacter and return null there when no character matches.
            return null;
        }

        // Make sure the character is valid
        var cha = GetCharacter(name);
        if (cha == null)
        {
            return null;
        }

        // Trim outfit if numbered
        if (int.TryParse(outfitName, out int outfitNum))
        {
            // Numeric outfit names are normalised to at least two digits: "1" and "001" both
            // become "01", "12" stays "12"; non-numeric names pass through unchanged.
            outfitName = outfitNum.ToString("D2");
        }

        // Make sure the outfit is valid
        var outfit = cha.GetOutfit(outfitName);
        if (outfit == null)
        {
            return null;
        }

        // Now grab the mood
        var mood = outfit.GetMood(moodName);
        if (mood == null)
        {
            return null;
        }

        return mood.sprite;
    }

    internal List<string> GetCharacterDisplayNames(List<string> codenames)
    {
        // Codenames with no matching character are dropped, so the result can be shorter than the
        // input and positions need not line up.
        var characters = new List<string>();
        for (int i = 0; i < codenames.Count; i++)
        {
            var cha = GetCharacter(codenames[i]);
            if (cha != null)
            {
                characters.Add(cha.GetDisplayName());
            }
        }
        return characters;
    }

    internal void GetCharactersDisplayData(out string[] displayNames, out Sprite[] icons)
    {
        var characters = GetAllCharactersModFirst();
        int size = characters.Count;

        displayNames = new string[size];
        icons = new Sprite[size];

        for (int i = 0; i < size; i++)
        {
            var cha = characters[i];

            displayNames[i] = cha.GetDisplayName();
            // Unity's implicit bool conversion on Object also treats a destroyed sprite as
            // missing; mod characters are listed first here.
            if (cha.speakerSprite)
            {
                icons[i] = cha.speakerSprite;
            }
            else
            {
                icons[i] = characterIconMissing;
            }
        }
    }

    internal List<string> GetCharacterNames()
    {
        var characters = GetAllCharacters();
        var names = new List<string>();
        for(int i = 0; i < characters.Count; i++)
        {
            names.Add(characters[i].name);
        }
        return names;
    }

    internal List<string> GetLovableNames()
    {
        // Returns the stored list itself, not a copy.
        return lovableNames;
    }

    // Audio public methods

    internal List<string> GetSfxDisplayNames()
    {
        var names = new List<string>();
        // Order follows ModController's sfx list.
        var sfxs = ModController.instance.GetSfxs();
        for (int i = 0; i < sfxs.Count; i++)
        {
            names.Add(sfxs[i].GetDisplayName());
        }
        return names;
    }

    internal void GetSfxGroups(out string[] displayNames, out Sprite[] icons)
    {
        // Two fixed leading entries precede the built-in characters: with 5 characters the arrays
        // have length 7, "No SFX" at 0, "Custom SFX" at 1, characters at 2 to 6; a character
        // without a speaker sprite leaves a null icon.
        int len = gameCharacters.Count;
        displayNames = new string[len + 2];
        icons = new Sprite[len + 2];

        displayNames[0] = "No SFX";
        icons[0] = notSetIcon;

        displayNames[1] = "Custom SFX";
        icons[1] = customIcon;

        for (int i = 0; i < len; i++)
        {
            var cha = gameCharacters[i];
            displayNames[i + 2] = cha.GetDisplayName();
            icons[i + 2] = cha.speakerSprite;
        }
    }


    // Misc public methods

    internal bool HasDlc()
    {
        // Steam
        return SteamWrapper.Instance.HasDlcInstalled_ST();
    }

    internal void ShowSfxSelectDialogAsync(Action<string> OnSfxSelected)
    {
        // Stops any pending dialog coroutine on this component, so an earlier request's callback
        // is never invoked.
        StopAllCoroutines();

        var extensions = new[]
        {
            new SFB.ExtensionFilter("Audio File(*.WAV)", "wav")
        };

        // The chosen path reaches the callback from the coroutine, not as a return value.
        StartCoroutine(OpenFileDialogCoroutine(OnSfxSelected, extensions));
    }

    internal void ShowImageSelectDialogAsync(Action<string> OnImageSelected, string size)
    {
        StopAllCoroutines();

        var extensions = new[]
        {
            new SFB.ExtensionFilter("Image File " + size + " (*.PNG)", "png")
        };

        StartCoroutine(OpenFileDialogCoroutine(OnImageSelected, extensions));
    }

    internal void ShowImageSelectDialogAsync(Action<string> OnImageSelected)
    {
        StopAllCoroutines();

        var extensions = new[]
        {
            new SFB.ExtensionFilter("Image File (*.PNG)", "png")
        };

        StartCoroutine(OpenFileDialogCoroutine(OnImageSelected, extensions));
    }

    // Private methods

    private List<ModCharacter> GetAllCharacters()
    {
        // A fresh list each call, so callers may modify it without touching gameCharacters.
        var list = new List<ModCharacter>();
        list.AddRange(gameCharacters);
        list.AddRange(ModController.instance.GetCharacters());
        return list;
    }

    private List<ModCharacter> GetAllCharactersModFirst()
    {
        var list = new List<ModCharacter>();
        list.AddRange(ModController.instance.GetCharacters());
        list.AddRange(gameCharacters);
        return list;
    }

    private List<ModBackground> GetAllBackgrounds()
    {
        var list = new List<ModBackground>();
        list.AddRange(gameBackgrounds);
        list.AddRange(ModController.instance.GetBackgrounds());
        return list;
    }

    private List<ModBackground> GetAllBackgroundsModFirst()
    {
        var list = new List<ModBackground>();
        list.AddRange(ModController.instance.GetBackgrounds());
        list.AddRange(gameBackgrounds);
        return list;
    }

    private List<ModItem> GetAllItems()
    {
        // Returns ModController's list directly, without merging or copying.
        return ModController.instance.GetItems();
    }

    private void LoadLovables()
    {
        // Each loader applies the same DLC filter, so lovable names stay consistent with the
        // loaded characters.
        bool includeDlc = HasDlc();
        for (int i = 0; i < gameCharacterProfiles.Count; i++)
        {
            var chaProf = gameCharacterProfiles[i];

            if (!includeDlc && chaProf.contentGroup == ContentGroup.DLC)
            {
                continue;
            }

            if (chaProf.isLovable)
            {
                lovableNames.Add(chaProf.name);
            }
        }
    }

    private void LoadGameBackgrounds()
    {
        bool includeDlc = HasDlc();
        for (int i = 0; i < gameBackgroundProfiles.Count; i++)
        {
            var bgProf = gameBackgroundProfiles[i];

            if (!includeDlc && bgProf.contentGroup == ContentGroup.DLC)
            {
                continue;
            }

            var bkg = new ModBackground(bgProf);
            gameBackgrounds.Add(bkg);
        }

        // The auto background is created outside the loop, regardless of the DLC filter.
        autoBackground = new ModBackground(autoBackgroundProfile);
    }

    private void LoadGameCharacters()
    {
        bool includeDlc = HasDlc();
        for (int i = 0; i < gameCharacterProfiles.Count; i++)
        {
            var chaProf = gameCharacterProfiles[i];

            if (!includeDlc && chaProf.contentGroup == ContentGroup.DLC)
            {
                continue;
            }

            var cha = new ModCharacter(chaProf);
            // Sprites are loaded from Resources under Illustrations/NPCs/<profile name>.
            var chaFolder = "Illustrations/NPCs/" + chaProf.name;
            var sprites = Resources.LoadAll<Sprite>(chaFolder);
            // Filtering happens before outfits are built, so forbidden mood sprites never become
            // moods.
            RemoveForbiddenCharacterMoods(ref sprites);
            cha.LoadCharacterOutfits(sprites);

            // The auto outfit is added only after the loaded outfits exist.
            if (cha.hasAutoOutfit)
            {
                cha.AddAutoOutfit();
            }

            gameCharacters.Add(cha);
        }
    }

    private void RemoveForbiddenCharacterMoods(ref Sprite[] sprites)
    {
        var listSprites = new List<Sprite>(sprites);
        // Iterates backwards so RemoveAt does not shift entries that have not been visited yet.
        for (int i = listSprites.Count - 1; i >= 0; i--)
        {
            Sprite sprite = listSprites[i];

            if (ModConsts.FORBIDDEN_CHARACTERS_MOODS.Contains(sprite.name))
            {
                listSprites.RemoveAt(i);
            }
        }

        // Back to array
        sprites = listSprites.ToArray();
    }

    private IEnumerator OpenFileDialogCoroutine(Action<string> OnFileSelected, SFB.ExtensionFilter[] extensions)
    {
        // Saved so the prior display state can be restored once the blocking panel returns.
        bool wasFullScreen = Screen.fullScreen;
        bool wasCursorVisible = Cursor.visible;

        // The native panel is shown outside fullscreen with a visible cursor.
        Screen.fullScreen = false;
        Cursor.visible = true;

        // Hack:
        // Let's wait a bit before opening the dialog.
        // https://answers.unity.com/questions/1064729/dialog-window-freezes-unity.html
        yield return new WaitForSeconds(0.2f);

        // Open modal dialog (the app stops here until the user presses a button)
        string[] paths = SFB.StandaloneFileBrowser.OpenFilePanel("Open File", "", extensions, true);

        // Restored right after the blocking call, before the callback runs.
        Cursor.visible = wasCursorVisible;
        Screen.fullScreen = wasFullScreen;

        // Get results
        string path;
        // Cancelling yields an empty string; multi-select is enabled in the call above, but only
        // the first path is passed on.
        if (paths == null || paths.Length == 0)
        {
            path = "";
        }
        else
        {
            path = paths[0];
        }

        // Return
        if (OnFileSelected != null)
        {
            // The callback runs inside the coroutine on the main thread.
            OnFileSelected(path);
        }

        yield return null;
    }
}
