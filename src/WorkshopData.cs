/*
 * Holds content loaded from mods: events, items, secret-ending conditions, sounds and two sprite
 * dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class WorkshopData {
    internal List<ModEvent> events = new List<ModEvent>();
    internal List<ModItem> items = new List<ModItem>();
    internal List<ModSEC> secretendings = new List<ModSEC>();
    internal List<ModSfx> sfxs = new List<ModSfx>();
    internal Dictionary<string, Sprite> speakingSprites = new Dictionary<string, Sprite>();
    internal Dictionary<string, Sprite> database = new Dictionary<string, Sprite>();

    /// <summary>
    /// Appends the other set's lists to these ones, so if two mods supply equal entries, both are
    /// kept.
    /// </summary>
    internal void Add(WorkshopData data) {

        events.AddRange(data.events);

        items.AddRange(data.items);

        secretendings.AddRange(data.secretendings);

        sfxs.AddRange(data.sfxs);

        // A speaking-sprite key that already exists takes the sprite of the mod
        // merged later. database is not merged.
        data.speakingSprites.ToList().ForEach(x =>
        {
            speakingSprites[x.Key] = x.Value;
        });
    }

    /// <summary>
    /// Unlike Add, this also empties database, resetting the whole set.
    /// </summary>
    internal void Clear() {
        database.Clear();
        events.Clear();
        items.Clear();
        secretendings.Clear();
        sfxs.Clear();
        speakingSprites.Clear();
    }
}
