/*
 * Holds the authored data for one narrative event and can deep-copy it, and merges mod
 * secret-ending conditions into the list the manager reads at runtime. CEventFlow stores
 * event-level settings, tags, branch scene indexes, restrictions, love gains, continuity data and
 * tag rules, plus an array of CEventScene entries that carry the layout, sprite slots, speaker,
 * localized text and flags for each step. The CEventFlow copy constructor rebuilds the scene
 * objects, text dictionaries, restriction objects and string arrays, so the copy can be edited
 * without changing the source's scenes, dictionaries or arrays. UseModEndings either points
 * SecretEndingsConditionsToUseRuntime at the vanilla SecretEndingsConditions array or builds a
 * combined array with mod entries appended. It then shifts each mod entry's indexes past
 * LastVanillaEvent, and IsIndexModEvent and IsIndexModEnding rely on the same vanilla/mod
 * boundaries.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class EventManager : MonoBehaviour
{
    [System.Serializable]
    public partial class CEventFlow
    {
        /// <summary>
        /// Unity serializes CEventFlow inline because it is marked Serializable; the fields marked
        /// HideInInspector are still serialized but do not appear in the default inspector.
        /// </summary>
        public string EventName;
        [HideInInspector]
        public NGameConstants.ESchoolLocation Location = NGameConstants.ESchoolLocation.None;

        public NGameConstants.EEventType EventType;

        /// <summary>
        /// The two stat fields are kept per event, one for each option, and the copy constructor
        /// carries both over.
        /// </summary>
        [HideInInspector]
        public NGameConstants.EStat StatRequired_Option1;
        [HideInInspector]
        public NGameConstants.EStat StatRequired_Option2;

        /// <summary>
        /// The three tag arrays may be null; the copy constructor clones each one only when it is
        /// non-null and otherwise leaves the copy's array null.
        /// </summary>
        [HideInInspector]
        public string[] TopicTags;
        [HideInInspector]
        public string[] ArgumentTags;
        [HideInInspector]
        public string[] CharacterTags;

        [System.Serializable]
        public partial class CEventScene
        {
            /// <summary>
            /// Holds the data for one step of the event; the copy constructor reads every field
            /// shown here except, for each scene, the data it receives through the Text and
            /// TextOption2 dictionaries, which it rebuilds.
            /// </summary>
            public NGameConstants.EEventLayoutType SceneLayout;

            public Sprite Illustration_BG;
            public Sprite Illustration_FG;
            /// <summary>
            /// From here on, every NPC sprite slot is paired with an IsLarge flag of the same
            /// suffix, and the copy constructor copies the sprite and its flag in two separate
            /// blocks, so a new slot must be added to both.
            /// </summary>
            [HideInInspector]
            public Sprite Illustration_Player;
            [HideInInspector]
            public Sprite Illustration_NPC_Solo_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Solo_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Duo_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Duo_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Duo_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Duo_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Trio_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Trio_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Trio_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Trio_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Trio_3;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Trio_3;
            [HideInInspector]
            public Sprite Illustration_NPC_Quartet_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Quartet_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Quartet_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Quartet_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Quartet_3;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Quartet_3;
            [HideInInspector]
            public Sprite Illustration_NPC_Quartet_4;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Quartet_4;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to2_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to2_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to2_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to2_T2_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to2_T2_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to2_T2_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to1_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to1_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to1_T1_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to1_T1_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to1_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to1_T2_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to2_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to2_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to2_T1_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to2_T1_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to2_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to2_T2_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team2to2_T2_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team2to2_T2_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to3_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to3_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to3_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to3_T2_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to3_T2_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to3_T2_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team1to3_T2_3;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team1to3_T2_3;
            [HideInInspector]
            public Sprite Illustration_NPC_Team3to1_T1_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team3to1_T1_1;
            [HideInInspector]
            public Sprite Illustration_NPC_Team3to1_T1_2;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team3to1_T1_2;
            [HideInInspector]
            public Sprite Illustration_NPC_Team3to1_T1_3;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team3to1_T1_3;
            [HideInInspector]
            public Sprite Illustration_NPC_Team3to1_T2_1;
            [HideInInspector]
            public bool IsLarge_Illustration_NPC_Team3to1_T2_1;

            /// <summary>
            /// WhoSpeaksNPC is visible in the inspector and WhoSpeaksSprite is hidden, but both are
            /// copied by the copy constructor.
            /// </summary>
            public string WhoSpeaksNPC;
            [HideInInspector]
            public string WhoSpeaksSprite;

            /// <summary>
            /// May be null; the copy constructor clones it only when it is non-null.
            /// </summary>
            public string[] ForcedOutfitForCharacters;
            public bool HasForcedLocation;

            /// <summary>
            /// The copy constructor enumerates this dictionary without a null check, so every scene
            /// must have a non-null Text before it is copied.
            /// </summary>
            [HideInInspector]
            public NGameConstants.TextLangDictionary Text;

            public bool IsOptionScene;
            /// <summary>
            /// The copy constructor rebuilds this dictionary for every scene, including scenes
            /// where IsOptionScene is false, so it also must be non-null.
            /// </summary>
            [HideInInspector]
            public NGameConstants.TextLangDictionary TextOption2;

            public bool IsFinalScene;

            public string SfxId;
        }

        /// <summary>
        /// The copy constructor reads its Length directly, so a flow must have a non-null scene
        /// array before it is copied; an empty array gives a copy with zero scenes.
        /// </summary>
        public CEventScene[] EventScenes;

        /// <summary>
        /// All four branch indexes start at 9999 unless they are assigned or copied from another
        /// flow.
        /// </summary>
        [HideInInspector]
        public int IndexSceneOfOption1Success = 9999;
        [HideInInspector]
        public int IndexSceneOfOption1Failure = 9999;
        [HideInInspector]
        public int IndexSceneOfOption2Success = 9999;
        [HideInInspector]
        public int IndexSceneOfOption2Failure = 9999;

        /// <summary>
        /// Copied only when non-null and non-empty; each element is rebuilt through the
        /// CEventRestriction constructor.
        /// </summary>
        [HideInInspector]
        public CEventRestriction[] EventRestrictions;

        /// <summary>
        /// The four love arrays follow one rule when copied: a null or empty source leaves the
        /// copy's field null rather than empty.
        /// </summary>
        [HideInInspector]
        public string[] Option1Success_Loves;
        [HideInInspector]
        public string[] Option1Failure_Loves;
        [HideInInspector]
        public string[] Option2Success_Loves;
        [HideInInspector]
        public string[] Option2Failure_Loves;

        /// <summary>
        /// Copied only when the source is non-null and its Initialized flag is set; otherwise the
        /// copy keeps null.
        /// </summary>
        [HideInInspector]
        public CEventContinuity ContinuityData;

        /// <summary>
        /// The eight rule-tag arrays use the same copy rule as the love arrays: null or empty in
        /// the source means null in the copy.
        /// </summary>
        [HideInInspector]
        public string[] Option1Success_RuleNoMoreTags;
        [HideInInspector]
        public string[] Option1Failure_RuleNoMoreTags;
        [HideInInspector]
        public string[] Option2Success_RuleNoMoreTags;
        [HideInInspector]
        public string[] Option2Failure_RuleNoMoreTags;
        [HideInInspector]
        public string[] Option1Success_RuleMoreTags;
        [HideInInspector]
        public string[] Option1Failure_RuleMoreTags;
        [HideInInspector]
        public string[] Option2Success_RuleMoreTags;
        [HideInInspector]
        public string[] Option2Failure_RuleMoreTags;

        //-Copy Constructor----

        public CEventFlow()
        {
        }

        /// <summary>
        /// Builds a field-by-field copy of aCloner. Scenes, text dictionaries, restriction objects,
        /// continuity data and string arrays get new instances, while Sprite references and strings
        /// are shared with the source. aCloner, its EventScenes array and each scene's Text and
        /// TextOption2 must be non-null, or a NullReferenceException is thrown partway through.
        /// </summary>
        public CEventFlow(CEventFlow aCloner)
        {
            EventName = aCloner.EventName;
            EventType = aCloner.EventType;

            Location = aCloner.Location;

            // The copy gets an array of the same length and in the same order as the source, so
            // positions in the copy match positions in the source.
            EventScenes = new CEventScene[aCloner.EventScenes.Length];
            for(int lScene = 0; lScene < aCloner.EventScenes.Length; lScene++)
            {
                // A new CEventScene is created for each position, so changing a scene of the copy
                // leaves the source's scene object untouched.
                EventScenes[lScene] = new CEventScene();
                EventScenes[lScene].SceneLayout = aCloner.EventScenes[lScene].SceneLayout;
                // Sprite fields are reference assignments, so the copy and the source point at the
                // same Sprite assets.
                EventScenes[lScene].Illustration_BG = aCloner.EventScenes[lScene].Illustration_BG;
                EventScenes[lScene].Illustration_FG = aCloner.EventScenes[lScene].Illustration_FG;
                EventScenes[lScene].Illustration_Player = aCloner.EventScenes[lScene].Illustration_Player;
                EventScenes[lScene].Illustration_NPC_Solo_1 = aCloner.EventScenes[lScene].Illustration_NPC_Solo_1;
                EventScenes[lScene].Illustration_NPC_Duo_1 = aCloner.EventScenes[lScene].Illustration_NPC_Duo_1;
                EventScenes[lScene].Illustration_NPC_Duo_2 = aCloner.EventScenes[lScene].Illustration_NPC_Duo_2;
                EventScenes[lScene].Illustration_NPC_Trio_1 = aCloner.EventScenes[lScene].Illustration_NPC_Trio_1;
                EventScenes[lScene].Illustration_NPC_Trio_2 = aCloner.EventScenes[lScene].Illustration_NPC_Trio_2;
                EventScenes[lScene].Illustration_NPC_Trio_3 = aCloner.EventScenes[lScene].Illustration_NPC_Trio_3;
                EventScenes[lScene].Illustration_NPC_Quartet_1 = aCloner.EventScenes[lScene].Illustration_NPC_Quartet_1;
                EventScenes[lScene].Illustration_NPC_Quartet_2 = aCloner.EventScenes[lScene].Illustration_NPC_Quartet_2;
                EventScenes[lScene].Illustration_NPC_Quartet_3 = aCloner.EventScenes[lScene].Illustration_NPC_Quartet_3;
                EventScenes[lScene].Illustration_NPC_Quartet_4 = aCloner.EventScenes[lScene].Illustration_NPC_Quartet_4;
                EventScenes[lScene].Illustration_NPC_Team1to2_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to2_T1_1;
                EventScenes[lScene].Illustration_NPC_Team1to2_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to2_T2_1;
                EventScenes[lScene].Illustration_NPC_Team1to2_T2_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to2_T2_2;
                EventScenes[lScene].Illustration_NPC_Team2to1_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to1_T1_1;
                EventScenes[lScene].Illustration_NPC_Team2to1_T1_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to1_T1_2;
                EventScenes[lScene].Illustration_NPC_Team2to1_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to1_T2_1;
                EventScenes[lScene].Illustration_NPC_Team2to2_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to2_T1_1;
                EventScenes[lScene].Illustration_NPC_Team2to2_T1_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to2_T1_2;
                EventScenes[lScene].Illustration_NPC_Team2to2_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to2_T2_1;
                EventScenes[lScene].Illustration_NPC_Team2to2_T2_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team2to2_T2_2;
                EventScenes[lScene].Illustration_NPC_Team1to3_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to3_T1_1;
                EventScenes[lScene].Illustration_NPC_Team1to3_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to3_T2_1;
                EventScenes[lScene].Illustration_NPC_Team1to3_T2_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to3_T2_2;
                EventScenes[lScene].Illustration_NPC_Team1to3_T2_3 = aCloner.EventScenes[lScene].Illustration_NPC_Team1to3_T2_3;
                EventScenes[lScene].Illustration_NPC_Team3to1_T1_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team3to1_T1_1;
                EventScenes[lScene].Illustration_NPC_Team3to1_T1_2 = aCloner.EventScenes[lScene].Illustration_NPC_Team3to1_T1_2;
                EventScenes[lScene].Illustration_NPC_Team3to1_T1_3 = aCloner.EventScenes[lScene].Illustration_NPC_Team3to1_T1_3;
                EventScenes[lScene].Illustration_NPC_Team3to1_T2_1 = aCloner.EventScenes[lScene].Illustration_NPC_Team3to1_T2_1;

                //Large Sprites...
                EventScenes[lScene].IsLarge_Illustration_NPC_Solo_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Solo_1;
                // Each IsLarge flag is a bool value copy that matches the sprite slot with the
                // same suffix.
                EventScenes[lScene].IsLarge_Illustration_NPC_Duo_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Duo_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Duo_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Duo_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Trio_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Trio_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Trio_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Trio_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Trio_3 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Trio_3;
                EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_3 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_3;
                EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_4 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Quartet_4;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T2_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T2_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to2_T2_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T1_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T1_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to1_T2_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T1_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T1_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T2_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T2_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team2to2_T2_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_3 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team1to3_T2_3;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_1;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_2 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_2;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_3 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T1_3;
                EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T2_1 = aCloner.EventScenes[lScene].IsLarge_Illustration_NPC_Team3to1_T2_1;
                //--

                EventScenes[lScene].WhoSpeaksNPC = aCloner.EventScenes[lScene].WhoSpeaksNPC;
                // Both speaker fields are strings, so assigning them shares immutable values and
                // leaves no shared mutable state.
                EventScenes[lScene].WhoSpeaksSprite = aCloner.EventScenes[lScene].WhoSpeaksSprite;

                //Text...
                EventScenes[lScene].Text = new NGameConstants.TextLangDictionary();
                // Copies each language entry into a fresh TextLangDictionary; for example, a
                // source with two languages gives a new dictionary holding the same two keys and
                // strings, and changing one string in the copy leaves the source unchanged.
                foreach (KeyValuePair<NGameConstants.ELanguage, string> kvp in aCloner.EventScenes[lScene].Text)
                {
                    // Add is safe from duplicate-key errors here because the keys come from a
                    // single source dictionary and the target starts empty.
                    EventScenes[lScene].Text.Add(kvp.Key, kvp.Value);
                }

                //Is Option Scene
                EventScenes[lScene].IsOptionScene = aCloner.EventScenes[lScene].IsOptionScene;

                //Text Option 2...
                EventScenes[lScene].TextOption2 = new NGameConstants.TextLangDictionary();
                // Built in the same way as Text; because there is no null check, a scene whose
                // TextOption2 was never created stops the copy.
                foreach (KeyValuePair<NGameConstants.ELanguage, string> kvp in aCloner.EventScenes[lScene].TextOption2)
                {
                    EventScenes[lScene].TextOption2.Add(kvp.Key, kvp.Value);
                }

                //Is Final Scene
                EventScenes[lScene].IsFinalScene = aCloner.EventScenes[lScene].IsFinalScene;

                //Outfits...
                EventScenes[lScene].HasForcedLocation = aCloner.EventScenes[lScene].HasForcedLocation;
                // A null outfit array stays null in the copy; a non-null one is cloned, so the
                // arrays are separate but the strings inside are shared.
                if(aCloner.EventScenes[lScene].ForcedOutfitForCharacters != null)
                {
                    // Array.Clone returns object, hence the cast back to string[].
                    EventScenes[lScene].ForcedOutfitForCharacters = (string[])aCloner.EventScenes[lScene].ForcedOutfitForCharacters.Clone();
                }

                //Sound Effect...
                EventScenes[lScene].SfxId = aCloner.EventScenes[lScene].SfxId;
            }

            // The branch indexes are copied unchanged; this keeps them lined up with the copied
            // scenes only because EventScenes keeps the source's order and length.
            IndexSceneOfOption1Success = aCloner.IndexSceneOfOption1Success;
            IndexSceneOfOption1Failure = aCloner.IndexSceneOfOption1Failure;
            IndexSceneOfOption2Success = aCloner.IndexSceneOfOption2Success;
            IndexSceneOfOption2Failure = aCloner.IndexSceneOfOption2Failure;

            // Enum values copy by value.
            StatRequired_Option1 = aCloner.StatRequired_Option1;
            StatRequired_Option2 = aCloner.StatRequired_Option2;

            //Tags
            if (aCloner.TopicTags != null)
            {
                // Clone makes a separate array of the same length, so adding or replacing a tag in
                // the copy does not affect the source.
                TopicTags = (string[])aCloner.TopicTags.Clone();
            }
            if (aCloner.ArgumentTags != null)
            {
                ArgumentTags = (string[])aCloner.ArgumentTags.Clone();
            }
            if (aCloner.CharacterTags != null)
            {
                CharacterTags = (string[])aCloner.CharacterTags.Clone();
            }

            //Rules...
            if (aCloner.EventRestrictions != null && aCloner.EventRestrictions.Length > 0)
            {
                // A null or empty source leaves EventRestrictions null in the copy.
                EventRestrictions = new CEventRestriction[aCloner.EventRestrictions.Length];
                for (int iRestr = 0; iRestr < aCloner.EventRestrictions.Length; iRestr++)
                {
                    // Each restriction is rebuilt from its type, flag and data through the
                    // constructor, rather than sharing the source element object.
                    EventRestrictions[iRestr] = new CEventRestriction(aCloner.EventRestrictions[iRestr].RestrictionType, aCloner.EventRestrictions[iRestr].TrueOrFalse, aCloner.EventRestrictions[iRestr].RestrictionData);
                }
            }

            //Gains...
            if (aCloner.Option1Success_Loves != null && aCloner.Option1Success_Loves.Length > 0)
            {
                // A copy by hand; for example, a source of three names gives a new array of length
                // three holding the same three strings, while a zero-length source leaves this
                // field null.
                Option1Success_Loves = new string[aCloner.Option1Success_Loves.Length];
                for (int iEf = 0; iEf < aCloner.Option1Success_Loves.Length; iEf++)
                {
                    Option1Success_Loves[iEf] = aCloner.Option1Success_Loves[iEf];
                }
            }
            // Same rule as the option-1 success gains: null or empty in the source means null
            // here.
            if (aCloner.Option1Failure_Loves != null && aCloner.Option1Failure_Loves.Length > 0)
            {
                Option1Failure_Loves = new string[aCloner.Option1Failure_Loves.Length];
                for (int iEf = 0; iEf < aCloner.Option1Failure_Loves.Length; iEf++)
                {
                    Option1Failure_Loves[iEf] = aCloner.Option1Failure_Loves[iEf];
                }
            }
            // Same rule again for option 2 success.
            if (aCloner.Option2Success_Loves != null && aCloner.Option2Success_Loves.Length > 0)
            {
                Option2Success_Loves = new string[aCloner.Option2Success_Loves.Length];
                for (int iEf = 0; iEf < aCloner.Option2Success_Loves.Length; iEf++)
                {
                    Option2Success_Loves[iEf] = aCloner.Option2Success_Loves[iEf];
                }
            }
            // Same rule again for option 2 failure.
            if (aCloner.Option2Failure_Loves != null && aCloner.Option2Failure_Loves.Length > 0)
            {
                Option2Failure_Loves = new string[aCloner.Option2Failure_Loves.Length];
                for (int iEf = 0; iEf < aCloner.Option2Failure_Loves.Length; iEf++)
                {
                    Option2Failure_Loves[iEf] = aCloner.Option2Failure_Loves[iEf];
                }
            }

            //continuity data...
            if (aCloner.ContinuityData != null && aCloner.ContinuityData.Initialized)
            {
                // A new continuity object is made and Initialized is set to true explicitly, so a
                // copy never gets continuity data in the uninitialized state.
                ContinuityData = new CEventContinuity();
                ContinuityData.Initialized = true;
                ContinuityData.IsContinuityRoot = aCloner.ContinuityData.IsContinuityRoot;
                // The length and the four continuity indexes are copied as plain values.
                ContinuityData.ContinuityEventLengthFromThisNode = aCloner.ContinuityData.ContinuityEventLengthFromThisNode;
                ContinuityData.Option1Success_ContinuityIndex = aCloner.ContinuityData.Option1Success_ContinuityIndex;
                ContinuityData.Option1Failure_ContinuityIndex = aCloner.ContinuityData.Option1Failure_ContinuityIndex;
                ContinuityData.Option2Success_ContinuityIndex = aCloner.ContinuityData.Option2Success_ContinuityIndex;
                ContinuityData.Option2Failure_ContinuityIndex = aCloner.ContinuityData.Option2Failure_ContinuityIndex;
                // The four self-continuity flags are copied as plain values, one for each option
                // and outcome.
                ContinuityData.Option1Success_IsSelfContinuity = aCloner.ContinuityData.Option1Success_IsSelfContinuity;
                ContinuityData.Option1Failure_IsSelfContinuity = aCloner.ContinuityData.Option1Failure_IsSelfContinuity;
                ContinuityData.Option2Success_IsSelfContinuity = aCloner.ContinuityData.Option2Success_IsSelfContinuity;
                ContinuityData.Option2Failure_IsSelfContinuity = aCloner.ContinuityData.Option2Failure_IsSelfContinuity;
            }

            //Option 1 Success Rule no more tags...
            if (aCloner.Option1Success_RuleNoMoreTags != null && aCloner.Option1Success_RuleNoMoreTags.Length > 0)
            {
                // Copied element by element into a new array of the same length; a null or empty
                // source leaves the copy null.
                Option1Success_RuleNoMoreTags = new string[aCloner.Option1Success_RuleNoMoreTags.Length];
                for (int iEf = 0; iEf < aCloner.Option1Success_RuleNoMoreTags.Length; iEf++)
                {
                    Option1Success_RuleNoMoreTags[iEf] = aCloner.Option1Success_RuleNoMoreTags[iEf];
                }
            }
            //Option 1 Failure Rule no more tags...
            if (aCloner.Option1Failure_RuleNoMoreTags != null && aCloner.Option1Failure_RuleNoMoreTags.Length > 0)
            {
                // Same null-or-empty rule as the other rule-tag arrays.
                Option1Failure_RuleNoMoreTags = new string[aCloner.Option1Failure_RuleNoMoreTags.Length];
                for (int iEf = 0; iEf < aCloner.Option1Failure_RuleNoMoreTags.Length; iEf++)
                {
                    Option1Failure_RuleNoMoreTags[iEf] = aCloner.Option1Failure_RuleNoMoreTags[iEf];
                }
            }

            //Option 2 Success Rule no more tags...
            if (aCloner.Option2Success_RuleNoMoreTags != null && aCloner.Option2Success_RuleNoMoreTags.Length > 0)
            {
                // Same rule for the option-2 success tags.
                Option2Success_RuleNoMoreTags = new string[aCloner.Option2Success_RuleNoMoreTags.Length];
                for (int iEf = 0; iEf < aCloner.Option2Success_RuleNoMoreTags.Length; iEf++)
                {
                    Option2Success_RuleNoMoreTags[iEf] = aCloner.Option2Success_RuleNoMoreTags[iEf];
                }
            }

            //Option 2 Failure Rule no more tags...
            if (aCloner.Option2Failure_RuleNoMoreTags != null && aCloner.Option2Failure_RuleNoMoreTags.Length > 0)
            {
                // Same rule for the option-2 failure tags.
                Option2Failure_RuleNoMoreTags = new string[aCloner.Option2Failure_RuleNoMoreTags.Length];
                for (int iEf = 0; iEf < aCloner.Option2Failure_RuleNoMoreTags.Length; iEf++)
                {
                    Option2Failure_RuleNoMoreTags[iEf] = aCloner.Option2Failure_RuleNoMoreTags[iEf];
                }
            }

            //Option 1 Success Rule more tags...
            if (aCloner.Option1Success_RuleMoreTags != null && aCloner.Option1Success_RuleMoreTags.Length > 0)
            {
                // Copies the more-tags rule arrays with the same pattern as the no-more-tags
                // arrays above.
                Option1Success_RuleMoreTags = new string[aCloner.Option1Success_RuleMoreTags.Length];
                for (int iEf = 0; iEf < aCloner.Option1Success_RuleMoreTags.Length; iEf++)
                {
                    Option1Success_RuleMoreTags[iEf] = aCloner.Option1Success_RuleMoreTags[iEf];
                }
            }
            //Option 1 Failure Rule more tags...
            if (aCloner.Option1Failure_RuleMoreTags != null && aCloner.Option1Failure_RuleMoreTags.Length > 0)
            {
                // Same rule for the option-1 failure tags.
                Option1Failure_RuleMoreTags = new string[aCloner.Option1Failure_RuleMoreTags.Length];
                for (int iEf = 0; iEf < aCloner.Option1Failure_RuleMoreTags.Length; iEf++)
                {
                    Option1Failure_RuleMoreTags[iEf] = aCloner.Option1Failure_RuleMoreTags[iEf];
                }
            }

            //Option 2 Success Rule more tags...
            if (aCloner.Option2Success_RuleMoreTags != null && aCloner.Option2Success_RuleMoreTags.Length > 0)
            {
                // Same rule for the option-2 success tags.
                Option2Success_RuleMoreTags = new string[aCloner.Option2Success_RuleMoreTags.Length];
                for (int iEf = 0; iEf < aCloner.Option2Success_RuleMoreTags.Length; iEf++)
                {
                    Option2Success_RuleMoreTags[iEf] = aCloner.Option2Success_RuleMoreTags[iEf];
                }
            }

            //Option 2 Failure Rule more tags...
            if (aCloner.Option2Failure_RuleMoreTags != null && aCloner.Option2Failure_RuleMoreTags.Length > 0)
            {
                // Same rule for the option-2 failure tags.
                Option2Failure_RuleMoreTags = new string[aCloner.Option2Failure_RuleMoreTags.Length];
                for (int iEf = 0; iEf < aCloner.Option2Failure_RuleMoreTags.Length; iEf++)
                {
                    Option2Failure_RuleMoreTags[iEf] = aCloner.Option2Failure_RuleMoreTags[iEf];
                }
            }
        }
    }

    /// <summary>
    /// Sets mUseModEndings and fills SecretEndingsConditionsToUseRuntime. It uses vanilla endings
    /// alone in online mode or when there is no ModEventManager instance, and vanilla followed by
    /// mod endings otherwise. Because the mod entries are changed in place, this relies on
    /// LastVanillaEvent already holding its final value when it is called.
    /// </summary>
    public void UseModEndings()
    {
        //Safeguard against online mode...
        if (GeneralManager.Instance.IsInOnlineMode)
        {
            // In online mode the runtime list is the vanilla array itself, not a copy, and the mod
            // manager is never touched.
            mUseModEndings = false;
            SecretEndingsConditionsToUseRuntime = SecretEndingsConditions;
            return;
        }

        //Error Checking...
        if (ModEventManager.Instance == null)
        {
            // Without a ModEventManager instance the method logs the error and falls back to the
            // same vanilla-only state as online mode.
            GeneralManager.Instance.LogToFileOrConsole("ERROR, ModEventManager not present!", true, false);
            mUseModEndings = false;
            SecretEndingsConditionsToUseRuntime = SecretEndingsConditions;
            return;
        }

        // Set before the merge, so IsIndexModEnding treats any index at or above the vanilla
        // length as a mod ending from here on.
        mUseModEndings = true;

        // The combined length is vanilla plus mod; for example, 10 vanilla and 3 mod conditions
        // give an array of 13, with the mod entries at 10, 11 and 12.
        SecretEndingsConditionsToUseRuntime = new CSecretEndingConditions[SecretEndingsConditions.Length + ModEventManager.Instance.ModSecretEndingsConditions.Length];

        // Vanilla entries keep their own positions, so vanilla ending indexes mean the same thing
        // in the combined array.
        for (int i = 0; i < SecretEndingsConditions.Length; i++)
        {
            SecretEndingsConditionsToUseRuntime[i] = SecretEndingsConditions[i];
        }
        // Each mod condition is appended after the vanilla block at SecretEndingsConditions.Length
        // + i.
        for (int i = 0; i < ModEventManager.Instance.ModSecretEndingsConditions.Length; i++)
        {
            SecretEndingsConditionsToUseRuntime[SecretEndingsConditions.Length + i] = ModEventManager.Instance.ModSecretEndingsConditions[i];
            // The element is the same object held by ModEventManager, so the index changes below
            // also show in the mod manager's own array.
            ModSEC lModSEC = (ModSEC)SecretEndingsConditionsToUseRuntime[SecretEndingsConditions.Length + i];
            // A null entry is logged and then skipped by the correction step, which needs a
            // non-null lModSEC.
            if (lModSEC == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR, mod SEC is not ModSEC.", true, false);
            }

            //Update continuity indexes of the current ModSEC being updated.
            if (lModSEC != null && !lModSEC.IsContinuityCorrected())
            {
                // Moves the mod entry's ending index past the vanilla events; for example, with
                // LastVanillaEvent = 199, a mod-local index of 0 becomes 200 and 4 becomes 204.
                SecretEndingsConditionsToUseRuntime[SecretEndingsConditions.Length + i].cSecretEndingIndex += LastVanillaEvent + 1;

                // A null or empty required-events array has nothing to shift.
                if (SecretEndingsConditionsToUseRuntime[SecretEndingsConditions.Length + i].cEventsRequiredIndex != null && SecretEndingsConditionsToUseRuntime[SecretEndingsConditions.Length + i].cEventsRequiredIndex.Length > 0)
                {
                    for (int i2 = 0; i2 < SecretEndingsConditionsToUseRuntime[SecretEndingsConditions.Length + i].cEventsRequiredIndex.Length; i2++)
                    {
                        // Every required event index is shifted by the same offset; for example,
                        // with LastVanillaEvent = 199, required events {1, 3} become {201, 203}.
                        SecretEndingsConditionsToUseRuntime[SecretEndingsConditions.Length + i].cEventsRequiredIndex[i2] += LastVanillaEvent + 1;
                    }
                }

                // Marks the object as corrected, so a later call to UseModEndings does not add the
                // offset a second time to an object that was already shifted.
                lModSEC.SetContinuityCorrected(true);
            }
        }
    }

    public bool IsUsingModEvents()
    {
        // Returns the flag as stored; nothing in this file sets mUseModEvents.
        return mUseModEvents;
    }

    public bool IsUsingModEndings()
    {
        // Reports the mode that the last UseModEndings call chose.
        return mUseModEndings;
    }

    /// <summary>
    /// Returns true only when mod events are enabled and aIndex lies in the range that starts just
    /// after LastVanillaEvent and ends at LastModEvent, inclusive.
    /// </summary>
    public bool IsIndexModEvent(int aIndex)
    {
        if (mUseModEvents)
        {
            // Example: with LastVanillaEvent = 199 and LastModEvent = 230, indexes 200 to 230
            // return true, while 199 and 231 return false.
            return aIndex > LastVanillaEvent && aIndex <= LastModEvent;
        }

        return false;
    }

    /// <summary>
    /// Returns true only when mod endings are enabled and aIndex falls at or past the end of the
    /// vanilla block in the combined runtime array.
    /// </summary>
    public bool IsIndexModEnding(int aIndex)
    {
        if (mUseModEndings)
        {
            // There is no upper bound check; with 10 vanilla conditions, index 10 and any larger
            // value return true, so callers must range-check against the runtime array themselves.
            return aIndex >= SecretEndingsConditions.Length;
        }

        return false;
    }


    /// <summary>
    /// Unity calls this when the component is destroyed; clearing Instance means later reads of it
    /// get null instead of the destroyed manager.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
    }
}
