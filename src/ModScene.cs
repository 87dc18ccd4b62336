/*
 * Editable scene of an event flow, extending the game's CEventScene with a background id, a
 * closure flag and four layout character slots. The first constructor sets the defaults that
 * HasBeenEdited later compares against: "GENERIC_BG_BRIGHT" for ending scenes, "NORMAL" otherwise,
 * a narrator speaker and no layout. The copy constructor and Copy duplicate layout, background,
 * sprites and characters. Most setters and the rename and remove methods change state only when a
 * value differs, then raise ModController's dirty-events flag. Only the first N slots count as in
 * the scene, N coming from the layout. Validate checks those names, the speaker and the text, and
 * appends error codes.
 */
using System;
using System.Collections.Generic;

public class ModScene : EventManager.CEventFlow.CEventScene {
    internal string backgroundId;
    internal bool isClosure;
    internal List<ModCharacterData> layoutCharacters = new List<ModCharacterData>();

    /// <summary>
    /// The background chosen here is the default HasBeenEdited tests for: ending scenes start
    /// bright, all others start "NORMAL".
    /// </summary>
    public ModScene (bool isEndingScene) {
        if (isEndingScene) {
            this.backgroundId = "GENERIC_BG_BRIGHT";
        }
        else {
            this.backgroundId = "NORMAL";
        }
        this.IsOptionScene = false;
        this.SceneLayout = NGameConstants.EEventLayoutType.None;
        this.WhoSpeaksNPC = ModTag.TAG_NARRATOR_UPPER;

        // Slots are filled up front because the other methods index into them by position.
        // GetSceneCharacters reads only the first N, where N depends on the layout.
        for (int i = 0; i < 4; ++i) {
            ModCharacterData charData = new ModCharacterData ();
            this.layoutCharacters.Add (charData);
        }
    }

    /// <summary>
    /// A null source returns at once, leaving backgroundId and speaker unset and layoutCharacters
    /// empty, since only the field initializer has run. Text, SfxId and IsOptionScene are not
    /// assigned by this constructor.
    /// </summary>
    public ModScene (ModScene from) {
        if (from == null) {
            return;
        }

        this.SceneLayout = from.SceneLayout;
        this.HasForcedLocation = from.HasForcedLocation;
        this.backgroundId = from.backgroundId;
        this.isClosure = from.isClosure;

        this.WhoSpeaksNPC = from.WhoSpeaksNPC;
        this.WhoSpeaksSprite = from.WhoSpeaksSprite;
        this.CopySprites (from);
        // The target list here is still the empty one from the field initializer.
        ModHelpers.SetLayoutCharacters (from.layoutCharacters, this.layoutCharacters);
    }

    /// <summary>
    /// Unlike the copy constructor, this keeps the target's own IsOptionScene. An option-scene
    /// target keeps its speaker unchanged.
    /// </summary>
    internal void Copy (ModScene from) {
        if (from == null) {
            return;
        }

        this.SceneLayout = from.SceneLayout;
        this.HasForcedLocation = from.HasForcedLocation;
        this.backgroundId = from.backgroundId;
        this.isClosure = from.isClosure;
        if (!this.IsOptionScene) {
            // A non-option target copying from an option scene gets the narrator and an empty
            // sprite instead of the source's speaker.
            if (from.IsOptionScene) {
                this.WhoSpeaksNPC = ModTag.TAG_NARRATOR_UPPER;
                this.WhoSpeaksSprite = string.Empty;
            }
            else {
                this.WhoSpeaksNPC = from.WhoSpeaksNPC;
                this.WhoSpeaksSprite = from.WhoSpeaksSprite;
            }
        }
        this.CopySprites (from);
        ModHelpers.SetLayoutCharacters (from.layoutCharacters, this.layoutCharacters);
    }

