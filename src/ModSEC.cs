/*
 * Editable secret-ending condition built on the game's CSecretEndingConditions. It keeps a
 * required event by name and a list of required choice outcomes, stored in the first slot of
 * cChoicesNeeded. It also keeps the NPC names chosen for prom and a continuity flag. The five-flag
 * SetEventRequirements fills a reused list and passes it to the list overload, which rebuilds or
 * clears cChoicesNeeded. The IsOpt queries read that array back. Renames and removals raise
 * ModController's dirty-conditions flag, while the plain setters leave it alone.
 */
using static EventManager;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModSEC : CSecretEndingConditions {
    bool continuityCorrected = false;
    /// <summary>
    /// Scratch list reused by the five-flag SetEventRequirements, which clears it first. The list
    /// overload copies its items into a new array, so later reuse does not change stored
    /// requirements.
    /// </summary>
    private List<NGameConstants.EEventChoiceSelected> choices = new List<NGameConstants.EEventChoiceSelected> ();
    internal string requiredEvent { get; private set; }

    public ModSEC (string name) : base(name, -1, null, (CSecretEndingChoices[])null, null, NGameConstants.ESecretEndingNpcRestriction.Normal, 0, 0, NGameConstants.EExpansionActive.Vanilla) {
        this.requiredEvent = string.Empty;
        // Starts with a single slot holding -1; SetEventRequirementIdx writes slot 0 only.
        this.cEventsRequiredIndex = new int[] { -1 };
    }
    internal string GetRequiredEvent() {
        return this.requiredEvent;
    }

    /// <summary>
    /// Reads only slot 0 of cChoicesNeeded and returns true once it holds at least one choice.
    /// </summary>
    internal bool IsAnyOptionNeeded () {
        if (this.cChoicesNeeded == null) {
            return false;
        }
        NGameConstants.EEventChoiceSelected[] cChoices = this.cChoicesNeeded [0].cChoices;
        if (cChoices == null) {
            return false;
        }
        return cChoices.Length > 0;
    }

    internal bool IsOpt1Failure() {
        return this.IsOptionNeeded(NGameConstants.EEventChoiceSelected.Option1Failure);
    }

    internal bool IsOpt1Success() {
        return this.IsOptionNeeded(NGameConstants.EEventChoiceSelected.Option1Success);
    }
    internal bool IsOpt2Failure() {
        return this.IsOptionNeeded(NGameConstants.EEventChoiceSelected.Option2Failure);
    }

    internal bool IsOpt2Success() {
        return this.IsOptionNeeded(NGameConstants.EEventChoiceSelected.Option2Success);
    }

    /// <summary>
    /// NPC names match ignoring case: a removed character leaves the NPC list, a renamed one is
    /// stored upper case under its new name. Either change marks the conditions dirty.
    /// </summary>
    internal void RemoveCharacter(string characterName) {
        // Passing null as the new name makes RenameCharacter drop the matching entry without
        // inserting a replacement.
        this.RenameCharacter(characterName, null);
    }

    internal void RenameCharacter(string oldName, string newName) {
        // Only the first case-insensitive match is changed. For example, {"A","B"} renamed from
        // "b" to "c" becomes {"A","C"}, and removing "a" gives {"B"}.
        int idx = (this.cNpcsChosenForProm == null) ? -1 : Array.FindIndex(this.cNpcsChosenForProm, x => x.ToUpper() == oldName.ToUpper());
        if (idx < 0) {
            return;
        }
        List<string> npcs = new List<string>(this.cNpcsChosenForProm);
        npcs.RemoveAt(idx);
        if (newName != null) {
            npcs.Insert(idx, newName.ToUpper());
        }
        this.cNpcsChosenForProm = npcs.ToArray();
        ModController.instance.SetDirtyConditionsFlag();
    }

    internal void RenameRequirement(string oldEvent, string newEvent) {
        // Unlike NPC names, event names must match exactly, including case.
        if (oldEvent == this.requiredEvent) {
            this.requiredEvent = newEvent;
            ModController.instance.SetDirtyConditionsFlag();
        }
    }

    internal void SetEventRequirement(string requiredEvent) {
        this.requiredEvent = requiredEvent;
    }

    internal void SetEventRequirements(List<NGameConstants.EEventChoiceSelected> choices) {
        // An empty list clears cChoicesNeeded to null, so IsAnyOptionNeeded and every IsOpt query
        // return false afterwards.
        if (choices.Count <= 0) {
            this.cChoicesNeeded = null;
            return;
        }
        // The single slot is created once and reused; only its cChoices array is replaced on each
        // call.
        if (this.cChoicesNeeded == null) {
            this.cChoicesNeeded = new CSecretEndingChoices [1];
            this.cChoicesNeeded [0] = new CSecretEndingChoices ();
        }
        this.cChoicesNeeded [0].cChoices = new NGameConstants.EEventChoiceSelected[choices.Count];
        for (int i = 0; i < choices.Count; i++) {
            this.cChoicesNeeded [0].cChoices[i] = choices [i];
        }
    }

    internal void SetEventRequirements(string requiredEvent, bool opt1Failure, bool opt1Success, bool opt2Failure, bool opt2Success) {
        // Setting the event name here does not raise the dirty flag.
        this.SetEventRequirement (requiredEvent);
        // Choices are added in the order Option1Success, Option1Failure, Option2Success,
        // Option2Failure, not in parameter order. For example, opt1Failure and opt2Success both
        // true give [Option1Failure, Option2Success].
        this.choices.Clear ();
        if (opt1Success) {
            this.choices.Add (NGameConstants.EEventChoiceSelected.Option1Success);
        }
        if (opt1Failure) {
            this.choices.Add (NGameConstants.EEventChoiceSelected.Option1Failure);
        }
        if (opt2Success) {
            this.choices.Add (NGameConstants.EEventChoiceSelected.Option2Success);
        }
        if (opt2Failure) {
            this.choices.Add (NGameConstants.EEventChoiceSelected.Option2Failure);
        }
        this.SetEventRequirements (this.choices);
    }

    internal void SetEventRequirementIdx(int secretEndingIdx, int requiredEventIdx) {
        this.cSecretEndingIndex = secretEndingIdx;
        this.cEventsRequiredIndex [0] = requiredEventIdx;
    }

    internal void SetNPCRequirements(string[] npcs) {
        // Copies into a fresh array so later edits to the caller's array do not change the stored
        // names.
        this.cNpcsChosenForProm = new string[npcs.Length];
        Array.Copy (npcs, this.cNpcsChosenForProm, npcs.Length);
    }

    /// <summary>
    /// Linear scan of slot 0, returning false when no choices are set.
    /// </summary>
    private bool IsOptionNeeded(NGameConstants.EEventChoiceSelected choice) {
        if (this.cChoicesNeeded == null || this.cChoicesNeeded[0].cChoices == null) {
            return false;
        }
        for (int i = 0; i < this.cChoicesNeeded [0].cChoices.Length; i++) {
            if (choice == this.cChoicesNeeded [0].cChoices [i]) {
                return true;
            }
        }
        return false;
    }

    public void SetContinuityCorrected (bool aValue) {
        this.continuityCorrected = aValue;
    }

    public bool IsContinuityCorrected () {
        return this.continuityCorrected;
    }
}
