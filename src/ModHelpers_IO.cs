/*
 * Reads and writes a mod's files on disk. It loads and checks user-chosen WAV and PNG files,
 * copies images and sounds to paths built by ModPath, writes text and JSON data files, and deletes
 * or renames character images by file name pattern. The readers show a popup and return null when
 * a check fails, instead of throwing. Store methods that copy a source file return an empty string
 * without copying when the source is empty, and otherwise return the target path. The rename,
 * mood-removal and JSON methods catch and log exceptions, so a failure ends the operation without
 * reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

    public class ModHelpers_IO
    {
        /// <summary>
        /// Sets the pixels per world unit for created sprites, so a 200-pixel-wide texture becomes
        /// a sprite 2 units wide.
        /// </summary>
        private const float PIXELS_PER_UNIT = 100f;

        internal static AudioClip ReadAudioClip(string filePath)
        {
            // Checks run from cheapest to costliest: extension, load, duration, then file size.
            // Each failure shows the same format popup and returns null.
            var extension = Path.GetExtension(filePath);
            if (extension.ToLower() != ".wav")
            {
                var sfxMessage = ModText.GetSfxFormatMessage();
                PopupOk.Instance.ShowPopup(sfxMessage, NGUIText.Alignment.Center);
                return null;
            }

            var result = FileSystem.LoadWav(filePath);
            if (result == null)
            {
                var sfxMessage = ModText.GetSfxFormatMessage();
                PopupOk.Instance.ShowPopup(sfxMessage, NGUIText.Alignment.Center);
                return null;
            }

            // AudioClip.length is in seconds, and that is what is compared with MAX_DURATION_SFX.
            if (ModConsts.MAX_DURATION_SFX < result.length)
            {
                var sfxMessage = ModText.GetSfxFormatMessage();
                PopupOk.Instance.ShowPopup(sfxMessage, NGUIText.Alignment.Center);
                return null;
            }

            var fileSize = FileSystem.GetFileSize(filePath);
            if (ModConsts.SFX_MAX_WEIGHT < fileSize)
            {
                var sfxMessage = ModText.GetSfxFormatMessage();
                PopupOk.Instance.ShowPopup(sfxMessage, NGUIText.Alignment.Center);
                return null;
            }

            return result;
        }

        /// <summary>
        /// A zero or negative requiredWidth, requiredHeight, minWeight or maxWeight turns that
        /// check off. requirementsMessage is the popup text for every rejection.
        /// </summary>
        internal static Sprite ReadSprite(string filePath, int requiredWidth, int requiredHeight, int minWeight, int maxWeight, string requirementsMessage)
        {
            var extension = Path.GetExtension(filePath);
            if (extension.ToLower() != ".png")
            {
                PopupOk.Instance.ShowPopup(requirementsMessage, NGUIText.Alignment.Center);
                return null;
            }

            var texture = FileSystem.LoadTexture(filePath);
            if (texture == null)
            {
                PopupOk.Instance.ShowPopup(requirementsMessage, NGUIText.Alignment.Center);
                return null;
            }

            if (0 < requiredWidth && texture.width != requiredWidth)
            {
                PopupOk.Instance.ShowPopup(requirementsMessage, NGUIText.Alignment.Center);
                return null;
            }

            if (0 < requiredHeight && texture.height != requiredHeight)
            {
                PopupOk.Instance.ShowPopup(requirementsMessage, NGUIText.Alignment.Center);
                return null;
            }

            // The file size is read only when a bound is set. With minWeight 0 and maxWeight
            // 500000, a file of 600000 fails and a file of 100 passes, since maxWeight 0 would
            // mean no upper limit.
            if (0 < minWeight || 0 < maxWeight)
            {
                var fileSize = FileSystem.GetFileSize(filePath);
                if (fileSize < minWeight)
                {
                    PopupOk.Instance.ShowPopup(requirementsMessage, NGUIText.Alignment.Center);
                    return null;
                }

                if (0 < maxWeight && maxWeight < fileSize)
                {
                    PopupOk.Instance.ShowPopup(requirementsMessage, NGUIText.Alignment.Center);
                    return null;
                }
            }

            // The pivot Vector2.zero puts the sprite's origin at its bottom-left corner. The whole
            // texture is used, with extrude 1 and a tight mesh.
            var sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero, PIXELS_PER_UNIT, 1u, SpriteMeshType.Tight);
            return sprite;
        }

        internal static ModDescriptor ReadDescriptorFromJSON(string basePath)
        {
            ModDescriptor result = null;
            try
            {
                if (FileSystem.ExistsFile(basePath))
                {
                    var jsonString = File.ReadAllText(basePath);
                    var modDescriptor = JsonUtility.FromJson<ModDescriptor>(jsonString);
                    // The parsed object goes through the ModDescriptor constructor before it is
                    // returned. A missing file or any read or parse error gives null.
                    result = new ModDescriptor(modDescriptor);
                }
                else
                {
                    Debug.LogError("ERROR: Cannot load mod descriptor data!");
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
            }

            return result;
        }

        internal static WorkshopItemData[] ReadItemDescriptors(string basePath)
        {
            WorkshopItemData[] result = null;
            try
            {
                if (FileSystem.ExistsFile(basePath))
                {
                    var jsonString = File.ReadAllText(basePath);
                    // Parses the whole file as an array of items through JsonWrapper. The result
                    // stays null on a missing file or an error.
                    result = JsonWrapper.FromJson<WorkshopItemData>(jsonString);
                }
                else
                {
                    Debug.LogError("ERROR: Cannot load item descriptors!");
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
            }

            return result;
        }

        internal static void RemoveEvents(string basePath)
        {
            var fullPath = ModPath.GetEventsFile(basePath);
            FileSystem.DeleteFile(fullPath, true);
        }

        internal static void RemoveMoodImages(string basePath, string mood)
        {
            try
            {
                if (!Directory.Exists(basePath)) return;

                // Mood files end in "_<mood>.png", so mood Happy gives "*_happy.png". The search
                // covers every subfolder, so all outfits under basePath lose that mood. An
                // exception stops the remaining deletions.
                var mask = "*_" + mood.ToLower() + ".png";
                var files = Directory.GetFiles(basePath, mask, SearchOption.AllDirectories);
                for (var i = 0; i < files.Length; i++)
                    File.Delete(files[i]);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
            }
        }

        internal static void RemoveSECs(string basePath)
        {
            var fullPath = ModPath.GetSECFile(basePath);
            FileSystem.DeleteFile(fullPath, true);
        }

        internal static void RenameCharacterImages(string basePath, string oldName, string newName)
        {
            try
            {
                if (!Directory.Exists(basePath)) return;

                // The prefixes use the names as given; oldName "old" makes "npc_old_".
                var lowerOldName = "npc_" + oldName + "_";
                var lowerNewName = "npc_" + newName + "_";
                var files = Directory.GetFiles(basePath, "*.png", SearchOption.AllDirectories);
                var backupIconPath = ModPath.GetCharacterIconInCharacterFolder(basePath, oldName);
                var separatorChars = new[] {'/', '\\'};

                var newFilePath = string.Empty;
                for (var i = 0; i < files.Length; i++)
                {
                    var filePath = files[i];

                    // Rename character speaker icon
                    if (filePath == backupIconPath)
                    {
                        newFilePath = ModPath.GetCharacterIconInCharacterFolder(basePath, newName);
                    } // Rename character illustrations
                    else
                    {
                        var fileIndex = filePath.LastIndexOfAny(separatorChars);
                        // Skips paths with no separator, or one at position 0, because there is no
                        // directory part to keep.
                        if (fileIndex <= 0)
                            continue;

                        var fileDirectory = filePath.Substring(0, fileIndex);
                        var full = filePath.Substring(fileIndex + 1);
                        // Drops as many leading characters as the old prefix has, without checking
                        // that they match. "npc_old_01_happy.png" loses "npc_old_" and becomes
                        // "npc_new_01_happy.png". A name shorter than the prefix throws, which
                        // ends the whole loop.
                        var filename = full.Remove(0, lowerOldName.Length);
                        newFilePath = Path.Combine(fileDirectory, lowerNewName + filename);
                    }

                    // An existing target is left alone, and the source keeps its old name.
                    if (FileSystem.ExistsFile(newFilePath))
                        continue;

                    FileSystem.RenameFile(filePath, newFilePath);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
            }
        }

        internal static void RenameMoodImages(string basePath, string oldName, string newName)
        {
            try
            {
                if (!Directory.Exists(basePath)) return;

                var mask = "*_" + oldName.ToLower() + ".png";
                var files = Directory.GetFiles(basePath, mask, SearchOption.AllDirectories);
                var separatorChars = new[] {'/', '\\'};
                for (var i = 0; i < files.Length; i++)
                {
                    var file = files[i];
                    var fileIndex = file.LastIndexOfAny(separatorChars);
                    if (fileIndex <= 0)
                        continue;

                    var fileDirectory = file.Substring(0, fileIndex);
                    var full = file.Substring(fileIndex + 1);
                    // The last underscore splits the mood off. "npc_x_01_happy.png" keeps
                    // "npc_x_01_" and takes the new mood, for example "npc_x_01_sad.png".
                    var filenameIndex = full.LastIndexOf("_");
                    if (filenameIndex <= 0)
                        continue;

                    var filename = full.Substring(0, filenameIndex + 1);
                    var newFileName = Path.Combine(fileDirectory, filename + newName.ToLower() + ".png");
                    if (FileSystem.ExistsFile(newFileName)) continue;

                    FileSystem.RenameFile(files[i], newFileName);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
            }
        }

        internal static void RenameOutfitImages(string basePath, string characterName, string oldName, string newName)
        {
            try
            {
                if (!Directory.Exists(basePath)) return;

                var lowerCharacterName = "npc_" + characterName + "_";
                // Only files directly in basePath are renamed, not those in subfolders.
                var files = Directory.GetFiles(basePath, "*.png");
                for (var i = 0; i < files.Length; i++)
                {
                    // The last underscore is searched in the full path, so moodName keeps the
                    // underscore and extension, such as "_happy.png". The new name is
                    // npc_<characterName>_<newName lowercased>_happy.png.
                    var underlineIndex = files[i].LastIndexOf("_");
                    if (0 >= underlineIndex) continue;

                    var moodName = files[i].Substring(underlineIndex);
                    var newName2 = Path.Combine(basePath, lowerCharacterName + newName.ToLower() + moodName);
                    FileSystem.RenameFile(files[i], newName2);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
            }
        }

        internal static void StoreDefaultPreviewFile(string basePath, Texture2D defaultPreviewFile)
        {
            var previewImagePath = ModPath.GetPreviewFile(basePath);
            // The old preview is deleted before the default texture is encoded and written to the
            // same path.
            FileSystem.DeleteFile(previewImagePath, true);

            try
            {
                // EncodeToPNG needs a readable texture. An error here is logged, not thrown.
                var bytes = defaultPreviewFile.EncodeToPNG();
                File.WriteAllBytes(previewImagePath, bytes);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("ERROR: Cannot create the preview file for the mod {0}", e.Message);
            }
        }

        internal static string StoreBackgroundImage(string modBasePath, string name, string sourceFile)
        {
            if (string.IsNullOrEmpty(sourceFile))
                return string.Empty;

            var targetFilePath = ModPath.GetBackgroundImage(modBasePath, name);
            FileSystem.CopyFile(sourceFile, targetFilePath);
            return targetFilePath;
        }

        internal static void StoreCharacter(string modBasePath, string name, string data)
        {
            var characterFilePath = ModPath.GetCharacterFile(modBasePath, name);
            FileSystem.WriteTextFile(data, characterFilePath);
        }

        internal static string StoreCharacterImage(string modBasePath, string sourceFile, string charName, string outfit, string mood)
        {
            if (string.IsNullOrEmpty(sourceFile))
                return string.Empty;

            var charFolderPath = ModPath.GetCharacterOutfitFolder(modBasePath, charName, outfit);
            // Creates the outfit folder first so the copy has a destination.
            FileSystem.CreateFolderIfMissing(charFolderPath);

            var charImagePath = ModPath.GetCharacterImage(modBasePath, charName, outfit, mood);
            FileSystem.CopyFile(sourceFile, charImagePath);
            return charImagePath;
        }

        internal static void StoreEvents(string modBasePath, string data)
        {
            var eventsFilePath = ModPath.GetEventsFile(modBasePath);
            FileSystem.WriteTextFile(data, eventsFilePath);
        }

        internal static void StoreItem(string modBasePath, string name, string data)
        {
            var itemFilePath = ModPath.GetItemFile(modBasePath, name);
            FileSystem.WriteTextFile(data, itemFilePath);
        }

        internal static string StoreItemImageBig(string modBasePath, string name, string sourceFile)
        {
            if (string.IsNullOrEmpty(sourceFile))
                return string.Empty;

            var itemImagePath = ModPath.GetItemBigImage(modBasePath, name);
            FileSystem.CopyFile(sourceFile, itemImagePath);
            return itemImagePath;
        }

        internal static string StoreItemImageSmall(string modBasePath, string name, string sourceFile)
        {
            if (string.IsNullOrEmpty(sourceFile))
                return string.Empty;

            var itemImagePath = ModPath.GetItemSmallImage(modBasePath, name);
            FileSystem.CopyFile(sourceFile, itemImagePath);
            return itemImagePath;
        }

        internal static string StorePreviewImage(string modBasePath, string sourceFile)
        {
            if (string.IsNullOrEmpty(sourceFile))
                return string.Empty;

            var previewImagePath = ModPath.GetPreviewFile(modBasePath);
            FileSystem.CopyFile(sourceFile, previewImagePath);
            return previewImagePath;
        }

        internal static void StoreSECs(string modBasePath, string data)
        {
            var secFilePath = ModPath.GetSECFile(modBasePath);
            FileSystem.WriteTextFile(data, secFilePath);
        }

        internal static string StoreSfx(string modBasePath, string name, string sourceFile)
        {
            if (string.IsNullOrEmpty(sourceFile))
                return string.Empty;

            var targetFilePath = ModPath.GetSfxFile(modBasePath, name);
            FileSystem.CopyFile(sourceFile, targetFilePath);

            return targetFilePath;
        }

        internal static string StoreSpeakerImage(string modBasePath, string sourceURL, string characterName)
        {
            if (string.IsNullOrEmpty(sourceURL))
                return string.Empty;

            var charIconPath = ModPath.GetCharacterIcon(modBasePath, characterName);
            FileSystem.CopyFile(sourceURL, charIconPath);
            return charIconPath;
        }

        internal static void StoreModInfo(string modBasePath, ModDescriptor descriptor)
        {
            var jsonFilePath = ModPath.GetModDescriptorFile(modBasePath);
            try
            {
                // JsonUtility writes only the public and [SerializeField] fields of the
                // descriptor.
                var jsonData = JsonUtility.ToJson(descriptor);
                File.WriteAllText(jsonFilePath, jsonData);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
            }
        }

        internal static void StoreItemDescriptors(string fullPath, List<WorkshopItemData> data)
        {
            // The old file is deleted before the new JSON is built and written.
            FileSystem.DeleteFile(fullPath, true);
            try
            {
                var json = JsonWrapper.ToJson(data.ToArray(), true);
                File.WriteAllText(fullPath, json);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
            }
        }
    }
