/*
 * Fills the NPC illustration slots of one scene of one event in an EventManager from one parsed
 * data row. SetNpcSprites picks the slot group for the scene's layout and finds which entry of
 * aSpritesLayoutNpcs matches the speaker. It loads that speaker's sprite from Resources into the
 * matching slot, records the slot label in WhoSpeaksSprite and sets a size flag. Every other slot
 * goes to PlaceNpcSpriteForNonSpeaker with that slot's sprite from the previous scene and an
 * outfit index from CheckForcedOutfitForNpc, which also receives rProcessWithoutErrors by ref. The
 * bool result only reports whether a named speaker other than "NARRATOR" ended up with a sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
    /// <summary>
    /// Expects aEventIndex and aEventSceneIndex to be valid indexes into Events and EventScenes.
    /// aSpritesLayoutNpcs needs one name per slot of aSceneLayout: 1 for Solo, 2 for Duo, 3 for
    /// Trio, Team1to2 and Team2to1, and 4 for Quartet, Team2to2, Team1to3 and Team3to1. A shorter
    /// array throws IndexOutOfRangeException at the first slot read past its end. aFileRow is read
    /// at indexes 1 and 2. Returns false when a named speaker other than "NARRATOR" or the empty
    /// string has no loaded sprite, otherwise true. Slot fields already written stay written either
    /// way.
    /// </summary>
    private bool SetNpcSprites(EventManager aEventManager, int aEventIndex, int aEventSceneIndex, string aEventName, string aEventLocation,
                string aSceneSpeaker, NGameConstants.EEventLayoutType aSceneLayout, string[] aSpritesLayoutNpcs,
                List<string> aForcedOutfits, string[] aFileRow, ref bool rProcessWithoutErrors)
    {
        // The speaker's outfit is resolved once, before the layout is known. Each non-speaking
        // slot below makes its own CheckForcedOutfitForNpc call, and every call gets the same
        // rProcessWithoutErrors by ref. One row can therefore trigger up to five outfit checks:
        // this one plus four when no slot of a four-slot layout matches the speaker.
        int lForcedOutfit = CheckForcedOutfitForNpc(aForcedOutfits, aSceneSpeaker, aEventLocation, aEventName, ref rProcessWithoutErrors);
        // The path is built for the speaker even when the speaker occupies no slot or the layout
        // is None. It is used only by the speaker branches' Resources.Load and by the error
        // message at the end. aFileRow[1] is the row column that feeds the path, so a row with
        // fewer than two entries throws here before any slot is touched.
        string lNpcName = GetNpcSpritePath(aSceneSpeaker, lForcedOutfit, aFileRow[1]);
        // Stays null unless one of the speaker branches runs. The check after the switch relies on
        // this to catch two different failures with one test: a speaker whose name matches no
        // slot, and a speaker whose path has no loadable Sprite.
        Sprite lSprite = null;

        // Every layout case follows the same pattern. An if/else-if chain tests the slots from
        // index 0 upward, so if the same name sits in two slots, only the lower index is treated
        // as the speaker and the other goes through PlaceNpcSpriteForNonSpeaker. The == test on
        // strings is ordinal and case-sensitive, so "npc" does not match "NPC".
        switch (aSceneLayout)
        {
            // Solo has a single slot, taken from aSpritesLayoutNpcs[0] and written to the Solo_1
            // fields; only that first array entry is read in this case.
            case NGameConstants.EEventLayoutType.Solo:
                {
                    // Solo has no separate no-speaker branch. Any speaker other than slot 0's NPC,
                    // including "NARRATOR", an empty string or a name with a typo, falls to the
                    // else, and slot 0 is placed as a non-speaker.
                    if (aSpritesLayoutNpcs[0] == aSceneSpeaker)
                    {
                        // Resources.Load returns null when no asset exists at the path. The as
                        // cast yields null when the asset found is not a Sprite. Either null is
                        // still stored in the slot below and is then reported by the check after
                        // the switch.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        // The speaker's sprite goes to the field of the slot it was found in. Here
                        // that is the only Solo slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Solo_1 = lSprite;
                        // The label matches the suffix of the Illustration_NPC_ and
                        // IsLarge_Illustration_NPC_ fields written here, so the scene records
                        // which of its slot fields holds the speaker. Non-speaker branches never
                        // write WhoSpeaksSprite, so a scene with no matching speaker keeps
                        // whatever value it had before.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Solo_1";
                        // The size flag is derived from the speaker's name alone, not from the
                        // outfit or the loaded sprite, so it is set even when lSprite is null.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Solo_1 = IsLargeSpeaker(aSceneSpeaker);
                    }
                    else
                    {
                        // The slot's current sprite and size flag are passed by ref so the helper
                        // can assign them directly. The third argument is the same slot's sprite
                        // in the previous scene of this event, read only when aEventSceneIndex - 1
                        // is above zero. Scene 3 gets scene 2's sprite, while scenes 0 and 1 get
                        // null. The conditional runs before the index, so scene 0 never reads
                        // EventScenes[-1]. The outfit is looked up for slot 0's NPC, not for the
                        // speaker.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Solo_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Solo_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Solo_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }

                    // When this break is reached through the else, lSprite is still null, so a
                    // named speaker that is not slot 0's NPC fails the check after the switch.
                    break;
                }
            // Duo maps aSpritesLayoutNpcs[0] to the Duo_1 fields and aSpritesLayoutNpcs[1] to
            // Duo_2. At most one of the two is filled by a speaker branch; the other always goes
            // through the non-speaker helper.
            case NGameConstants.EEventLayoutType.Duo:
                {
                    // Slot 0 is tested first, so for {"A", "A"} with speaker "A" the speaker
                    // sprite lands in Duo_1, and Duo_2 is placed as a non-speaker for the same
                    // NPC.
                    if (aSpritesLayoutNpcs[0] == aSceneSpeaker)
                    {
                        // Uses the same lNpcName as every other speaker branch. The path depends
                        // only on the speaker, the speaker's outfit and aFileRow[1], not on which
                        // slot matched.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Duo_1 = lSprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Duo_1";
                        // Set right after the sprite so the slot's sprite and size flag always
                        // describe the same NPC, even when the sprite failed to load.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Duo_1 = IsLargeSpeaker(aSceneSpeaker);

                        // Only slot 1 remains, so it is the single slot handed to the helper, with
                        // its own outfit lookup for aSpritesLayoutNpcs[1]. The previous-scene
                        // sprite is read from Duo_2, so each slot gets its own history rather than
                        // the speaker slot's.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Duo_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Duo_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Duo_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));

                    }
                    else if (aSpritesLayoutNpcs[1] == aSceneSpeaker)
                    {
                        // Reached only when slot 0 did not match, so the speaker is the NPC in
                        // slot 1. Example: {"A", "B"} with speaker "B" loads B's sprite here.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Duo_2 = lSprite;
                        // With slot 1 speaking, the label is "Duo_2". The label is one-based while
                        // the array index is zero-based.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Duo_2";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Duo_2 = IsLargeSpeaker(aSceneSpeaker);

                        // Slot 0 is placed after the speaker slot is written. The two writes touch
                        // different fields, so swapping their order would not change the slot
                        // contents, only the order of the outfit checks.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Duo_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Duo_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Duo_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else
                    {
                        //no one is speaking - sometimes done on purpose
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Duo_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Duo_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Duo_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // After both helper calls lSprite is still null. The method therefore
                        // returns true here only if aSceneSpeaker is "NARRATOR" or empty. A
                        // misspelled speaker name also lands in this branch and is logged as an
                        // error after the switch, because Duo is not None.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Duo_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Duo_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Duo_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }

                    // Duo reads exactly two entries of aSpritesLayoutNpcs; any extra entries are
                    // ignored.
                    break;
                }
            // Trio maps indexes 0, 1 and 2 of aSpritesLayoutNpcs to the Trio_1, Trio_2 and Trio_3
            // fields. Each branch writes one speaker slot and places the other two.
            case NGameConstants.EEventLayoutType.Trio:
                {
                    // Example: {"A", "B", "C"} with speaker "A" takes this branch. Trio_1 gets A's
                    // loaded sprite and label "Trio_1", and B and C go to the helper.
                    if (aSpritesLayoutNpcs[0] == aSceneSpeaker)
                    {
                        // The load is repeated in every speaker branch rather than done once
                        // before the switch. As a result no Resources lookup happens at all when
                        // the speaker matches no slot or the layout is None.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_1 = lSprite;
                        // Only this branch of the Trio case sets the label to "Trio_1"; the label
                        // always names the slot that received lSprite.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Trio_1";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_1 = IsLargeSpeaker(aSceneSpeaker);

                        // Slot 1 is placed with its own outfit index. CheckForcedOutfitForNpc is
                        // called inside the argument list, after the previous-scene sprite has
                        // been read, because C# evaluates arguments left to right.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Trio_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Slot 2 gets the same treatment. The two helper calls write different
                        // fields and read different previous-scene fields, so their order matters
                        // only for the sequence in which the outfit checks see
                        // rProcessWithoutErrors.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Trio_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[1] == aSceneSpeaker)
                    {
                        // Reached when slot 0 differs from the speaker and slot 1 matches.
                        // Example: {"A", "B", "C"} with speaker "B" puts B's sprite into Trio_2.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_2 = lSprite;
                        // The label names the middle slot, matching the Trio_2 fields written on
                        // the lines around it.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Trio_2";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_2 = IsLargeSpeaker(aSceneSpeaker);

                        // Slot 0 is placed from aSpritesLayoutNpcs[0] with Trio_1's previous-scene
                        // sprite. The slot index and the field suffix always move together, so
                        // index 0 never reads Trio_2's history.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Trio_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Slot 2 is the last non-speaker in this branch. Two helper calls plus the
                        // speaker's own lookup make three outfit checks in total for the row.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Trio_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[2] == aSceneSpeaker)
                    {
                        // Only reached after slots 0 and 1 failed to match. If
                        // aSpritesLayoutNpcs[2] also repeats a name from an earlier slot, this
                        // branch is never taken for that name.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_3 = lSprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Trio_3";
                        // The Trio_3 size flag follows the speaker. The flags of the other two
                        // slots are left to the helper calls below.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_3 = IsLargeSpeaker(aSceneSpeaker);

                        // Slot 0 is placed before slot 1 here, keeping the ascending index order
                        // used throughout the method.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Trio_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // With slot 2 speaking, slots 0 and 1 are the two non-speakers, each given
                        // its own previous-scene field.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Trio_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else
                    {
                        //no one is speaking - sometimes done on purpose
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Trio_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // All three slots go through the helper, and each makes its own outfit
                        // check, for four checks counting the one at the top of the method.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Trio_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // After this call lSprite is still null. The check after the switch passes
                        // only for "NARRATOR" or an empty speaker and logs every other name.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Trio_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Trio_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Trio_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }

                    // Trio reads exactly three names. A two-entry array throws when a branch first
                    // reads index 2: at the slot 2 test when neither slot 0 nor slot 1 matches, or
                    // inside the slot 0 and slot 1 speaker branches when they place that slot.
                    break;
                }
            // Quartet maps indexes 0 to 3 of aSpritesLayoutNpcs to the Quartet_1 to Quartet_4
            // fields. One slot at most takes the speaker sprite, and the others go through the
            // helper.
            case NGameConstants.EEventLayoutType.Quartet:
                {
                    // Example: {"A", "B", "C", "D"} with speaker "A" lands here. Quartet_1 gets
                    // A's sprite and label "Quartet_1", and B, C and D are placed as non-speakers.
                    if (aSpritesLayoutNpcs[0] == aSceneSpeaker)
                    {
                        // lSprite is assigned only inside the speaker branches, so after the
                        // switch it holds the sprite of whichever slot matched first.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_1 = lSprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Quartet_1";
                        // Written even when the sprite is null, so a failed load still leaves a
                        // size flag for the slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_1 = IsLargeSpeaker(aSceneSpeaker);

                        // The first of three non-speaker calls. Each reads the previous scene's
                        // field with the same suffix as the one it writes.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 goes to Quartet_3. The offset between the array index and the
                        // field suffix is always one.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // The last non-speaker for this branch. With slot 0 speaking, the row runs
                        // four outfit checks: the speaker's plus one for each of the three other
                        // slots.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_4, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_4,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_4 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[1] == aSceneSpeaker)
                    {
                        // Reached when slot 1 matches and slot 0 does not. Example: {"A", "B",
                        // "C", "D"} with speaker "B" fills Quartet_2 here.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_2 = lSprite;
                        // The label "Quartet_2" pairs with the Quartet_2 fields of this branch,
                        // not with array index 2.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Quartet_2";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_2 = IsLargeSpeaker(aSceneSpeaker);

                        // Slot 0 sits before the speaker slot and is placed first; the remaining
                        // slots follow in index order.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Slot 2 is placed with an outfit index looked up for
                        // aSpritesLayoutNpcs[2], independent of the speaker's own outfit from the
                        // top of the method.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Slot 3 completes the layout. Every Quartet slot is now written either by
                        // the speaker branch or by the helper.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_4, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_4,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_4 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[2] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "C" reaches this branch after
                        // slots 0 and 1 fail to match, and C's sprite goes to Quartet_3.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_3 = lSprite;
                        // Sets the label to the third slot. Any earlier WhoSpeaksSprite value on
                        // this scene is overwritten.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Quartet_3";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_3 = IsLargeSpeaker(aSceneSpeaker);

                        // Slots 0, 1 and 3 are placed in that order, skipping the speaking index
                        // 2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Slot 3 is the only non-speaker after the speaker slot, and it reads
                        // Quartet_4 from the previous scene.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_4, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_4,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_4 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[3] == aSceneSpeaker)
                    {
                        // The last speaker test in Quartet. A speaker matching none of the four
                        // slots falls through to the no-speaker branch below.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_4 = lSprite;
                        // Label for the fourth slot; this is the highest Quartet suffix.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Quartet_4";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_4 = IsLargeSpeaker(aSceneSpeaker);

                        // With slot 3 speaking, slots 0 to 2 are all placed as non-speakers, each
                        // with its own previous-scene field and outfit check.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Slot 2 is the final non-speaker here. The speaker slot Quartet_4 was
                        // already written above.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else
                    {
                        //no one is speaking - sometimes done on purpose
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // In the no-speaker branch the helper runs for all four slots, each with
                        // its own outfit lookup, five checks in total including the speaker's.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // lSprite is still null after the last call, so the row passes only when
                        // aSceneSpeaker is "NARRATOR" or empty.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Quartet_4, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Quartet_4,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Quartet_4 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }

                    // Quartet reads four names. A shorter array throws when a branch first reaches
                    // the missing index, which can happen inside a speaker branch as well as in
                    // the tests.
                    break;
                }
            // Team1to2 puts slot 0 alone on side T1 and slots 1 and 2 on side T2: index 0 maps to
            // T1_1, 1 to T2_1 and 2 to T2_2. The field suffix names the side and position, and the
            // array index only gives the order.
            case NGameConstants.EEventLayoutType.Team1to2:
                {
                    // Example: {"A", "B", "C"} with speaker "A" sets T1_1 to A's sprite and the
                    // label "Team1to2_T1_1", then places B in T2_1 and C in T2_2.
                    if (aSpritesLayoutNpcs[0] == aSceneSpeaker)
                    {
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        // The single T1 slot receives the speaker. In this layout it is the only
                        // slot on that side.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T1_1 = lSprite;
                        // The label carries the layout name as well as the side and position,
                        // unlike the Solo to Quartet labels, which only carry the layout and a
                        // number.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team1to2_T1_1";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T1_1 = IsLargeSpeaker(aSceneSpeaker);

                        // aSpritesLayoutNpcs[1] goes to T2_1, the first slot on the other side,
                        // with T2_1's own previous-scene sprite.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to2_T2_1 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // aSpritesLayoutNpcs[2] goes to T2_2. Both T2 slots are now written by the
                        // helper.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to2_T2_2 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[1] == aSceneSpeaker)
                    {
                        // Reached when the speaker is the NPC at index 1. Example: {"A", "B", "C"}
                        // with speaker "B" puts B's sprite into T2_1.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T2_1 = lSprite;
                        // The label names the T2_1 slot because index 1 maps there in this layout,
                        // not to a T1 slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team1to2_T2_1";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T2_1 = IsLargeSpeaker(aSceneSpeaker);

                        // The lone T1 slot is placed from index 0 even though the speaker is on
                        // the other side.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to2_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // The other T2 slot, index 2, is placed so both slots on side T2 are
                        // filled for the scene.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to2_T2_2 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[2] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C"} with speaker "C" reaches here and fills T2_2.
                        // This is the last speaker test in this layout.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T2_2 = lSprite;
                        // The label matches the T2_2 fields written in this branch.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team1to2_T2_2";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T2_2 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0 goes to T1_1, with the previous-scene sprite read from T1_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to2_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 goes to T2_1. The two helper calls in this branch cover the
                        // other two slots of the layout.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to2_T2_1 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else
                    {
                        //no one is speaking - sometimes done on purpose
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to2_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // All three slots are placed in index order; T2_1 takes index 1 with its
                        // own outfit lookup.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to2_T2_1 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // After the last slot, lSprite is still null, so only "NARRATOR" or an
                        // empty speaker lets the row pass.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to2_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to2_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to2_T2_2 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }

                    // Team1to2 reads three names; a fourth entry, if present, is ignored.
                    break;
                }
            // Team2to1 is the mirror layout, with two NPCs on side T1 and one on T2: index 0 maps
            // to T1_1, 1 to T1_2 and 2 to T2_1.
            case NGameConstants.EEventLayoutType.Team2to1:
                {
                    // Example: {"A", "B", "C"} with speaker "A" fills T1_1 with A's sprite, places
                    // B in T1_2 and places C alone in T2_1.
                    if (aSpritesLayoutNpcs[0] == aSceneSpeaker)
                    {
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        // The speaker sprite goes to T1_1, the first slot on the two-NPC side.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T1_1 = lSprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team2to1_T1_1";
                        // The size flag is set for T1_1 only; the flags of the other slots come
                        // from the helper.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T1_1 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 1 stays on side T1 in this layout, so it goes to T1_2, unlike
                        // Team1to2 where index 1 goes to T2_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to1_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 is the only NPC on side T2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to1_T2_1 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[1] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C"} with speaker "B" reaches here, and B's sprite
                        // goes to T1_2.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T1_2 = lSprite;
                        // The label names the second slot on side T1.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team2to1_T1_2";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T1_2 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0 is placed in T1_1, reading the previous scene's T1_1 sprite.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to1_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 is placed in T2_1, the lone slot of side T2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to1_T2_1 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[2] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C"} with speaker "C" reaches here after both T1
                        // tests fail, and C's sprite fills T2_1.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T2_1 = lSprite;
                        // The label names the lone T2 slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team2to1_T2_1";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T2_1 = IsLargeSpeaker(aSceneSpeaker);

                        // Both T1 slots are non-speakers in this branch; index 0 is placed first.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to1_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 is placed in T1_2, completing side T1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to1_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else
                    {
                        //no one is speaking - sometimes done on purpose
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to1_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 goes to T1_2 with its own outfit lookup.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to1_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // After the T2_1 placement no slot holds lSprite, so a named speaker other
                        // than "NARRATOR" fails the check below.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to1_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to1_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to1_T2_1 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }

                    // Team2to1 reads exactly three names.
                    break;
                }
            // Team2to2 has two NPCs per side: index 0 maps to T1_1, 1 to T1_2, 2 to T2_1 and 3 to
            // T2_2.
            case NGameConstants.EEventLayoutType.Team2to2:
                {
                    // Example: {"A", "B", "C", "D"} with speaker "A" fills T1_1, then places B in
                    // T1_2, C in T2_1 and D in T2_2.
                    if (aSpritesLayoutNpcs[0] == aSceneSpeaker)
                    {
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_1 = lSprite;
                        // The label gives the slot that received the speaker sprite, here the
                        // first slot on side T1.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team2to2_T1_1";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_1 = IsLargeSpeaker(aSceneSpeaker);

                        // The partner on the speaker's own side is placed first.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 starts side T2 and goes to T2_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T2_1 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 goes to T2_2. This is the fourth array entry read, so the array
                        // must have four names.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T2_2 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[1] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "B" puts B's sprite into
                        // T1_2.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_2 = lSprite;
                        // Label for the second slot on side T1.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team2to2_T1_2";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_2 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0 is placed in T1_1, the speaker's partner on side T1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 goes to T2_1, with the previous-scene sprite read from T2_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T2_1 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 goes to T2_2, finishing side T2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T2_2 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[2] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "C" fills T2_1, the first
                        // slot on side T2.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_1 = lSprite;
                        // The label moves to side T2 for indexes 2 and 3 of this layout.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team2to2_T2_1";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_1 = IsLargeSpeaker(aSceneSpeaker);

                        // Both T1 slots become non-speakers here; index 0 is placed first.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 is placed in T1_2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3, the speaker's partner on side T2, is placed last.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T2_2 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[3] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "D" fills T2_2. This is the
                        // final speaker test before the no-speaker branch.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_2 = lSprite;
                        // Label for the second slot on side T2.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team2to2_T2_2";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_2 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0 goes to T1_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 goes to T1_2, completing side T1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 goes to T2_1, the speaker's partner on side T2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T2_1 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else
                    {
                        //no one is speaking - sometimes done on purpose
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 is placed in T1_2 with its own outfit check.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 is placed in T2_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T2_1 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 is placed in T2_2. After the fourth call lSprite is still null,
                        // so only "NARRATOR" or an empty speaker passes.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team2to2_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team2to2_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team2to2_T2_2 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }

                    // Team2to2 reads four names.
                    break;
                }
            // Team1to3 has one NPC on side T1 and three on T2: index 0 maps to T1_1, and 1, 2 and
            // 3 map to T2_1, T2_2 and T2_3.
            case NGameConstants.EEventLayoutType.Team1to3:
                {
                    // Example: {"A", "B", "C", "D"} with speaker "A" fills T1_1 and places B, C
                    // and D across the three T2 slots.
                    if (aSpritesLayoutNpcs[0] == aSceneSpeaker)
                    {
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        // The lone T1 slot receives the speaker sprite.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T1_1 = lSprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team1to3_T1_1";
                        // The size flag is set only on the speaker's slot in this branch.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T1_1 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 1 is placed in T2_1, the first of three T2 slots.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_1 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 is placed in T2_2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_2 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 is placed in T2_3. This suffix exists only in this layout.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_3 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[1] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "B" puts B's sprite into
                        // T2_1.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_1 = lSprite;
                        // The label names the first T2 slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team1to3_T2_1";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_1 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0, the lone T1 NPC, is placed as a non-speaker.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 is placed in T2_2, next to the speaker on side T2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_2 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 is placed in T2_3, completing side T2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_3 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[2] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "C" fills T2_2, the middle
                        // slot on side T2.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_2 = lSprite;
                        // The label names the middle T2 slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team1to3_T2_2";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_2 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0 is placed in T1_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 is placed in T2_1, reading T2_1 from the previous scene.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_1 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 is placed in T2_3; index 2 is skipped because it holds the
                        // speaker.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_3 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[3] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "D" fills T2_3. This is the
                        // last speaker test of the layout.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_3 = lSprite;
                        // The label names the third T2 slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team1to3_T2_3";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_3 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0 is placed in T1_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 is placed in T2_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_1 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 is placed in T2_2. All three T2 slots are now covered.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_2 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else
                    {
                        //no one is speaking - sometimes done on purpose
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 goes to T2_1 with its own outfit check.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_1 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 goes to T2_2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_2 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 goes to T2_3. After this fourth helper call lSprite is still
                        // null, so only "NARRATOR" or an empty speaker passes.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team1to3_T2_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team1to3_T2_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team1to3_T2_3 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }

                    // Team1to3 reads four names.
                    break;
                }
            // Team3to1 mirrors Team1to3: index 0, 1 and 2 map to T1_1, T1_2 and T1_3, and index 3
            // maps to T2_1, the lone NPC on side T2.
            case NGameConstants.EEventLayoutType.Team3to1:
                {
                    // Example: {"A", "B", "C", "D"} with speaker "A" fills T1_1, places B and C in
                    // T1_2 and T1_3, and places D in T2_1.
                    if (aSpritesLayoutNpcs[0] == aSceneSpeaker)
                    {
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        // The speaker sprite goes to the first of three T1 slots.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_1 = lSprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team3to1_T1_1";
                        // The size flag for T1_1 follows the speaker's name.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_1 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 1 stays on side T1 and goes to T1_2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 goes to T1_3. This suffix exists only in this layout.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 is the only NPC on side T2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T2_1 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[1] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "B" puts B's sprite into
                        // T1_2.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_2 = lSprite;
                        // The label names the middle T1 slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team3to1_T1_2";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_2 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0 is placed in T1_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 is placed in T1_3, completing side T1 around the speaker.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 is placed in T2_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T2_1 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[2] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "C" fills T1_3.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_3 = lSprite;
                        // The label names the third T1 slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team3to1_T1_3";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_3 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0 is placed in T1_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 is placed in T1_2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 is placed in T2_1, reading T2_1 from the previous scene.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T2_1 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else if (aSpritesLayoutNpcs[3] == aSceneSpeaker)
                    {
                        // Example: {"A", "B", "C", "D"} with speaker "D" fills T2_1, the lone slot
                        // on side T2.
                        lSprite = Resources.Load(lNpcName, typeof(Sprite)) as Sprite;
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T2_1 = lSprite;
                        // The label names the single T2 slot.
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].WhoSpeaksSprite = "Team3to1_T2_1";
                        aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T2_1 = IsLargeSpeaker(aSceneSpeaker);

                        // Index 0 is placed in T1_1.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 is placed in T1_2.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 is placed in T1_3. All three T1 slots are non-speakers in this
                        // branch.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }
                    else
                    {
                        //no one is speaking - sometimes done on purpose
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_1 : null),
                            aSpritesLayoutNpcs[0], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[0], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 1 goes to T1_2 with its own outfit check.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_2, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_2,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_2 : null),
                            aSpritesLayoutNpcs[1], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[1], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 2 goes to T1_3.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T1_3, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T1_3,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T1_3 : null),
                            aSpritesLayoutNpcs[2], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[2], aEventLocation, aEventName, ref rProcessWithoutErrors));
                        // Index 3 goes to T2_1. lSprite is still null afterwards, so a named
                        // speaker fails the check below.
                        PlaceNpcSpriteForNonSpeaker(
                            ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].Illustration_NPC_Team3to1_T2_1, ref aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex].IsLarge_Illustration_NPC_Team3to1_T2_1,
                            ((aEventSceneIndex - 1 > 0) ? aEventManager.Events[aEventIndex].EventScenes[aEventSceneIndex - 1].Illustration_NPC_Team3to1_T2_1 : null),
                            aSpritesLayoutNpcs[3], CheckForcedOutfitForNpc(aForcedOutfits, aSpritesLayoutNpcs[3], aEventLocation, aEventName, ref rProcessWithoutErrors));
                    }

                    // Team3to1 reads four names.
                    break;
                }
            // default shares the None section. Any EEventLayoutType value without its own case
            // leaves every slot, WhoSpeaksSprite and lSprite untouched.
            default:
            // No slot is written and no outfit check beyond the speaker's first one runs.
            case NGameConstants.EEventLayoutType.None:
                {
                    // lSprite stays null here, so the result depends only on the speaker name in
                    // the check below.
                    break;
                }

        }

        // A null lSprite fails the row only for a named speaker: "NARRATOR" and the empty string
        // pass without any sprite. A null aSceneSpeaker differs from both and therefore fails.
        // Example: speaker "NARRATOR" in a Duo with no matching slot returns true, while a speaker
        // found in a slot whose path has no Sprite asset returns false.
        if(aSceneSpeaker != "NARRATOR" && aSceneSpeaker != string.Empty && lSprite == null)
        {
            // With layout None or any layout without a case, the row still returns false but
            // nothing is logged, so a named speaker in a scene with no NPC slots fails silently.
            if (aSceneLayout != NGameConstants.EEventLayoutType.None)
            {
                // The message joins the speaker's resource path, the event name and aFileRow[2],
                // so it shows which path failed for which row. A row with fewer than three entries
                // throws here instead of logging.
                Debug.LogError("ERROR! Invalid NPC or mood : "+ lNpcName + " -> " + aEventName + ": " + aFileRow[2]);
            }

            // This false reports only the speaker's sprite. rProcessWithoutErrors is not written
            // by this method itself and only passes through the outfit checks. Slots already
            // placed in the switch stay in the scene.
            return false;
        }        


        // Reached when the speaker's sprite loaded, or when the speaker is "NARRATOR" or empty.
        // The outcome of the non-speaker placements is not checked here.
        return true; // all good
    }

}
