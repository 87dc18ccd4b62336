/*
 * Saves the player's long-term progress, held in list and flag fields on GeneralManager.Instance,
 * to one XML file per user prefix in a UserData directory, and reads it back. SetPath works out
 * the directory and prefix on the first SaveProgress or LoadProgress call, and static fields keep
 * them for the rest of the process. SaveProgress first calls LoadProgress(true), which merges
 * anything already on disk into memory. It then rewrites the whole file, encrypts it through
 * CryptoManager unless disabled, and copies it to a _securityS backup. LoadProgress either
 * replaces (full load) or merges into (incremental load) the in-memory lists; if the main file
 * cannot be read it tries _securityS and then _securityL, and after a successful read it refreshes
 * _securityL from the main file. Many values are kept as parallel lists that share one index per
 * entry, so every add or update here touches each list of a group together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// Holds only static members, and the public constructor does nothing, so all callers share the one
/// resolved path, prefix and error flag.
/// </summary>
public class SaveDataManager
{
    /// <summary>
    /// Empty means the location has not been resolved yet, and SaveProgress and LoadProgress call
    /// SetPath when they see it empty. SetPath assigns a non-empty string before anything else and
    /// nothing in this class sets it back to empty, so resolution runs at most once per process.
    /// </summary>
    private static string mSavedFilesPath = string.Empty;
    /// <summary>
    /// Per-user file name prefix from GetFilePrefix, set at the end of SetPath and placed between
    /// the directory and the base file name.
    /// </summary>
    private static string mSavedFilesPrefix = string.Empty;
    /// <summary>
    /// Base name of the progress file. The full name is path + prefix + this + ".xml", and the
    /// backups replace ".xml" with "_securityS.xml" or "_securityL.xml".
    /// </summary>
    private const string mSavedProgressFile = "GameProgress";
    /// <summary>
    /// Set by SetPath when neither candidate directory could be created, and while true
    /// SaveProgress and LoadProgress return at once. Because SetPath does not run again once the
    /// path is set, the value stays for the rest of the process.
    /// </summary>
    private static bool mAccessError = false;

    public SaveDataManager()
    {
    }

    /// <summary>
    /// Tries the platform path from GetSavedFilesPath, then the path from GetSomeMacSavedFilesPath,
    /// creating the directory when it is missing, and clears mAccessError on the first attempt that
    /// succeeds.
    /// </summary>
    private static void SetPath()
    {
        mSavedFilesPath = GetSavedFilesPath();
        try
        {
            // Directory.CreateDirectory throws when the path is invalid or access is denied, and
            // that exception sends control to the second attempt below.
            if (!Directory.Exists(mSavedFilesPath))
                Directory.CreateDirectory(mSavedFilesPath);
            mAccessError = false;
        }
        catch (Exception e1)
        {
            try
            {
                // Second attempt, at a UserData folder two levels above dataPath.
                mSavedFilesPath = GetSomeMacSavedFilesPath();
                if (!Directory.Exists(mSavedFilesPath))
                    Directory.CreateDirectory(mSavedFilesPath);
                // The second location worked, so no error state is recorded.
                mAccessError = false;
            }
            catch (Exception e2)
            {
                // Both attempts failed. The flag makes later saves and loads return early. The
                // primary path is put back so mSavedFilesPath is non-empty and SetPath is not
                // retried on the next call.
                mAccessError = true;
                mSavedFilesPath = GetSavedFilesPath();
                // The log line carries both exception messages, the primary location's first,
                // separated by " ;;; ".
                GeneralManager.Instance.LogToFileOrConsole("> ERROR. COULDN'T CREATE USERDATA DIR. " + e1.Message + " ;;; " + e2.Message, true, false);
                // The failure is recorded as a persistent PlayerPrefs key, and CheckPopups is
                // called on LogoMosaicManager only when that instance exists.
                PlayerPrefs.SetInt("UserDataCreateError", 1);
                if (LogoMosaicManager.Instance != null)
                {
                    LogoMosaicManager.Instance.CheckPopups();
                }
            }
        }
        // Runs after success and failure alike, so the prefix is set even when mAccessError is
        // true.
        mSavedFilesPrefix = GetFilePrefix();
    }

    /// <summary>
    /// Builds the primary save directory from Unity's Application.dataPath. The string is returned
    /// with its ".." segments unresolved, leaving them for the file system.
    /// </summary>
    public static string GetSavedFilesPath()
    {
        string savedFiles = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS the folder sits under Documents two levels above dataPath, for example
            // "/A/B/C" gives "/A/B/C/../../Documents/UserData/".
            savedFiles = Application.dataPath + "/../../Documents/UserData/";
        }
        else
        {
            // Every other platform starts with a UserData folder one level above dataPath.
            savedFiles = Application.dataPath + "/../UserData/";
            if ((Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.LinuxPlayer))
            {
                // On macOS and Linux players a further "../UserData/" is appended, giving dataPath
                // + "/../UserData/../UserData/".
                savedFiles += "../UserData/";
            }
        }
        return savedFiles;
    }

    /// <summary>
    /// Alternative location two levels above dataPath. It is used by SetPath only after creating
    /// the primary directory failed, and it does no platform check of its own.
    /// </summary>
    public static string GetSomeMacSavedFilesPath()
    {
        string savedFiles = string.Empty;
        savedFiles = Application.dataPath + "/../../UserData/";
        return savedFiles;
    }

    public static string GetFilePrefix()
    {
        // Every save file starts with the value from SteamWrapper's GetSteamUserID plus an
        // underscore, so each ID gets its own files. For example, an ID of 123 yields
        // "123_GameProgress.xml".
        return SteamWrapper.Instance.GetSteamUserID() + "_";
    }

    /// <summary>
    /// Writes all progress from GeneralManager.Instance to disk. In order, it resolves the path,
    /// merges existing disk data through an incremental load, makes sure every list exists,
    /// rewrites the XML file from scratch, encrypts it unless disabled, and copies it to the
    /// _securityS backup.
    /// </summary>
    public static void SaveProgress()
    {
        // Lazy resolution. Either SaveProgress or LoadProgress may be the first call of the
        // process.
        if (mSavedFilesPath == string.Empty)
            SetPath();

        // With no usable directory nothing is written; the method only logs and returns.
        if (mAccessError)
        {
            GeneralManager.Instance.LogToFileOrConsole("> Can not save progress because UserData could not be accessed. ", false, true);
            return;
        }

        // For example, path ".../UserData/" and prefix "123_" give
        // ".../UserData/123_GameProgress.xml".
        string fullFilePathT = mSavedFilesPath + mSavedFilesPrefix + mSavedProgressFile + ".xml";

        // The incremental load merges the file into memory before the file is overwritten, so
        // entries found on disk but missing from memory survive the save. It returns false when
        // there is no file or no readable copy, and then the lists may still be null, so each one
        // is created empty here to keep the write loops below from throwing.
        if (!LoadProgress(true))
        {
            // Events seen keep name, four outcome flags and expansion in three parallel lists
            // indexed together.
            if (GeneralManager.Instance.Progress_EventsSeenAllTime_EventName == null) { GeneralManager.Instance.Progress_EventsSeenAllTime_EventName = new List<string>(); }
            if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices == null) { GeneralManager.Instance.Progress_EventsSeenAllTime_Choices = new List<bool[]>(); }
            if (GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion == null) { GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion = new List<NGameConstants.EExpansionActive>(); }

            // Mod events mirror the event group, with the mod name in place of the expansion.
            if (GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName == null) { GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName = new List<string>(); }
            if (GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices == null) { GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices = new List<bool[]>(); }
            if (GeneralManager.Instance.Progress_ModEventsSeenAllTime_Mod == null) { GeneralManager.Instance.Progress_ModEventsSeenAllTime_Mod = new List<string>(); }

            // Success and failure endings pair an NPC name with a count at the same index.
            if (GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc == null) { GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc = new List<string>(); }
            if (GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count == null) { GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count = new List<int>(); }

            if (GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc == null) { GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc = new List<string>(); }
            if (GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count == null) { GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count = new List<int>(); }

            // Secret endings use four parallel lists: event name, NPC, count and expansion.
            if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName == null) { GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName = new List<string>(); }
            if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc == null) { GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc = new List<string>(); }
            if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count == null) { GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count = new List<int>(); }
            if (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Expansion == null) { GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Expansion = new List<NGameConstants.EExpansionActive>(); }

            if (GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName == null) { GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName = new List<string>(); }
            if (GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Count == null) { GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Count = new List<int>(); }
            if (GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Mod == null) { GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Mod = new List<string>(); }

            // Challenges, items, coven and hunter events, unlockables and image lists are single
            // lists used as sets.
            if (GeneralManager.Instance.Progress_ChallengesSeenAllTime == null) { GeneralManager.Instance.Progress_ChallengesSeenAllTime = new List<int>(); }

            if (GeneralManager.Instance.Progress_ItemsBought_ItemName == null) { GeneralManager.Instance.Progress_ItemsBought_ItemName = new List<string>(); }

            if (GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName == null) { GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName = new List<string>(); }
            if (GeneralManager.Instance.Progress_EventsSeenWithHunter_EventName == null) { GeneralManager.Instance.Progress_EventsSeenWithHunter_EventName = new List<string>(); }

            if (GeneralManager.Instance.Progress_UnlockablesUnlocked == null) { GeneralManager.Instance.Progress_UnlockablesUnlocked = new List<string>(); }

            if (GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName == null) { GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName = new List<string>(); }
            if (GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty == null) { GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty = new List<int>(); }

            if (GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen == null) { GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen = new List<string>(); }

            if (GeneralManager.Instance.Progress_GalleryImagesSeen == null) { GeneralManager.Instance.Progress_GalleryImagesSeen = new List<string>(); }
            if (GeneralManager.Instance.Progress_GalleryImagesUnlocked == null) { GeneralManager.Instance.Progress_GalleryImagesUnlocked = new List<string>(); }
        }

        // The directory is created again when it no longer exists, since XmlTextWriter does not
        // create missing folders.
        if (!Directory.Exists(mSavedFilesPath))
            Directory.CreateDirectory(mSavedFilesPath);

        // The old file is removed before writing. Until the writer is closed, the only complete
        // copies on disk are whichever _securityS and _securityL backups exist.
        if (File.Exists(fullFilePathT))
            File.Delete(fullFilePathT);

        // Writes indented XML with an ASCII encoding under a single <progress> root.
        XmlTextWriter writer = new XmlTextWriter(fullFilePathT, new System.Text.ASCIIEncoding());
        writer.Formatting = Formatting.Indented;
        writer.WriteStartDocument();
        writer.WriteStartElement("progress");
        // Run counters are written as plain integers. On load the larger of this value and the
        // in-memory value wins.
        writer.WriteElementString("runs_finished", GeneralManager.Instance.Progress_RunsFinished.ToString());
        writer.WriteElementString("runs_finished_ST", GeneralManager.Instance.Progress_RunsFinished_DlcST.ToString());
        // One element per unlocked unlockable, in list order.
        for (int i = 0; i < GeneralManager.Instance.Progress_UnlockablesUnlocked.Count; i++)
        {
            writer.WriteElementString("unlockable_unlocked", GeneralManager.Instance.Progress_UnlockablesUnlocked[i]);
        }
        // The two special unlocks are flags in memory but are written as fixed-text
        // specialunlockable_unlocked elements. The load turns them back into flags by matching
        // that text.
        if (GeneralManager.Instance.IsPresentValerieUnlocked)
            writer.WriteElementString("specialunlockable_unlocked", "unlock_special_presentvalerie");
        if (GeneralManager.Instance.IsPresentBonestormUnlocked)
            writer.WriteElementString("specialunlockable_unlocked", "unlock_special_presentbonestorm");
        // Each event_seen holds its name, an empty marker element for each true outcome flag, and
        // its expansion. Choices[i] needs at least four entries and Expansion must be as long as
        // EventName, or indexing throws. For example, flags {true,false,false,true} write only
        // Option1Success and Option2Failure.
        for (int i = 0; i < GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Count; i++)
        {
            writer.WriteStartElement("event_seen");
            writer.WriteElementString("eventName", GeneralManager.Instance.Progress_EventsSeenAllTime_EventName[i]);
            if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][0])
                writer.WriteElementString("Option1Success", string.Empty);
            if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][1])
                writer.WriteElementString("Option1Failure", string.Empty);
            if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][2])
                writer.WriteElementString("Option2Success", string.Empty);
            if (GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[i][3])
                writer.WriteElementString("Option2Failure", string.Empty);
            // Enum ToString writes the member name, which Enum.Parse with ignoreCase reads back on
            // load.
            writer.WriteElementString("eventExpansion", GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion[i].ToString());
            writer.WriteEndElement();
        }
        // Mod events use the same layout with mod-prefixed element names, and the mod name takes
        // the place of the expansion.
        for (int i = 0; i < GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName.Count; i++)
        {
            writer.WriteStartElement("mod_event_seen");
            writer.WriteElementString("modEventName", GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName[i]);
            if (GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[i][0])
                writer.WriteElementString("modOption1Success", string.Empty);
            if (GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[i][1])
                writer.WriteElementString("modOption1Failure", string.Empty);
            if (GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[i][2])
                writer.WriteElementString("modOption2Success", string.Empty);
            if (GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[i][3])
                writer.WriteElementString("modOption2Failure", string.Empty);
            writer.WriteElementString("modName", GeneralManager.Instance.Progress_ModEventsSeenAllTime_Mod[i].ToString());
            writer.WriteEndElement();
        }
        // Coven, hunter, challenge and item lists are flat: one element per entry, with the value
        // as text.
        for (int i = 0; i < GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName.Count; i++)
        {
            writer.WriteElementString("coven_event_seen", GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName[i]);
        }
        for (int i = 0; i < GeneralManager.Instance.Progress_EventsSeenWithHunter_EventName.Count; i++)
        {
            writer.WriteElementString("hunter_event_seen", GeneralManager.Instance.Progress_EventsSeenWithHunter_EventName[i]);
        }
        for (int i = 0; i < GeneralManager.Instance.Progress_ChallengesSeenAllTime.Count; i++)
        {
            // Challenge indexes are written as decimal text and read back with int.Parse.
            writer.WriteElementString("challenge_seen", GeneralManager.Instance.Progress_ChallengesSeenAllTime[i].ToString());
        }
        for (int i = 0; i < GeneralManager.Instance.Progress_ItemsBought_ItemName.Count; i++)
        {
            writer.WriteElementString("item_bought", GeneralManager.Instance.Progress_ItemsBought_ItemName[i]);
        }
        // Endings are grouped under container elements, and the load reads every child of a
        // container as one entry.
        writer.WriteStartElement("endings_success");
        for (int i = 0; i < GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Count; i++)
        {
            writer.WriteStartElement("npc");
            writer.WriteElementString("npcName", GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc[i]);
            // Counts are written as decimal text, and the load restores them with int.Parse.
            writer.WriteElementString("count", GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count[i].ToString());
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.WriteStartElement("endings_failure");
        for (int i = 0; i < GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Count; i++)
        {
            writer.WriteStartElement("npc");
            writer.WriteElementString("npcName", GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc[i]);
            writer.WriteElementString("count", GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count[i].ToString());
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.WriteStartElement("endings_secret");
        for (int i = 0; i < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; i++)
        {
            // Secret endings whose event name contains "EXTRA" (case-sensitive) are left out of
            // the file. After the next full load they are therefore no longer in memory, while an
            // incremental load keeps them.
            if (!GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i].Contains("EXTRA"))
            {
                writer.WriteStartElement("ending");
                writer.WriteElementString("eventName", GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[i]);
                writer.WriteElementString("npcName", GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc[i]);
                writer.WriteElementString("count", GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count[i].ToString());
                writer.WriteElementString("expansion", GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Expansion[i].ToString());
                writer.WriteEndElement();
            }
        }
        writer.WriteEndElement();
        // Mod secret endings store event name, count and mod name, with no NPC element.
        writer.WriteStartElement("mod_endings_secret");
        for (int i = 0; i < GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName.Count; i++)
        {
            writer.WriteStartElement("modEnding");
            writer.WriteElementString("modEventName", GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName[i]);
            writer.WriteElementString("modCount", GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Count[i].ToString());
            writer.WriteElementString("modName", GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Mod[i]);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        // LoadProgress(true) never creates the penalty lists, so they can still be null here even
        // when that load succeeded, and this check then skips the loop. The loop also needs
        // Penalty to be at least as long as EventName.
        if (GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName != null)
        {
            for (int i = 0; i < GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Count; i++)
            {
                writer.WriteStartElement("bp_penalty");
                writer.WriteElementString("eventName", GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName[i]);
                writer.WriteElementString("penalty", GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty[i].ToString());
                writer.WriteEndElement();
            }
        }
        // The narrator block is written only while the plotline is unlocked. The unlocked flag is
        // written as "True", and a penalty of 0 or less produces no element.
        if (GeneralManager.Instance.Progress_IsNarratorPlotlineCurrentlyUnlocked)
        {
            writer.WriteElementString("specialnarratorplotlineunlocked", (true).ToString());
            writer.WriteElementString("specialnarratorplotlineblockedwaiting", GeneralManager.Instance.Progress_NarratorPlotline_BlockedWaiting.ToString());
            if (GeneralManager.Instance.Progress_NarratorPlotline_Penalty > 0)
                writer.WriteElementString("specialnarratorplotlinepenalty", GeneralManager.Instance.Progress_NarratorPlotline_Penalty.ToString());
        }
        // Thanks-for-playing and gallery image lists are written as flat string elements.
        for (int i = 0; i < GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen.Count; i++)
        {
            writer.WriteElementString("thanksForPlayingImage", GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen[i]);
        }

        for (int i = 0; i < GeneralManager.Instance.Progress_GalleryImagesSeen.Count; i++)
        {
            writer.WriteElementString("galleryImageSeen", GeneralManager.Instance.Progress_GalleryImagesSeen[i]);
        }
        for (int i = 0; i < GeneralManager.Instance.Progress_GalleryImagesUnlocked.Count; i++)
        {
            writer.WriteElementString("galleryImageUnlocked", GeneralManager.Instance.Progress_GalleryImagesUnlocked[i]);
        }

        // Closes the <progress> root. Close then flushes and releases the file, which has to
        // happen before EncryptXML works on the same path.
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();

        // CryptoManager.EncryptXML gets the path of the plaintext file just written. LoadProgress
        // reads the same debug switch to choose between decrypting and parsing directly, so both
        // sides must agree on it.
        if (!GeneralManager.Instance.Debug_EncryptionDisabled)
            CryptoManager.EncryptXML(fullFilePathT);

        try
        {
            // The backup name replaces the extension after the last '.', so "123_GameProgress.xml"
            // becomes "123_GameProgress_securityS.xml". The copy overwrites any older backup, and
            // a failure is only logged while the save itself stays in place.
            string backupFullFilePath = fullFilePathT.Substring(0, fullFilePathT.LastIndexOf('.')) + "_securityS.xml";
            File.Copy(fullFilePathT, backupFullFilePath, true);
        }
        catch
        {
            GeneralManager.Instance.LogToFileOrConsole("Warning, could not save securityS file.", false, true);
        }
    }

    /// <summary>
    /// Reads the progress file into GeneralManager.Instance and returns true only when the main
    /// file or a backup was parsed. With aIncrementalData false, lists are replaced by the file's
    /// contents; with true, existing lists are kept and the file's entries are merged in, with
    /// counts taking the larger value and outcome flags combined. It returns false without touching
    /// memory when the directory is unusable, is missing (it is then created), or holds no file.
    /// </summary>
    public static bool LoadProgress(bool aIncrementalData = false)
    {
        if (mSavedFilesPath == string.Empty)
            SetPath();

        if (mAccessError)
        {
            GeneralManager.Instance.LogToFileOrConsole("> Can not save progress because UserData could not be accessed. ", false, true);
            return false;
        }

        // Same name SaveProgress writes, so both methods work on the file for the current prefix.
        string fullFilePath = mSavedFilesPath + mSavedFilesPrefix + mSavedProgressFile + ".xml";
        // A missing directory means nothing can have been saved yet, so it is created and the load
        // reports no data.
        if (!Directory.Exists(mSavedFilesPath))
        {
            Directory.CreateDirectory(mSavedFilesPath);
            return false;
        }

        if (File.Exists(fullFilePath))
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the document does not fetch external DTDs or entities referenced
            // by the file.
            doc.XmlResolver = null;
            // sr is shared by the plaintext reads of the main file and both backups, and is closed
            // wherever one of those reads finishes or fails.
            StreamReader sr = null;
            try
            {
                // DecryptXML returns the decrypted text. An empty result is raised as an exception
                // so the backup chain below takes over, and the same test is repeated for each
                // backup.
                if (!GeneralManager.Instance.Debug_EncryptionDisabled)
                {
                    string fileData = CryptoManager.DecryptXML(fullFilePath);
                    if (fileData == string.Empty) throw new Exception("Could not decrypt file.");                
                    doc.LoadXml( fileData );
                }
                else
                {
                    // With encryption disabled the file is parsed directly as XML.
                    sr = new StreamReader(fullFilePath);
                    doc.Load(sr);
                    sr.Close();
                }
            }
            catch (Exception er)
            {
                // If ERROR loading this file, try using the security files to save the user, because it is extremely important
                if (sr != null) sr.Close();
                // The unreadable file is read again as raw text only for the error log. A failure
                // while reading it is swallowed so logging and recovery still run.
                StreamReader sr2 = null;
                string fileContents = string.Empty;
                try
                {
                    sr2 = new StreamReader(fullFilePath);
                    fileContents = sr2.ReadToEnd();
                    sr2.Close();
                    sr2 = null;
                }
                catch
                {
                    if (sr2 != null) { sr2.Close(); sr2 = null; }
                }

                // The log includes the exception message followed by the unreadable file's text.
                GeneralManager.Instance.LogToFileOrConsole("> ERROR LOADING GAME: " + er.Message + "\n\n" + fileContents, true, false);

                // First fallback: the _securityS copy that SaveProgress makes after each save.
                string backupFullFilePathS = fullFilePath.Substring(0, fullFilePath.LastIndexOf('.')) + "_securityS.xml";
                try
                {
                    if (!GeneralManager.Instance.Debug_EncryptionDisabled)
                    {
                        string fileData = CryptoManager.DecryptXML(backupFullFilePathS);
                        if (fileData == string.Empty) throw new Exception("Could not decrypt file.");
                        doc.LoadXml(fileData);
                    }
                    else
                    {
                        sr = new StreamReader(backupFullFilePathS);
                        doc.Load(sr);
                        sr.Close();
                    }
                    
                    // When the backup parses, it replaces the main file, so the next load reads
                    // the recovered data directly.
                    if (File.Exists(fullFilePath))
                        File.Delete(fullFilePath);
                    File.Copy(backupFullFilePathS, fullFilePath);

                    // Clears any earlier load-error key and records in PlayerPrefs that a backup
                    // was used.
                    PlayerPrefs.DeleteKey("LoadingProgressError");
                    PlayerPrefs.SetInt("LoadingProgressUsedSecurity", 1);
                    GeneralManager.Instance.LogToFileOrConsole("> Loading game with securityS file.", false, true);
                }
                catch (Exception ex)
                {
                    // The _securityS copy also failed, and its text is logged the same way before
                    // it is deleted below.
                    if (sr != null) sr.Close();
                    StreamReader sr3 = null;
                    string fileContents2 = string.Empty;
                    try
                    {
                        sr3 = new StreamReader(backupFullFilePathS);
                        fileContents2 = sr3.ReadToEnd();
                        sr3.Close();
                        sr3 = null;
                    }
                    catch
                    {
                        if (sr3 != null) { sr3.Close(); sr3 = null; }
                    }

                    GeneralManager.Instance.LogToFileOrConsole("> ERROR LOADING SECURITY GAME: " + ex.Message + "\n\n" + fileContents2, true, false);

                    // If ERROR loading this security file, try using a different security file
                    if (File.Exists(backupFullFilePathS))
                        File.Delete(backupFullFilePathS);

                    // Second fallback: _securityL, which this method refreshes from the main file
                    // after each successful load.
                    string backupFullFilePathL = fullFilePath.Substring(0, fullFilePath.LastIndexOf('.')) + "_securityL.xml";
                    try
                    {
                        if (!GeneralManager.Instance.Debug_EncryptionDisabled)
                        {
                            string fileData = CryptoManager.DecryptXML(backupFullFilePathL);
                            if (fileData == string.Empty) throw new Exception("Could not decrypt file.");
                            doc.LoadXml(fileData);
                        }
                        else
                        {
                            sr = new StreamReader(backupFullFilePathL);
                            doc.Load(sr);
                            sr.Close();
                        }

                        // As with _securityS, a readable _securityL replaces the main file.
                        if (File.Exists(fullFilePath))
                            File.Delete(fullFilePath);
                        File.Copy(backupFullFilePathL, fullFilePath);

                        PlayerPrefs.DeleteKey("LoadingProgressError");
                        PlayerPrefs.SetInt("LoadingProgressUsedSecurity", 1);
                        GeneralManager.Instance.LogToFileOrConsole("> Loading game with securityL file.", false, true);
                    }
                    catch (Exception ex2)
                    {
                        if (sr != null) sr.Close();
                        StreamReader sr4 = null;
                        string fileContents3 = string.Empty;
                        try
                        {
                            sr4 = new StreamReader(backupFullFilePathL);
                            fileContents3 = sr4.ReadToEnd();
                            sr4.Close();
                            sr4 = null;
                        }
                        catch
                        {
                            if (sr4 != null) { sr4.Close(); sr4 = null; }
                        }

                        GeneralManager.Instance.LogToFileOrConsole("> ERROR LOADING SECURITY GAME 2: " + ex2.Message + "\n\n" + fileContents3, true, false);
                        // All three copies failed. A persistent PlayerPrefs key marks the error,
                        // CheckPopups runs when LogoMosaicManager exists, and the method returns
                        // false with memory unchanged; the _securityL file is left on disk.
                        PlayerPrefs.SetInt("LoadingProgressError", 1);
                        if (LogoMosaicManager.Instance != null)
                        {
                            LogoMosaicManager.Instance.CheckPopups();
                        }

                        return false;
                    }
                }
            }

            // Reached after any successful parse. CheckPopups is called after the PlayerPrefs keys
            // may have been set or cleared above.
            if (sr != null) sr.Close();
            if (LogoMosaicManager.Instance != null)
            {
                LogoMosaicManager.Instance.CheckPopups();
            }

            // From here the parsed document is applied to memory. These int, enum and bool parses
            // sit outside the try blocks, so text that does not parse throws out of LoadProgress.
            foreach (XmlNode node in doc.GetElementsByTagName("runs_finished"))
            {
                // Run counters never decrease on load, in either mode. For example, memory 7 and
                // file 5 keep 7, while memory 3 and file 5 give 5.
                GeneralManager.Instance.Progress_RunsFinished = Mathf.Max(GeneralManager.Instance.Progress_RunsFinished, int.Parse(node.InnerText));
            }
            foreach (XmlNode node in doc.GetElementsByTagName("runs_finished_ST"))
            {
                GeneralManager.Instance.Progress_RunsFinished_DlcST = Mathf.Max(GeneralManager.Instance.Progress_RunsFinished_DlcST, int.Parse(node.InnerText));
            }
            // Pattern used for most lists: a full load, or a list that is still null, starts from
            // a new empty list, while an incremental load keeps the current list and only adds
            // what is missing.
            if (!aIncrementalData || GeneralManager.Instance.Progress_UnlockablesUnlocked == null)
            {
                GeneralManager.Instance.Progress_UnlockablesUnlocked = new List<string>();
            }
            // Each unlockable name is added once, so repeated elements or a merge with memory
            // create no duplicates.
            foreach (XmlNode node in doc.GetElementsByTagName("unlockable_unlocked"))
            {
                if (!GeneralManager.Instance.Progress_UnlockablesUnlocked.Contains(node.InnerText))
                    GeneralManager.Instance.Progress_UnlockablesUnlocked.Add(node.InnerText);
            }
            // The special flags are only ever set to true here; a missing element leaves them as
            // they are in both modes.
            foreach (XmlNode node in doc.GetElementsByTagName("specialunlockable_unlocked"))
            {
                if (node.InnerText == "unlock_special_presentvalerie")
                    GeneralManager.Instance.IsPresentValerieUnlocked = true;
                if (node.InnerText == "unlock_special_presentbonestorm")
                    GeneralManager.Instance.IsPresentBonestormUnlocked = true;
            }
            // The three event lists are reset together, keyed on the name list being null, so they
            // keep the same length.
            if (!aIncrementalData || GeneralManager.Instance.Progress_EventsSeenAllTime_EventName == null)
            {
                GeneralManager.Instance.Progress_EventsSeenAllTime_EventName = new List<string>();
                GeneralManager.Instance.Progress_EventsSeenAllTime_Choices = new List<bool[]>();
                GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion = new List<NGameConstants.EExpansionActive>();
            }
            if (!aIncrementalData || GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName == null)
            {
                GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName = new List<string>();
                GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices = new List<bool[]>();
                GeneralManager.Instance.Progress_ModEventsSeenAllTime_Mod = new List<string>();
            }
            // Each event_seen element is rebuilt from its children. A missing name leaves an empty
            // string and a missing expansion defaults to Vanilla.
            foreach (XmlNode eventNode in doc.GetElementsByTagName("event_seen"))
            {
                string nameT = string.Empty;
                NGameConstants.EExpansionActive expansionT = NGameConstants.EExpansionActive.Vanilla;
                bool[] choicesT = new bool[4] { false, false, false, false };
                foreach (XmlNode node in eventNode.ChildNodes)
                {
                    if (node.Name == "eventName")
                    {
                        nameT = node.InnerText;
                    }
                    // eventName has no continue, but no branch of this chain matches it, so
                    // nothing else happens for that node.
                    if (node.Name == "eventExpansion")
                    {
                        // Parsed case-insensitively from the enum member name that SaveProgress
                        // writes.
                        expansionT = (NGameConstants.EExpansionActive)Enum.Parse(typeof(NGameConstants.EExpansionActive), node.InnerText, true);
                        continue;
                    }
                    else if (node.Name == "Option1Success")
                    {
                        choicesT[0] = true;
                        continue;
                    }
                    else if (node.Name == "Option1Failure")
                    {
                        choicesT[1] = true;
                        continue;
                    }
                    else if (node.Name == "Option2Success")
                    {
                        choicesT[2] = true;
                        continue;
                    }
                    else if (node.Name == "Option2Failure")
                    {
                        choicesT[3] = true;
                        continue;
                    }
                }
                // A new name appends a full entry to all three lists at the same index.
                if (!GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Contains(nameT))
                {
                    GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.Add(nameT);
                    GeneralManager.Instance.Progress_EventsSeenAllTime_Choices.Add(choicesT);
                    GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion.Add(expansionT);
                }
                else
                {
                    // A known name merges outcome flags with OR, so stored
                    // {true,false,false,false} and file {false,false,true,false} become
                    // {true,false,true,false}. The expansion is replaced by the file's value.
                    // Duplicate names inside one file are merged the same way in a full load.
                    int index = GeneralManager.Instance.Progress_EventsSeenAllTime_EventName.IndexOf(nameT);
                    choicesT[0] = choicesT[0] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[index][0];
                    choicesT[1] = choicesT[1] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[index][1];
                    choicesT[2] = choicesT[2] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[index][2];
                    choicesT[3] = choicesT[3] || GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[index][3];

                    GeneralManager.Instance.Progress_EventsSeenAllTime_Choices[index] = choicesT;
                    GeneralManager.Instance.Progress_EventsSeenAllTime_Expansion[index] = expansionT;
                }
            }
            // Mod events are parsed like events, with modName read in place of the expansion.
            foreach (XmlNode eventNode in doc.GetElementsByTagName("mod_event_seen"))
            {
                string nameT = string.Empty;
                string modT = string.Empty;
                bool[] choicesT = new bool[4] { false, false, false, false };
                foreach (XmlNode node in eventNode.ChildNodes)
                {
                    if (node.Name == "modEventName")
                    {
                        nameT = node.InnerText;
                    }
                    if (node.Name == "modName")
                    {
                        modT = node.InnerText;
                        continue;
                    }
                    else if (node.Name == "modOption1Success")
                    {
                        choicesT[0] = true;
                        continue;
                    }
                    else if (node.Name == "modOption1Failure")
                    {
                        choicesT[1] = true;
                        continue;
                    }
                    else if (node.Name == "modOption2Success")
                    {
                        choicesT[2] = true;
                        continue;
                    }
                    else if (node.Name == "modOption2Failure")
                    {
                        choicesT[3] = true;
                        continue;
                    }
                }
                if (!GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName.Contains(nameT))
                {
                    GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName.Add(nameT);
                    GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices.Add(choicesT);
                    GeneralManager.Instance.Progress_ModEventsSeenAllTime_Mod.Add(modT);
                }
                else
                {
                    int index = GeneralManager.Instance.Progress_ModEventsSeenAllTime_EventName.IndexOf(nameT);
                    choicesT[0] = choicesT[0] || GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[index][0];
                    choicesT[1] = choicesT[1] || GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[index][1];
                    choicesT[2] = choicesT[2] || GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[index][2];
                    choicesT[3] = choicesT[3] || GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[index][3];

                    GeneralManager.Instance.Progress_ModEventsSeenAllTime_Choices[index] = choicesT;
                    // For a known mod event, the file's mod name replaces the stored one, as the
                    // expansion does for events.
                    GeneralManager.Instance.Progress_ModEventsSeenAllTime_Mod[index] = modT;
                }
            }
            // Coven and hunter lists are plain name sets, and Contains skips duplicates.
            if (!aIncrementalData || GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName == null)
            {
                GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName = new List<string>();
            }
            foreach (XmlNode eventNode in doc.GetElementsByTagName("coven_event_seen"))
            {
                string nameT = eventNode.InnerText;
                if (!GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName.Contains(nameT))
                {
                    GeneralManager.Instance.Progress_EventsSeenWithCoven_EventName.Add(nameT);
                }
            }
            if (!aIncrementalData || GeneralManager.Instance.Progress_EventsSeenWithHunter_EventName == null)
            {
                GeneralManager.Instance.Progress_EventsSeenWithHunter_EventName = new List<string>();
            }
            foreach (XmlNode eventNode in doc.GetElementsByTagName("hunter_event_seen"))
            {
                string nameT = eventNode.InnerText;
                if (!GeneralManager.Instance.Progress_EventsSeenWithHunter_EventName.Contains(nameT))
                {
                    GeneralManager.Instance.Progress_EventsSeenWithHunter_EventName.Add(nameT);
                }
            }
            if (!aIncrementalData || GeneralManager.Instance.Progress_ChallengesSeenAllTime == null)
            {
                GeneralManager.Instance.Progress_ChallengesSeenAllTime = new List<int>();
            }
            // Challenge entries are parsed as integers and kept as distinct indexes.
            foreach (XmlNode challengeNode in doc.GetElementsByTagName("challenge_seen"))
            {
                int challengeIndex = int.Parse(challengeNode.InnerText);
                if (!GeneralManager.Instance.Progress_ChallengesSeenAllTime.Contains(challengeIndex))
                {
                    GeneralManager.Instance.Progress_ChallengesSeenAllTime.Add(challengeIndex);
                }
            }
            if (!aIncrementalData || GeneralManager.Instance.Progress_ItemsBought_ItemName == null)
            {
                GeneralManager.Instance.Progress_ItemsBought_ItemName = new List<string>();
            }
            foreach (XmlNode itemNode in doc.GetElementsByTagName("item_bought"))
            {
                string itemName = itemNode.InnerText;
                if (!GeneralManager.Instance.Progress_ItemsBought_ItemName.Contains(itemName))
                {
                    GeneralManager.Instance.Progress_ItemsBought_ItemName.Add(itemName);
                }
            }
            // Success-ending NPC names and counts are reset together in a full load.
            if (!aIncrementalData || GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc == null)
            {
                GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc = new List<string>();
                GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count = new List<int>();
            }
            // Each child of each endings_success element is one entry. A child without npcName or
            // count yields an empty name or a count of 0.
            foreach (XmlNode eventNode in doc.GetElementsByTagName("endings_success"))
            {
                foreach (XmlNode npcNode in eventNode.ChildNodes)
                {
                    string name = string.Empty;
                    int count = 0;
                    foreach (XmlNode node in npcNode.ChildNodes)
                    {
                        if (node.Name == "npcName")
                        {
                            name = node.InnerText;
                            continue;
                        }
                        else if (node.Name == "count")
                        {
                            count = int.Parse(node.InnerText);
                            continue;
                        }
                    }
                    // In a full load only the first entry for an NPC is kept, and later duplicates
                    // in the file are ignored.
                    if (!aIncrementalData)
                    {
                        if (!GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Contains(name))
                        {
                            GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Add(name);
                            GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count.Add(count);
                        }
                    }
                    else
                    {
                        if (!GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Contains(name))
                        {
                            GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Add(name);
                            GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count.Add(count);
                        }
                        else
                        {
                            // In an incremental load a known NPC keeps the larger count. For
                            // example, memory 3 and file 5 give 5, while memory 3 and file 2 keep
                            // 3.
                            int oldCount = GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.IndexOf(name)];
                            GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.IndexOf(name)] = Mathf.Max(oldCount, count);

                        }
                    }
                }
            }
            if (!aIncrementalData || GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc == null)
            {
                GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc = new List<string>();
                GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count = new List<int>();
            }
            foreach (XmlNode eventNode in doc.GetElementsByTagName("endings_failure"))
            {
                foreach (XmlNode npcNode in eventNode.ChildNodes)
                {
                    string name = string.Empty;
                    int count = 0;
                    foreach (XmlNode node in npcNode.ChildNodes)
                    {
                        if (node.Name == "npcName")
                        {
                            name = node.InnerText;
                            continue;
                        }
                        else if (node.Name == "count")
                        {
                            count = int.Parse(node.InnerText);
                            continue;
                        }
                    }
                    // Unlike success endings, a full load adds every failure entry, so duplicate
                    // NPC names in the file become separate entries.
                    if (!aIncrementalData)
                    {
                        GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Add(name);
                        GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count.Add(count);
                    }
                    else
                    {
                        // An incremental load merges by NPC name and keeps the larger count, as
                        // for success endings.
                        if (!GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Contains(name))
                        {
                            GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Add(name);
                            GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count.Add(count);
                        }
                        else
                        {
                            int oldCount = GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.IndexOf(name)];
                            GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.IndexOf(name)] = Mathf.Max(oldCount, count);

                        }
                    }
                }
            }
            // All four secret-ending lists are reset together in a full load.
            if (!aIncrementalData || GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName == null)
            {
                GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName = new List<string>();
                GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc = new List<string>();
                GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count = new List<int>();
                GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Expansion = new List<NGameConstants.EExpansionActive>();
            }
            foreach (XmlNode eventNode in doc.GetElementsByTagName("endings_secret"))
            {
                foreach (XmlNode endingNode in eventNode.ChildNodes)
                {
                    string name = string.Empty;
                    string npcName = string.Empty;
                    int count = 0;
                    NGameConstants.EExpansionActive expansion = NGameConstants.EExpansionActive.Vanilla;
                    // Entry fields default to empty names, a count of 0 and the Vanilla expansion
                    // when an element is absent.
                    foreach (XmlNode node in endingNode.ChildNodes)
                    {
                        if (node.Name == "eventName")
                        {
                            name = node.InnerText;
                            continue;
                        }
                        if (node.Name == "npcName")
                        {
                            npcName = node.InnerText;
                            continue;
                        }
                        else if (node.Name == "count")
                        {
                            count = int.Parse(node.InnerText);
                            continue;
                        }
                        else if (node.Name == "expansion")
                        {
                            expansion = (NGameConstants.EExpansionActive)Enum.Parse(typeof(NGameConstants.EExpansionActive), node.InnerText, true);
                            continue;
                        }
                    }
                    // In a full load the name may first be rewritten by the mapping below. Only
                    // names containing "secretending" in any letter case are kept, and the first
                    // occurrence wins.
                    if (!aIncrementalData)
                    {
                        // Fix for secretending_calculester
                        if (name == "secretending_calculester")
                            name = "secretending_firstcalculester";

                        if (name.ToLower().Contains("secretending") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains(name))
                        {
                            GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Add(name);
                            GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc.Add(npcName);
                            GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count.Add(count);
                            GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Expansion.Add(expansion);
                        }
                    }
                    else
                    {
                        // In an incremental load new names pass the same "secretending" test,
                        // except that the exact name "secretending_calculester" is skipped rather
                        // than rewritten, and known names keep the larger count.
                        if (!GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains(name))
                        {
                            if (name.ToLower().Contains("secretending") && name != "secretending_calculester" && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains(name))
                            {
                                GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Add(name);
                                GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Npc.Add(npcName);
                                GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count.Add(count);
                                GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Expansion.Add(expansion);
                            }
                        }
                        else
                        {
                            // The count is found through the index of the name in the name list,
                            // since the four lists share indexes.
                            int oldCount = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.IndexOf(name)];
                            GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.IndexOf(name)] = Mathf.Max(oldCount, count);
                        }
                    }
                }
            }

            // Mod secret endings keep event name, count and mod name in three parallel lists that
            // are reset together.
            if (!aIncrementalData || GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName == null)
            {
                GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName = new List<string>();
                GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Count = new List<int>();
                GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Mod = new List<string>();
            }
            foreach (XmlNode eventNode in doc.GetElementsByTagName("mod_endings_secret"))
            {
                foreach (XmlNode endingNode in eventNode.ChildNodes)
                {
                    string name = string.Empty;
                    string npcName = string.Empty;
                    int count = 0;
                    string mod = string.Empty;
                    foreach (XmlNode node in endingNode.ChildNodes)
                    {
                        if (node.Name == "modEventName")
                        {
                            name = node.InnerText;
                            continue;
                        }
                        if (node.Name == "modNpcName")
                        {
                            npcName = node.InnerText;
                            continue;
                        }
                        else if (node.Name == "modCount")
                        {
                            count = int.Parse(node.InnerText);
                            continue;
                        }
                        else if (node.Name == "modName")
                        {
                            mod = node.InnerText;
                            continue;
                        }
                    }
                    // Same rules as secret endings, without the name rewrite: names must contain
                    // "secretending" in any case, a full load keeps the first occurrence, and an
                    // incremental load keeps the larger count for known names.
                    if (!aIncrementalData)
                    {
                        if (name.ToLower().Contains("secretending") && !GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName.Contains(name))
                        {
                            GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName.Add(name);
                            GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Count.Add(count);
                            GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Mod.Add(mod);
                        }
                    }
                    else
                    {
                        if (!GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName.Contains(name))
                        {
                            if (name.ToLower().Contains("secretending") && !GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName.Contains(name))
                            {
                                GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName.Add(name);
                                GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Count.Add(count);
                                GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Mod.Add(mod);
                            }
                        }
                        else
                        {
                            int oldCount = GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName.IndexOf(name)];
                            GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_Count[GeneralManager.Instance.Progress_ModSecretEndingsSeenAllTime_EventName.IndexOf(name)] = Mathf.Max(oldCount, count);
                        }
                    }
                }
            }

            // Big-plotline penalties are read only in a full load. An incremental load leaves the
            // in-memory lists as they are, and SaveProgress then writes them back unchanged.
            if (!aIncrementalData)
            {
                // The lists are created only when null and are never cleared, so a full load on
                // lists that already hold entries appends the file's entries after them.
                if (GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName == null)
                {
                    GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName = new List<string>();
                    GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty = new List<int>();
                }

                foreach (XmlNode penaltyNode in doc.GetElementsByTagName("bp_penalty"))
                {
                    string name = string.Empty;
                    int count = 0;
                    foreach (XmlNode node in penaltyNode.ChildNodes)
                    {
                        if (node.Name == "eventName")
                        {
                            name = node.InnerText;
                            continue;
                        }
                        else if (node.Name == "penalty")
                        {
                            count = int.Parse(node.InnerText);
                            continue;
                        }
                    }
                    // Each bp_penalty element is appended without a duplicate check, and a missing
                    // penalty element gives 0.
                    GeneralManager.Instance.Progress_BigPlotlinePenalties_EventName.Add(name);
                    GeneralManager.Instance.Progress_BigPlotlinePenalties_Penalty.Add(count);
                }
            }

            // Any element whose text parses as true sets the narrator unlock; bool.Parse ignores
            // letter case. The flag is never cleared here in either mode.
            foreach (XmlNode node in doc.GetElementsByTagName("specialnarratorplotlineunlocked"))
            {
                if (bool.Parse(node.InnerText))
                {
                    GeneralManager.Instance.Progress_IsNarratorPlotlineCurrentlyUnlocked = true;
                }
            }

            // The waiting state and penalty come from the file only in a full load. The penalty
            // takes the last element's value, and with no element the in-memory value is left as
            // it is.
            if (!aIncrementalData)
            {
                foreach (XmlNode node in doc.GetElementsByTagName("specialnarratorplotlineblockedwaiting"))
                {
                    if (bool.Parse(node.InnerText))
                    {
                        GeneralManager.Instance.Progress_NarratorPlotline_BlockedWaiting = true;
                    }
                }

                foreach (XmlNode node in doc.GetElementsByTagName("specialnarratorplotlinepenalty"))
                {
                    GeneralManager.Instance.Progress_NarratorPlotline_Penalty = int.Parse(node.InnerText);
                }
            }

            // The image lists follow the same reset-or-merge set pattern as the other string
            // lists.
            if (!aIncrementalData || GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen == null)
            {
                GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen = new List<string>();
            }
            foreach (XmlNode TFPImageNode in doc.GetElementsByTagName("thanksForPlayingImage"))
            {
                string imageT = TFPImageNode.InnerText;
                if (!GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen.Contains(imageT))
                {
                    GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen.Add(imageT);
                }
            }

            if (!aIncrementalData || GeneralManager.Instance.Progress_GalleryImagesSeen == null)
            {
                GeneralManager.Instance.Progress_GalleryImagesSeen = new List<string>();
            }
            foreach (XmlNode imageNode in doc.GetElementsByTagName("galleryImageSeen"))
            {
                string imageT = imageNode.InnerText;
                if (!GeneralManager.Instance.Progress_GalleryImagesSeen.Contains(imageT))
                {
                    GeneralManager.Instance.Progress_GalleryImagesSeen.Add(imageT);
                }
            }

            if (!aIncrementalData || GeneralManager.Instance.Progress_GalleryImagesUnlocked == null)
            {
                GeneralManager.Instance.Progress_GalleryImagesUnlocked = new List<string>();
            }
            foreach (XmlNode imageNode in doc.GetElementsByTagName("galleryImageUnlocked"))
            {
                string imageT = imageNode.InnerText;
                if (!GeneralManager.Instance.Progress_GalleryImagesUnlocked.Contains(imageT))
                {
                    GeneralManager.Instance.Progress_GalleryImagesUnlocked.Add(imageT);
                }
            }

            // Final close of the shared reader; closing a StreamReader that is already closed has
            // no effect.
            if (sr != null) sr.Close();
        }
        else
        {
            // No file for this prefix: nothing is loaded and no backup is tried, so SaveProgress
            // then starts from the in-memory lists.
            return false;
        }

        // After each successful load the main file, which may just have been restored from a
        // backup, is copied over _securityL, so that backup holds the last copy that parsed. A
        // copy failure is only logged, and the load still returns true.
        try
        {
            string backupFullFilePathS = fullFilePath.Substring(0, fullFilePath.LastIndexOf('.')) + "_securityL.xml";
            File.Copy(fullFilePath, backupFullFilePathS, true);
        }
        catch
        {
            GeneralManager.Instance.LogToFileOrConsole("Warning, could not save securityL file.", false, true);
        }

        return true;
    }
}
