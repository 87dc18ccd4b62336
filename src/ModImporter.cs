using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ModImporter : MonoBehaviour
{
    public ModToolCreator modToolCreator;
    
    // System
    private ModParser modParser = new ModParser();

    // Public methods

    internal List<string> GetModBackgrounds(string basePath)
    {
        var folder = ModPath.GetBackgroundsFolder(basePath);
        return FileSystem.GetFileNameList(folder, ".png", SearchOption.TopDirectoryOnly);
    }

    internal List<string> GetModCharacterNames(string basePath)
    {
        var characters = new List<string>();

        // Any exception, such as a missing characters folder, is logged and the names read so far
        // are returned.
        try
        {
            // Search for content files within characters folder
            var charactersFolder = ModPath.GetCharactersFolder(basePath);
            var contentFiles = Directory.GetFiles(charactersFolder, "*.tsv", SearchOption.AllDirectories);
            if (contentFiles == null)
            {
                return null;
            }

            string serial = string.Empty;
            for (int i = 0; i < contentFiles.Length; i++)
            {
                // Load file contents
                if (FileSystem.ReadTextFile(ref serial, contentFiles[i]))
                {
                    // Unserialize character
                    ModCharacter chara = modParser.UnserializeCharacter(serial);
                    if (chara == null)
                    {
                        continue;
                    }

                    // Add to list
                    characters.Add(chara.name);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
        }
        return characters;
    }

    internal List<string> GetModItems(string basePath)
    {
        var items = new List<string>();

        // Same rules as GetModCharacterNames: read errors are logged and unparsable files skipped.
        try
        {
            // Search for content files within items folder
            var itemsFolder = ModPath.GetItemsFolder(basePath);
            var contentFiles = Directory.GetFiles(itemsFolder, "*.tsv", SearchOption.AllDirectories);
            if (contentFiles == null)
            {
                return null;
            }

            string serial = string.Empty;
            for (int i = 0; i < contentFiles.Length; i++)
            {
                // Load file contents
                if (FileSystem.ReadTextFile(ref serial, contentFiles[i]))
                {
                    // Unseralize item
                    ModItem item = modParser.UnserializeItem(serial);
                    if (item == null)
                    {
                        continue;
                    }

                    // Add to list
                    items.Add(item.itemName);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
        }

        return items;
    }

    internal List<string> GetModSfxs(string basePath)
    {
        var bathPathFull = ModPath.GetSFXsFolder(basePath);

        return FileSystem.GetFileNameList(bathPathFull, ".wav", SearchOption.TopDirectoryOnly);
    }

    internal void ImportBackground(WorkshopItemData modData, string codename)
    {
        // Copy the file from the source mod- ladies and gentlemen, we got em
        var source = modData.installFolder;
        var srcFileName = ModPath.GetBackgroundImage(source, codename);

        // To our destination
        var dest = ModController.instance.modBasePath;
        var destFileName = ModPath.GetBackgroundImage(dest, codename);

        // And load- Get out, Mr. President.
        FileSystem.CopyFile(srcFileName, destFileName);
        ModController.instance.LoadBackground(destFileName);
    }

    internal void ImportCharacter(WorkshopItemData modData, string codename)
    {
        // Copy the file from the source mod- ladies and gentlemen, we got em
        var source = modData.installFolder;
        var srcFolderName = ModPath.GetCharacterFolder(source, codename);

        // To our destination
        var dest = ModController.instance.modBasePath;
        var destFolderName = ModPath.GetCharacterFolder(dest, codename);

        // Copy
        FileSystem.CopyFolder(srcFolderName, destFolderName);

        // Load
        var destFileName = ModPath.GetCharacterFile(dest, codename);
        ModController.instance.LoadCharacter(destFileName);
    }

    internal void ImportItem(WorkshopItemData modData, string codename)
    {
        // Copy the file from the source mod- ladies and gentlemen, we got em
        var source = modData.installFolder;
        var srcFolderName = ModPath.GetItemFolder(source, codename);

        // To our destination
        var dest = ModController.instance.modBasePath;
        var destFolderName = ModPath.GetItemFolder(dest, codename);

        // We still have a loooooong way to go
        FileSystem.CopyFolder(srcFolderName, destFolderName);

        // And load- Get out, Mr. President.
        var destFileName = ModPath.GetItemFile(dest, codename);
        ModController.instance.LoadItem(destFileName);
    }

    internal void ImportSfx(WorkshopItemData modData, string codename)
    {
        // Copy the file from the source 
        var source = modData.installFolder;
        var srcFileName = ModPath.GetSfxFile(source, codename);

        // To our destination
        var dest = ModController.instance.modBasePath;
        var destFileName = ModPath.GetSfxFile(dest, codename);

        FileSystem.CopyFile(srcFileName, destFileName);
        ModController.instance.LoadSfx(destFileName);
    }
}
