/*
 * Custom sound effect owned by a mod and registered in AudioController's "CustomSFX" category
 * under a codename built from the mod id and display name. Registering removes any old entry under
 * the same codename first. Renaming removes the old entry, tells ModController the old and new
 * names and codenames, then registers the new codename. Playing stops the "VOICE" and "CustomSFX"
 * categories before starting the sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModSfx {
    internal string codename;
    internal string displayName;
    internal AudioClip clip;
    string modId;

    internal ModSfx(string modId, string displayName, AudioClip clip=null) {
        this.clip = clip;
        this.displayName = displayName;
        this.modId = modId;
        // For example, mod id "m1" and display name "door" give the codename "m1_door".
        this.codename = modId + "_" + displayName;
    }

    internal void DeregisterInAudioToolkit() {
        AudioController.RemoveAudioItem(this.codename);
    }

    /// <summary>
    /// Returns the display name that was stored for this sound.
    /// </summary>
    internal string GetDisplayName() {
        return this.displayName;
    }

    internal void Play() {
        Play (this.codename);
    }

    internal static void Play(string sfxId) {
        if (sfxId == string.Empty) {
            Debug.LogError ("ERROR: Can't play sfx. Codename is empty.");
            return;
        }
        // A fade time of 0 stops current voices and custom sounds at once, so the new sound does
        // not overlap them.
        AudioController.StopCategory ("VOICE", 0f);
        AudioController.StopCategory ("CustomSFX", 0f);
        AudioController.Play (sfxId);
    }

    internal void RegisterInAudioToolkit () {
        if (this.codename == string.Empty) {
            Debug.LogError ("ERROR: Can't register sfx. Codename is empty.");
            return;
        }
        // Removing first stops repeated registration from leaving a second entry under the same
        // codename.
        this.DeregisterInAudioToolkit();
        AudioCategory audioCategory = AudioController.GetCategory("CustomSFX");
        if (audioCategory == null) {
            audioCategory = AudioController.NewCategory("CustomSFX");
        }
        AudioController.AddToCategory(audioCategory, this.clip, this.codename);
    }

    internal void SetDisplayName(string newDisplayName) {
        if (this.displayName == newDisplayName) {
            return;
        }
        // Deregistering must happen before the codename field changes, since it removes the entry
        // by the current codename.
        string currentCodename = this.modId + "_" + newDisplayName;
        this.DeregisterInAudioToolkit ();
        ModController.instance.RenameSfx (this.displayName, newDisplayName, this.codename, currentCodename);
        this.codename = currentCodename;
        this.displayName = newDisplayName;
        this.RegisterInAudioToolkit ();
    }
    /// <summary>
    /// A missing clip is the only error this check reports.
    /// </summary>
    internal void Validate (List<ModError> errorsList) {
        if (this.clip == null) {
            errorsList.Add(new ModError(ErrorType.SfxNoClip));
        }
    }
}
