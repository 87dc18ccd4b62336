/*
 * Builds the file and folder paths where mods are stored and where each mod's content files are
 * expected, joining every part with FileSystem.CombinePaths. The mod store paths (the mods folder,
 * each mod's folder, its descriptor and mods.mpd) start from Application.persistentDataPath. The
 * content paths start from a base path the caller passes in. Character names, outfits and moods
 * are lowercased before use, while item, background and sound names are used as given.
 * GetCharacterImages is the only member that touches the disk: it lists a character's PNG files
 * apart from its icon.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ModPath {
    private static string GetBasePath() {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// The descriptor sits beside the mod's folder, not inside it: mod id "abc" gives the file
    /// abc.mpmtd and the folder abc, both directly in the mods folder.
    /// </summary>
    internal static string GetModDescriptorFile(string modId) {
        string modsFolder = GetModsFolder();
        return FileSystem.CombinePaths(modsFolder, modId + ".mpmtd");
    }

    internal static string GetModFolder(string modId) {
        string modsFolder = GetModsFolder();
        return FileSystem.CombinePaths(modsFolder, modId);
    }

    internal static string GetModsFolder() {
        string basePath = GetBasePath();
        return FileSystem.CombinePaths(basePath, "Mods");
    }

    internal static string GetWidFile() {
        string basePath = GetBasePath();
        return FileSystem.CombinePaths(basePath, "mods.mpd");
    }

    internal static string GetBackgroundsFolder(string basePath) {
        return FileSystem.CombinePaths(basePath, "backgrounds");
    }

    internal static string GetBackgroundImage(string basePath, string name) {
        string backgroundsFolder = GetBackgroundsFolder(basePath);
        return FileSystem.CombinePaths(backgroundsFolder, name + ".png");
    }

    internal static string GetCharacterFile(string basePath, string name) {
        string characterFolder = GetCharacterFolder(basePath, name);
        return FileSystem.CombinePaths(characterFolder, "character.tsv");
    }

    /// <summary>
    /// Lowercases the name, so "Anna" and "anna" both resolve to characters/anna under basePath. A
    /// null name throws NullReferenceException from ToLower.
    /// </summary>
    internal static string GetCharacterFolder(string basePath, string characterName) {
        return FileSystem.CombinePaths(basePath, "characters", characterName.ToLower());
    }

    internal static string GetCharacterIcon(string basePath, string characterName) {
        string characterFolder = GetCharacterFolder(basePath, characterName);
        string iconName = "icon_npc_" + characterName.ToLower() + ".png";
        return FileSystem.CombinePaths(characterFolder, iconName);
    }

    /// <summary>
    /// Builds the same icon file name as GetCharacterIcon but joins it to a folder the caller
    /// already has. The two agree only when that folder is the one GetCharacterFolder would build.
    /// </summary>
    internal static string GetCharacterIconInCharacterFolder(string characterFolderPath, string characterName) {
        string iconName = "icon_npc_" + characterName.ToLower() + ".png";
        return FileSystem.CombinePaths(characterFolderPath, iconName);
    }

    /// <summary>
    /// Example: name "Anna", outfit "Casual" and mood "Happy" give
    /// characters/anna/casual/npc_anna_casual_happy.png under basePath. All three parts are
    /// lowercased.
    /// </summary>
    internal static string GetCharacterImage(string basePath, string characterName, string outfit, string mood) {
        string outfitFolder = GetCharacterOutfitFolder(basePath, characterName, outfit);
        string imageName = "npc_" + characterName.ToLower() + "_" + outfit.ToLower() + "_" + mood.ToLower() + ".png";
        return FileSystem.CombinePaths(outfitFolder, imageName);
    }

    internal static string GetCharacterOutfitFolder(string basePath, string characterName, string outfit) {
        string characterFolder = GetCharacterFolder(basePath, characterName);
        return FileSystem.CombinePaths(characterFolder, outfit.ToLower());
    }

    internal static string GetCharactersFolder(string basePath) {
        return FileSystem.CombinePaths(basePath, "characters");
    }

    internal static string GetEventsFile(string basePath) {
        return FileSystem.CombinePaths(basePath, "events.tsv");
    }

    internal static string GetItemFile(string basePath, string name) {
        string itemFolder = GetItemFolder(basePath, name);
        return FileSystem.CombinePaths(itemFolder, "item.tsv");
    }

    /// <summary>
    /// Unlike character folders, the item name keeps its case, so on a case-sensitive file system
    /// the folder on disk must match it exactly.
    /// </summary>
    internal static string GetItemFolder(string basePath, string name) {
        return FileSystem.CombinePaths(basePath, "items", name);
    }

    internal static string GetItemsFolder(string basePath) {
        return FileSystem.CombinePaths(basePath, "items");
    }

    internal static string GetItemBigImage(string basePath, string name) {
        return FileSystem.CombinePaths(basePath, "items", name, "item.png");
    }

    internal static string GetItemSmallImage(string basePath, string name) {
        return FileSystem.CombinePaths(basePath, "items", name, "item_small.png");
    }

    internal static string GetPreviewFile(string basePath) {
        return FileSystem.CombinePaths(basePath, "preview.png");
    }

    internal static string GetSECFile(string basePath) {
        return FileSystem.CombinePaths(basePath, "secret_endings_conditions.tsv");
    }

    internal static string GetSfxFile(string basePath, string name) {
        string sfxFolder = GetSFXsFolder(basePath);
        return FileSystem.CombinePaths(sfxFolder, name + ".wav");
    }

    internal static string GetSFXsFolder(string basePath) {
        return FileSystem.CombinePaths(basePath, "sounds");
    }

    /// <summary>
    /// Returns the full paths of every .png under the character folder and its subfolders, outfit
    /// folders included, except the icon.
    /// </summary>
    internal static List<string> GetCharacterImages(string basePath, string name) {
        List<string> names = new List<string>();
        try {
            string characterFolder = GetCharacterFolder(basePath, name);
            string[] images = Directory.GetFiles(characterFolder, "*.png", SearchOption.AllDirectories);
            string iconPath = GetCharacterIcon(basePath, name);

            for (int j = 0; j < images.Length; j++) {
                string item = images[j];
                // The icon is recognised by exact string equality, so it is dropped only when
                // GetFiles returns the path in the same form CombinePaths builds.
                if (item == iconPath)
                    continue;

                names.Add(item);
            }
        }
        catch (Exception ex) {
            // A missing folder or a null name ends up here. The error is logged and the list
            // gathered so far, normally empty, is returned instead of throwing.
            Debug.LogError(ex.Message + "\nStack Trace: " + ex.StackTrace);
        }

        return names;
    }
}
