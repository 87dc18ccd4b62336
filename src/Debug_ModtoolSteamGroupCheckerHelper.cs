/*
 * Checks group usernames against an allowed list and adds unmatched ones to a kept deny file. All
 * three text files sit one folder above Application.dataPath: the deny file is read first (created
 * empty if absent), then the to-check file, then ModtoolAllowed.txt. A failure opening any of them
 * logs an error and returns before anything is written. Only after all three are read is the deny
 * file rewritten in full with old and new entries.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class Debug_ModtoolSteamGroupCheckerHelper : MonoBehaviour {

    public void CheckUsers() {
        ClearConsole();
        CheckModtoolSteamGroupUsernames();
        Debug.Log("Finished checking, SteamGroupUsernames_Denied file updated.");
    }

    public static void CheckModtoolSteamGroupUsernames() {

        List<string> lDenyList = new List<string>();

        string lFilePath = Application.dataPath + "/../SteamGroupUsernames_Denied.txt";

        if (!File.Exists(lFilePath)) {
            File.Create(lFilePath).Close();
        }

        StreamReader lStreamReader = null;
        try {
            lStreamReader = new StreamReader(lFilePath, System.Text.Encoding.UTF8);
        } catch (System.Exception e) {
            Debug.LogError("ERROR opening file! Filenot found \"SteamGroupUsernames_Denied.txt\" ::: " + e);
            if (lStreamReader != null) {
                lStreamReader.Close();
            }
            return;
        }
        string lLine;
        while ((lLine = lStreamReader.ReadLine()) != null) {

            lLine = lLine.Replace("\n", string.Empty);
            lLine = lLine.Replace("\r", string.Empty);

            // Duplicate deny lines collapse to one here, using an exact, case-sensitive
            // comparison.
            if (!lDenyList.Contains(lLine)) {
                lDenyList.Add(lLine);
            }

        }
        lStreamReader.Close();

        lFilePath = string.Empty;

        // OPEN
        lFilePath = Application.dataPath + "/../SteamGroupUsernames_ToCheck.txt";
        if (File.Exists(lFilePath)) {
            // SIMPLE WAY TO CHECK FileAccess.Read
            File.Move(lFilePath, lFilePath);
        } else {
            Debug.LogError("ERROR opening file! File not found: \"SteamGroupUsernames_ToCheck.txt\"");
            return;
        }

        List<string> lToCheck = new List<string>();

        lStreamReader = null;
        try {
            lStreamReader = new StreamReader(lFilePath, System.Text.Encoding.UTF8);
        } catch (System.Exception e) {
            Debug.LogError("ERROR opening file! \"SteamGroupUsernames_ToCheck.txt\" ::: " + e);
            if (lStreamReader != null) {
                lStreamReader.Close();
            }
            return;
        }
        lLine = string.Empty;
        while ((lLine = lStreamReader.ReadLine()) != null) {

            lLine = lLine.Replace("\n", string.Empty);
            lLine = lLine.Replace("\r", string.Empty);

            // Blank or all-space lines and two fixed lines of page text are dropped; those two
            // comparisons trim the line, but kept names are stored untrimmed.
            if (lLine == string.Empty) {
                continue;
            }
            if (lLine.Replace(" ", string.Empty) == string.Empty) {
                continue;
            }

            if (lLine.Trim() == "View Profile") {
                continue;
            }

            if (lLine.Trim() == "Deny this membership request  Approve this membership request") {
                continue;
            }

            lToCheck.Add(lLine);

        }
        lStreamReader.Close();

        // ALLOWED
        List<string> lAllowedList = new List<string>();

        lStreamReader = null;
        try {
            lStreamReader = new StreamReader(Application.dataPath + "/../ModtoolAllowed.txt", System.Text.Encoding.UTF8);
        } catch (System.Exception e) {
            Debug.LogError("ERROR opening file! \"ModtoolAllowed.txt\" ::: " + e);
            if (lStreamReader != null) {
                lStreamReader.Close();
            }
            return;
        }
        lLine = string.Empty;
        while ((lLine = lStreamReader.ReadLine()) != null) {

            lLine = lLine.Replace("\n", string.Empty);
            lLine = lLine.Replace("\r", string.Empty);

            // Every line is kept, including ones without a tab; those are skipped during matching.
            lAllowedList.Add(lLine);

        }
        lStreamReader.Close();

        // Tabs are also stripped from each candidate before matching, so "Foo\tBar" is compared as
        // "FooBar".
        for (int i = 0; i < lToCheck.Count; i++) {

            lToCheck[i] = lToCheck[i].Replace("\n", string.Empty);
            lToCheck[i] = lToCheck[i].Replace("\r", string.Empty);
            lToCheck[i] = lToCheck[i].Replace("\t", string.Empty);

            if (lToCheck[i] == string.Empty) {
                continue;
            }
            if (lToCheck[i].Replace(" ", string.Empty) == string.Empty) {
                continue;
            }

            bool lFoundFlag = false;
            for (int j = 0; j < lAllowedList.Count; j++) {
                // Only the second tab column of an allowed line is the username, and matching
                // ignores case, so "Foo" matches the line "42\tfoo".
                string[] lAllowedSplit = lAllowedList[j].Split('\t');
                if (lAllowedSplit.Length >= 2) {
                    lAllowedSplit[1] = lAllowedSplit[1].Replace("\n", string.Empty);
                    lAllowedSplit[1] = lAllowedSplit[1].Replace("\r", string.Empty);
                    lAllowedSplit[1] = lAllowedSplit[1].Replace("\t", string.Empty);
                    if (lToCheck[i].ToLower() == lAllowedSplit[1].ToLower()) {
                        lFoundFlag = true;
                        break;
                    }
                }
            }
            // Unmatched names are logged as warnings and added unless an identical entry exists,
            // so rerunning with the same input adds no duplicates.
            if (!lFoundFlag) {
                Debug.LogWarning("NOT EXISTENT! -> \"" + lToCheck[i] + "\"");
                if (!lDenyList.Contains(lToCheck[i])) {
                    lDenyList.Add(lToCheck[i]);
                }
            }

        }

        lFilePath = string.Empty;
        lFilePath = Application.dataPath + "/../SteamGroupUsernames_Denied.txt";
        // The false argument overwrites rather than appends, which is why the earlier entries were
        // first read into lDenyList.
        StreamWriter lStreamWriter = new StreamWriter(lFilePath, false);
        for (int i = 0; i < lDenyList.Count; i++) {
            lStreamWriter.WriteLine(lDenyList[i]);
        }
        lStreamWriter.Close();

    }


    public void TestLog() {
        ClearConsole();
        Debug.Log("Hey there!");
    }

    /// <summary>
    /// Needs a Reporter in the scene; without one FindObjectOfType returns null and clear throws.
    /// </summary>
    public void ClearConsole() {
        Debug.ClearDeveloperConsole();
        FindObjectOfType<Reporter>().clear();
    }

}
