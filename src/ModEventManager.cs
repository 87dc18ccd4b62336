/*
 * Keeps event flows and secret-ending conditions supplied by workshop mods, plus a table of
 * speaker icons by key, all taken from a WorkshopData object. Awake registers the object as the
 * static Instance, and OnDestroy clears it. ConstructModEvents must run before
 * GetIconSpriteForSpeaker can return anything, since the icon table is only set there.
 */
using UnityEngine;

public class ModEventManager : MonoBehaviour
{
    public static ModEventManager Instance;

    // Modded events
    [SerializeField]
    public EventManager.CEventFlow[] ModEvents;
    [SerializeField]
    public EventManager.CSecretEndingConditions[] ModSecretEndingsConditions;

    // Custom Characters that should appear on the characters icons (points to sprite address)
    private System.Collections.Generic.Dictionary<string, Sprite> CustomCharactersIcons;



    // Life cycle
    void Awake()
    {
        Instance = this;
    }

    public void ConstructModEvents(WorkshopData aModsData)
    {
        // Stores a reference to the mod data's dictionary rather than a copy, so later changes to
        // speakingSprites show up in lookups here.
        CustomCharactersIcons = aModsData.speakingSprites;

        ModEvent[] modEvents = aModsData.events.ToArray();
        // Each call builds a new array, replacing any events from an earlier call instead of
        // adding to them.
        this.ModEvents = new EventManager.CEventFlow[modEvents.Length];
        for (int iEvent = 0; iEvent < modEvents.Length; iEvent++)
        {
            this.ModEvents[iEvent] = modEvents[iEvent];
        }
        GeneralManager.Instance.LogToFileOrConsole("Workshop mods: Loaded " + modEvents.Length + " events.", false, false);
    }

    public void ConstructModEndings(WorkshopData aModsData)
    {
        // Like the events, each call replaces ModSecretEndingsConditions entirely with the endings
        // in aModsData.
        ModSEC[] modEndings = aModsData.secretendings.ToArray();
        this.ModSecretEndingsConditions = new EventManager.CSecretEndingConditions[modEndings.Length];
        for (int iEnding = 0; iEnding < modEndings.Length; iEnding++)
        {
            this.ModSecretEndingsConditions[iEnding] = modEndings[iEnding];
        }
        GeneralManager.Instance.LogToFileOrConsole("Workshop mods: Loaded " + modEndings.Length + " endings.", false, false);
    }

    public Sprite GetIconSpriteForSpeaker(string aSpriteKey)
    {
        // Before ConstructModEvents has run, the table is null and every lookup returns null.
        if (CustomCharactersIcons == null) { return null; }

        Sprite referencedSprite;
        // A key not found in the table also yields null, so callers must handle a null sprite
        // either way.
        if (CustomCharactersIcons.TryGetValue(aSpriteKey, out referencedSprite))
        {
            return referencedSprite;
        }
        return null;
    }



    // Destruction
    void OnDestroy()
    {
        // Clearing Instance on destroy keeps it from pointing at a destroyed component.
        Instance = null;
    }
}