    internal List<string> GetSceneCharacterNames () {
        // Only the first numNpCs slots count. For a layout needing two NPCs this returns slots 0
        // and 1, even if slots 2 and 3 still hold characters from an earlier layout.
        int numNpCs = ModHelpers.GetNumberOfNpcs (this.SceneLayout);
        List<string> result = new List<string> ();
        for (int i = 0; i < numNpCs; ++i) {
            result.Add (this.layoutCharacters [i].name);
        }
        return result;
    }

    /// <summary>
    /// Returns the slot objects themselves, so changes made through the result act on this scene.
    /// </summary>
    internal List<ModCharacterData> GetSceneCharacters () {
        int numNpCs = ModHelpers.GetNumberOfNpcs (this.SceneLayout);
        List<ModCharacterData> result = new List<ModCharacterData> ();
        for (int i = 0; i < numNpCs; ++i) {
            result.Add (this.layoutCharacters [i]);
        }
        return result;
    }

    /// <summary>
    /// Considers only characters in the slots the current layout uses.
    /// </summary>
    internal bool HasLovables () {
        List<ModCharacterData> sceneCharacters = this.GetSceneCharacters ();
        for (int i = 0; i < sceneCharacters.Count; i++) {
            if (sceneCharacters [i].IsLovable()) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each branch compares against the defaults the constructor would give that kind of scene. Any
    /// difference counts as an edit. Ending scenes also count a closure flag.
    /// </summary>
    internal bool HasBeenEdited (ModEvent modEvent) {
        if (modEvent.IsSecretEnding()) {
            return this.WhoSpeaksNPC != ModTag.TAG_NARRATOR_UPPER || 
                this.SceneLayout != NGameConstants.EEventLayoutType.None ||
                this.backgroundId != "GENERIC_BG_BRIGHT" ||
                !string.IsNullOrEmpty(this.SfxId) ||
                !ModHelpers.IsTextLangDictionaryEmpty(this.Text) ||
                this.isClosure;
        }
        else if (this.IsOptionScene) {
            // For option scenes any non-empty speaker counts as an edit. So do the second option
            // text, either option's required stat and any valid lovable in the event's four
            // outcome love lists.
            return  !string.IsNullOrEmpty(this.WhoSpeaksNPC) ||
                this.SceneLayout != NGameConstants.EEventLayoutType.None ||
                this.backgroundId != "NORMAL" ||
                !string.IsNullOrEmpty(this.SfxId) ||
                !ModHelpers.IsTextLangDictionaryEmpty(this.Text) ||
                !ModHelpers.IsTextLangDictionaryEmpty(this.TextOption2) ||
                modEvent.StatRequired_Option1 != 0 ||
                modEvent.StatRequired_Option2 != 0 ||
                ModHelpers.HasValidLovable(modEvent.Option1Success_Loves) ||
                ModHelpers.HasValidLovable(modEvent.Option1Failure_Loves) ||
                ModHelpers.HasValidLovable(modEvent.Option2Success_Loves) ||
                ModHelpers.HasValidLovable(modEvent.Option2Failure_Loves);
        }
        else {
            return this.WhoSpeaksNPC != ModTag.TAG_NARRATOR_UPPER || 
                this.SceneLayout != NGameConstants.EEventLayoutType.None ||
                this.backgroundId != "NORMAL" ||
                !string.IsNullOrEmpty(this.SfxId) ||
                !ModHelpers.IsTextLangDictionaryEmpty(this.Text);
        }
    }

    internal void RemoveCharacter(string name) {
        // The speaker match ignores case. A removed speaker becomes the unknown tag, which
        // Validate then reports as NoSpeaker.
        if (this.WhoSpeaksNPC.ToUpper() == name.ToUpper()) {
            this.WhoSpeaksNPC = ModTag.TAG_UNKNOWN_UPPER;
        }
        ModHelpers.RemoveCharacter (this.layoutCharacters, name);
        // The dirty flag is raised even when neither the speaker nor any slot matched.
        ModController.instance.SetDirtyEventsFlag();
    }

    internal void RemoveMood(string mood) {
        bool anyChange=false;

        // Checks all four slots, including ones beyond the current layout. A mood matches only
        // exactly, and matching slots fall back to the default mood tag.
        for(int i=0; i<this.layoutCharacters.Count; i++) {
            if (this.layoutCharacters[i].mood == mood) {
                this.layoutCharacters[i].mood = ModTag.TAG_DEFAULTMOOD;
                anyChange = true;
            }
        }
        if (anyChange) {
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void RemoveOutfit(string outfit) {
        bool anyChange=false;

        // Exact match over all four slots. Matching slots get their default outfit from
        // AssignDefaultOutfit rather than a fixed tag.
        for(int i=0; i<this.layoutCharacters.Count; i++) {
            if (this.layoutCharacters[i].outfit == outfit) {
                this.layoutCharacters[i].AssignDefaultOutfit();
                anyChange = true;
            }
        }
        if (anyChange) {
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void RenameBackground(string from, string to) {
        bool anyChange = false;
        // Exact, case-sensitive match; the dirty flag is raised only if the background actually
        // changed.
        if (this.backgroundId == from) {
            this.backgroundId = to;
            anyChange = true;
        }
        if (anyChange) {
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void RenameSfx(string from, string to) {
        bool anyChange = false;
        // Exact match on the sound id; other scenes are left to their own RenameSfx calls.
        if (this.SfxId == from) {
            this.SfxId = to;
            anyChange = true;
        }
        if (anyChange) {
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void RenameCharacter(string from, string to) {
        bool anyChange = false;
        // Names are compared and stored upper case. For example, renaming "ann" to "Bo" turns a
        // slot named "ANN" into "BO".
        string fromUpper = from.ToUpper();
        string toUpper = to.ToUpper();
        for (int i = 0; i < this.layoutCharacters.Count; i++) {
            if (this.layoutCharacters [i].name.ToUpper () == fromUpper) {
                this.layoutCharacters [i].SetName(toUpper);
                anyChange = true;
            }
        }

        // The speaker is renamed even when no layout slot matched, and that rename also sets the
        // dirty flag.
        if (this.WhoSpeaksNPC.ToUpper() == fromUpper) {
            this.WhoSpeaksNPC = toUpper;
            anyChange = true;
        }
        if (anyChange) {
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void RenameMood(string from, string to) {
        bool anyChange = false;
        // Exact match over all four slots, including ones outside the current layout.
        for (int i = 0; i < this.layoutCharacters.Count; i++) {
            if (this.layoutCharacters [i].mood == from) {
                this.layoutCharacters [i].mood = to;
                anyChange = true;
            }
        }
        if (anyChange) {
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void RenameOutfit(string from, string to) {
        bool anyChange = false;
        // Exact match over all four slots; unlike RemoveOutfit, the new outfit name is written
        // directly.
        for (int i = 0; i < this.layoutCharacters.Count; i++) {
            if (this.layoutCharacters [i].outfit == from) {
                this.layoutCharacters [i].outfit = to;
                anyChange = true;
            }
        }
        if (anyChange) {
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    /// <summary>
    /// Clears every per-layout NPC illustration and its large flag. The background, foreground and
    /// player illustrations are left as they are.
    /// </summary>
    internal void ResetLayoutSprites () {
        //1 NPC
        this.Illustration_NPC_Solo_1 = null;
        this.IsLarge_Illustration_NPC_Solo_1 = false;

        //2 NPCs   
        this.Illustration_NPC_Duo_1 = null;
        this.Illustration_NPC_Duo_2 = null;
        this.IsLarge_Illustration_NPC_Duo_1 = false;
        this.IsLarge_Illustration_NPC_Duo_2 = false;


        //3 NPCs    
        this.Illustration_NPC_Trio_1 = null;
        this.Illustration_NPC_Trio_2 = null;
        this.Illustration_NPC_Trio_3 = null;
        this.IsLarge_Illustration_NPC_Trio_1 = false;
        this.IsLarge_Illustration_NPC_Trio_2 = false;
        this.IsLarge_Illustration_NPC_Trio_3 = false;


        //4 NPCs    
        this.Illustration_NPC_Quartet_1 = null;
        this.Illustration_NPC_Quartet_2 = null;
        this.Illustration_NPC_Quartet_3 = null;
        this.Illustration_NPC_Quartet_4 = null;
        this.IsLarge_Illustration_NPC_Quartet_1 = false;
        this.IsLarge_Illustration_NPC_Quartet_2 = false;
        this.IsLarge_Illustration_NPC_Quartet_3 = false;
        this.IsLarge_Illustration_NPC_Quartet_4 = false;


        //Split Formation (1:2)
        this.Illustration_NPC_Team1to2_T1_1 = null;
        this.Illustration_NPC_Team1to2_T2_1 = null;
        this.Illustration_NPC_Team1to2_T2_2 = null;
        this.IsLarge_Illustration_NPC_Team1to2_T1_1 = false;
        this.IsLarge_Illustration_NPC_Team1to2_T2_1 = false;
        this.IsLarge_Illustration_NPC_Team1to2_T2_2 = false;


        //Split Formation (1:3)
        this.Illustration_NPC_Team1to3_T1_1 = null;
        this.Illustration_NPC_Team1to3_T2_1 = null;
        this.Illustration_NPC_Team1to3_T2_2 = null;
        this.Illustration_NPC_Team1to3_T2_3 = null;
        this.IsLarge_Illustration_NPC_Team1to3_T1_1 = false;
        this.IsLarge_Illustration_NPC_Team1to3_T2_1 = false;
        this.IsLarge_Illustration_NPC_Team1to3_T2_2 = false;
        this.IsLarge_Illustration_NPC_Team1to3_T2_3 = false;


        //Split Formation (2:1)
        this.Illustration_NPC_Team2to1_T1_1 = null;
        this.Illustration_NPC_Team2to1_T1_2 = null;
        this.Illustration_NPC_Team2to1_T2_1 = null;
        this.IsLarge_Illustration_NPC_Team2to1_T1_1 = false;
        this.IsLarge_Illustration_NPC_Team2to1_T1_2 = false;
        this.IsLarge_Illustration_NPC_Team2to1_T2_1 = false;


        //Split Formation (2:2)
        this.Illustration_NPC_Team2to2_T1_1 = null;
        this.Illustration_NPC_Team2to2_T1_2 = null;
        this.Illustration_NPC_Team2to2_T2_1 = null;
        this.Illustration_NPC_Team2to2_T2_2 = null;
        this.IsLarge_Illustration_NPC_Team2to2_T1_1 = false;
        this.IsLarge_Illustration_NPC_Team2to2_T1_2 = false;
        this.IsLarge_Illustration_NPC_Team2to2_T2_1 = false;
        this.IsLarge_Illustration_NPC_Team2to2_T2_2 = false;


        //Split Formation (3:1)
        this.Illustration_NPC_Team3to1_T1_1 = null;
        this.Illustration_NPC_Team3to1_T1_2 = null;
        this.Illustration_NPC_Team3to1_T1_3 = null;
        this.Illustration_NPC_Team3to1_T2_1 = null;
        this.IsLarge_Illustration_NPC_Team3to1_T1_1 = false;
        this.IsLarge_Illustration_NPC_Team3to1_T1_2 = false;
        this.IsLarge_Illustration_NPC_Team3to1_T1_3 = false;
        this.IsLarge_Illustration_NPC_Team3to1_T2_1 = false;
    }
    /// <summary>
    /// Raises the dirty flag only when the id really changes.
    /// </summary>
    internal void SetBackground(string backgroundId) {
        if (this.backgroundId != backgroundId) {
            this.backgroundId = backgroundId;
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    /// <summary>
    /// Puts the character at idx and replaces any other slot with the same exact name by a fresh
    /// empty entry, so a name sits in at most one slot. For example, [A, B, empty, empty] with B
    /// set at index 2 becomes [A, empty, B, empty]. The dirty flag is always raised.
    /// </summary>
    internal void SetLayoutCharacter(int idx, ModCharacterData character) {
        this.layoutCharacters [idx] = character;
        for (int i = 0; i < this.layoutCharacters.Count; i++) {
            if (i == idx) {
                continue;
            }
            if (this.layoutCharacters [i].name == character.name) {
                this.layoutCharacters [i] = new ModCharacterData ();
            }
        }
        ModController.instance.SetDirtyEventsFlag ();
    }

    internal void SetSceneLayout(NGameConstants.EEventLayoutType layout) {
        if (this.SceneLayout != layout) {
            this.SceneLayout = layout;
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void SetSfx(string sfxId) {
        if (this.SfxId != sfxId) {
            this.SfxId = sfxId;
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void SetTextDialog(string text) {
        bool anyChange = false;
        // Creating the dictionary forces the write and the dirty flag even if the text equals its
        // initial English entry.
        if (this.Text == null) {
            this.Text = ModHelpers.GetNewTranslationDict();
            anyChange = true;
        }
        // Only the English entry is written; other languages in the dictionary stay as they are.
        if (anyChange || this.Text[NGameConstants.ELanguage.English] != text) {
            this.Text[NGameConstants.ELanguage.English] = text;
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    /// <summary>
    /// Option 1 text is stored in Text, the same dictionary as dialog text, and Validate checks it
    /// as NoTextOption1.
    /// </summary>
    internal void SetTextOption1(string text) {
        bool anyChange = false;
        if (this.Text == null) {
            this.Text = ModHelpers.GetNewTranslationDict();
            anyChange = true;
        }
        if (anyChange || this.Text[NGameConstants.ELanguage.English] != text) {
            this.Text[NGameConstants.ELanguage.English] = text;
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void SetTextOption2(string text) {
        bool anyChange = false;
        // Option 2 has its own dictionary, created on first use just like Text.
        if (this.TextOption2 == null) {
            this.TextOption2 = ModHelpers.GetNewTranslationDict();
            anyChange = true;
        }
        if (anyChange || this.TextOption2[NGameConstants.ELanguage.English] != text) {
            this.TextOption2[NGameConstants.ELanguage.English] = text;
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    internal void SetWhoSpeaks(string newSpeaker) {
        // Compares by value; the dirty flag is raised only on a real change.
        if (this.WhoSpeaksNPC != newSpeaker) {
            this.WhoSpeaksNPC = newSpeaker;
            ModController.instance.SetDirtyEventsFlag();
        }
    }

    /// <summary>
    /// Appends to the caller's list without clearing it. Only slots in use by the current layout
    /// are checked.
    /// </summary>
    internal void Validate(List<ErrorType> errors) {
        List<string> sceneCharacters = this.GetSceneCharacterNames ();
        for (int i = 0; i < sceneCharacters.Count; i++) {
            // One unknown slot is enough; the break keeps InvalidLayout to a single entry.
            if (sceneCharacters [i] == ModTag.TAG_UNKNOWN_UPPER) {
                errors.Add (ErrorType.InvalidLayout);
                break;
            }
        }

        // Unknown names are skipped, so several unknown slots do not also count as a repeat. For
        // example, ["A", unknown, "A"] yields InvalidLayout and RepeatedCharacter once each.
        List<string> checkedNames = new List<string> ();
        for (int i = 0; i < sceneCharacters.Count; i++) {
            string name = sceneCharacters [i];
            if (name == ModTag.TAG_UNKNOWN_UPPER) {
                continue;
            }
            if (checkedNames.Contains (name)) {
                errors.Add (ErrorType.RepeatedCharacter);
                break;
            }
            checkedNames.Add (name);
        }

        // Option scenes need both option texts but no speaker, while other scenes need a speaker
        // and dialog text.
        if (this.IsOptionScene) {
            string text = this.GetText ();
            if (text == string.Empty) {
                errors.Add (ErrorType.NoTextOption1);
            }
            string textOption2 = this.GetTextOption2 ();
            if (textOption2 == string.Empty) {
                errors.Add (ErrorType.NoTextOption2);
            }
        } else {
            // An empty speaker and the unknown tag both count as missing.
            if (this.WhoSpeaksNPC == string.Empty) {
                errors.Add (ErrorType.NoSpeaker);
            }
            else if (this.WhoSpeaksNPC == ModTag.TAG_UNKNOWN_UPPER) {
                errors.Add (ErrorType.NoSpeaker);
            }

            string text = this.GetText ();
            if (text == string.Empty) {
                errors.Add (ErrorType.NoText);
            }
        }
    }

    /// <summary>
    /// Covers every per-layout field that ResetLayoutSprites clears, plus the background,
    /// foreground and player illustrations.
    /// </summary>
    void CopySprites (ModScene from) {
        this.Illustration_BG = from.Illustration_BG;
        this.Illustration_FG = from.Illustration_FG;
        this.Illustration_NPC_Duo_1 = from.Illustration_NPC_Duo_1;
        this.Illustration_NPC_Duo_2 = from.Illustration_NPC_Duo_2;
        this.Illustration_NPC_Quartet_1 = from.Illustration_NPC_Quartet_1;
        this.Illustration_NPC_Quartet_2 = from.Illustration_NPC_Quartet_2;
        this.Illustration_NPC_Quartet_3 = from.Illustration_NPC_Quartet_3;
        this.Illustration_NPC_Quartet_4 = from.Illustration_NPC_Quartet_4;
        this.Illustration_NPC_Solo_1 = from.Illustration_NPC_Solo_1;
        this.Illustration_NPC_Team1to2_T1_1 = from.Illustration_NPC_Team1to2_T1_1;
        this.Illustration_NPC_Team1to2_T2_1 = from.Illustration_NPC_Team1to2_T2_1;
        this.Illustration_NPC_Team1to2_T2_2 = from.Illustration_NPC_Team1to2_T2_2;
        this.Illustration_NPC_Team1to3_T1_1 = from.Illustration_NPC_Team1to3_T1_1;
        this.Illustration_NPC_Team1to3_T2_1 = from.Illustration_NPC_Team1to3_T2_1;
        this.Illustration_NPC_Team1to3_T2_2 = from.Illustration_NPC_Team1to3_T2_2;
        this.Illustration_NPC_Team1to3_T2_3 = from.Illustration_NPC_Team1to3_T2_3;
        this.Illustration_NPC_Team2to1_T1_1 = from.Illustration_NPC_Team2to1_T1_1;
        this.Illustration_NPC_Team2to1_T1_2 = from.Illustration_NPC_Team2to1_T1_2;
        this.Illustration_NPC_Team2to1_T2_1 = from.Illustration_NPC_Team2to1_T2_1;
        this.Illustration_NPC_Team2to2_T1_1 = from.Illustration_NPC_Team2to2_T1_1;
        this.Illustration_NPC_Team2to2_T1_2 = from.Illustration_NPC_Team2to2_T1_2;
        this.Illustration_NPC_Team2to2_T2_1 = from.Illustration_NPC_Team2to2_T2_1;
        this.Illustration_NPC_Team2to2_T2_2 = from.Illustration_NPC_Team2to2_T2_2;
        this.Illustration_NPC_Team3to1_T1_1 = from.Illustration_NPC_Team3to1_T1_1;
        this.Illustration_NPC_Team3to1_T1_2 = from.Illustration_NPC_Team3to1_T1_2;
        this.Illustration_NPC_Team3to1_T1_3 = from.Illustration_NPC_Team3to1_T1_3;
        this.Illustration_NPC_Team3to1_T2_1 = from.Illustration_NPC_Team3to1_T2_1;
        this.Illustration_NPC_Trio_1 = from.Illustration_NPC_Trio_1;
        this.Illustration_NPC_Trio_2 = from.Illustration_NPC_Trio_2;
        this.Illustration_NPC_Trio_3 = from.Illustration_NPC_Trio_3;
        this.Illustration_Player = from.Illustration_Player;
        this.IsLarge_Illustration_NPC_Duo_1 = from.IsLarge_Illustration_NPC_Duo_1;
        this.IsLarge_Illustration_NPC_Duo_2 = from.IsLarge_Illustration_NPC_Duo_2;
        this.IsLarge_Illustration_NPC_Quartet_1 = from.IsLarge_Illustration_NPC_Quartet_1;
        this.IsLarge_Illustration_NPC_Quartet_2 = from.IsLarge_Illustration_NPC_Quartet_2;
        this.IsLarge_Illustration_NPC_Quartet_3 = from.IsLarge_Illustration_NPC_Quartet_3;
        this.IsLarge_Illustration_NPC_Quartet_4 = from.IsLarge_Illustration_NPC_Quartet_4;
        this.IsLarge_Illustration_NPC_Solo_1 = from.IsLarge_Illustration_NPC_Solo_1;
        this.IsLarge_Illustration_NPC_Team1to2_T1_1 = from.IsLarge_Illustration_NPC_Team1to2_T1_1;
        this.IsLarge_Illustration_NPC_Team1to2_T2_1 = from.IsLarge_Illustration_NPC_Team1to2_T2_1;
        this.IsLarge_Illustration_NPC_Team1to2_T2_2 = from.IsLarge_Illustration_NPC_Team1to2_T2_2;
        this.IsLarge_Illustration_NPC_Team1to3_T1_1 = from.IsLarge_Illustration_NPC_Team1to3_T1_1;
        this.IsLarge_Illustration_NPC_Team1to3_T2_1 = from.IsLarge_Illustration_NPC_Team1to3_T2_1;
        this.IsLarge_Illustration_NPC_Team1to3_T2_2 = from.IsLarge_Illustration_NPC_Team1to3_T2_2;
        this.IsLarge_Illustration_NPC_Team1to3_T2_3 = from.IsLarge_Illustration_NPC_Team1to3_T2_3;
        this.IsLarge_Illustration_NPC_Team2to1_T1_1 = from.IsLarge_Illustration_NPC_Team2to1_T1_1;
        this.IsLarge_Illustration_NPC_Team2to1_T1_2 = from.IsLarge_Illustration_NPC_Team2to1_T1_2;
        this.IsLarge_Illustration_NPC_Team2to1_T2_1 = from.IsLarge_Illustration_NPC_Team2to1_T2_1;
        this.IsLarge_Illustration_NPC_Team2to2_T1_1 = from.IsLarge_Illustration_NPC_Team2to2_T1_1;
        this.IsLarge_Illustration_NPC_Team2to2_T1_2 = from.IsLarge_Illustration_NPC_Team2to2_T1_2;
        this.IsLarge_Illustration_NPC_Team2to2_T2_1 = from.IsLarge_Illustration_NPC_Team2to2_T2_1;
        this.IsLarge_Illustration_NPC_Team2to2_T2_2 = from.IsLarge_Illustration_NPC_Team2to2_T2_2;
        this.IsLarge_Illustration_NPC_Team3to1_T1_1 = from.IsLarge_Illustration_NPC_Team3to1_T1_1;
        this.IsLarge_Illustration_NPC_Team3to1_T1_2 = from.IsLarge_Illustration_NPC_Team3to1_T1_2;
        this.IsLarge_Illustration_NPC_Team3to1_T1_3 = from.IsLarge_Illustration_NPC_Team3to1_T1_3;
        this.IsLarge_Illustration_NPC_Team3to1_T2_1 = from.IsLarge_Illustration_NPC_Team3to1_T2_1;
        this.IsLarge_Illustration_NPC_Trio_1 = from.IsLarge_Illustration_NPC_Trio_1;
        this.IsLarge_Illustration_NPC_Trio_2 = from.IsLarge_Illustration_NPC_Trio_2;
        this.IsLarge_Illustration_NPC_Trio_3 = from.IsLarge_Illustration_NPC_Trio_3;
    }
}
