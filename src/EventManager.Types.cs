/*
 * Holds the data types the event system stores and serializes: scenes with per-language texts,
 * continuity links, event restrictions, secret ending conditions, award and text containers, and
 * sprite holders with their tweens. Most of the classes are marked serializable so Unity can keep
 * them in assets or show them in the Inspector. The jagged choice lists of a secret ending are
 * wrapped in CSecretEndingChoices for that reason. The private SActiveContinuity struct carries a
 * pending continuation event, whether it is a self continuity, the player it belongs to and a
 * target turn.
 */
using UnityEngine;
using System;

/// <summary>
/// Event manager. Main game interface. Allows changing actual scene, updating different GUI, handling visual resources, etc.
/// </summary>
public partial class EventManager : MonoBehaviour
{
    #region Types

    public partial class CEventFlow
    {
        public partial class CEventScene
        {
            public CEventScene()
            {
                // Fills both dictionaries with an empty string for language values 0, 1 and 2, so
                // GetText and GetTextOption2 find a key for each of those three languages before
                // any text is assigned.
                Text = new NGameConstants.TextLangDictionary();
                for(int lIndex = 0; lIndex < 3; ++lIndex)
                {
                    Text.Add((NGameConstants.ELanguage)lIndex, string.Empty);
                }
                TextOption2 = new NGameConstants.TextLangDictionary();
                for(int lIndex = 0; lIndex < 3; ++lIndex)
                {
                    TextOption2.Add((NGameConstants.ELanguage)lIndex, string.Empty);
                }
            }

            /// <summary>
            /// Looks the text up by the current game language held by GeneralManager.Instance; a
            /// language value outside the three added by the constructor is not among the keys put
            /// in here.
            /// </summary>
            public string GetText()
            {
                return Text[GeneralManager.Instance.GameLanguage];
            }

            public string GetTextOption2()
            {
                return TextOption2[GeneralManager.Instance.GameLanguage];
            }
        }

        [System.Serializable]
        public class CEventContinuity
        {
            public bool Initialized = false;
            //The answer will trigger an unsual event
            public bool IsContinuityRoot = false;
            public int ContinuityEventLengthFromThisNode = 1;

            //The new event litʈerally replaces this event index in the event management until it's completed
            public bool Option1Success_IsSelfContinuity = false;
            public bool Option1Failure_IsSelfContinuity = false;
            public bool Option2Success_IsSelfContinuity = false;
            public bool Option2Failure_IsSelfContinuity = false;

            /// <summary>
            /// All four indices default to -1, a value no array index can take, while the paired
            /// self-continuity flags above default to false.
            /// </summary>
            public int Option1Success_ContinuityIndex = -1;
            public int Option1Failure_ContinuityIndex = -1;
            public int Option2Success_ContinuityIndex = -1;
            public int Option2Failure_ContinuityIndex = -1;
        }

        [System.Serializable]
        public class CEventRestriction
        {
            public NGameConstants.EEventRestrictionType RestrictionType;
            public bool TrueOrFalse;
            public string RestrictionData;

            /// <summary>
            /// The default restriction is a Tag type with a false flag and empty data.
            /// </summary>
            public CEventRestriction()
            {
                RestrictionType = NGameConstants.EEventRestrictionType.Tag;
                TrueOrFalse = false;
                RestrictionData = string.Empty;
            }

            public CEventRestriction(NGameConstants.EEventRestrictionType aRestrictionType, bool aTrueOrFalse, string aRestrictionData)
            {
                RestrictionType = aRestrictionType;
                TrueOrFalse = aTrueOrFalse;
                RestrictionData = aRestrictionData;
            }
        }
    }

    [System.Serializable]
    public class CSecretEndingConditions
    {
        public string cSecretEndingName;
        public int cSecretEndingIndex;
        [SerializeField]
        public int[] cEventsRequiredIndex;
        [SerializeField]
        public CSecretEndingChoices[] cChoicesNeeded;
        [SerializeField]
        public string[] cNpcsChosenForProm;
        public NGameConstants.ESecretEndingNpcRestriction cNpcRestriction;
        public int cLovePointsNeededWithNpc;
        public int cContinuitySuccessNeeded;
        public NGameConstants.EExpansionActive cExpansion;

        /// <summary>
        /// Copies the jagged choice array row by row into CSecretEndingChoices wrappers, so later
        /// changes to the caller's arrays do not reach cChoicesNeeded, while the other arrays are
        /// stored by reference. aChoicesNeeded and each of its rows must not be null, since their
        /// Length is read. Example: {{A,B},{C}} becomes two wrappers holding [A,B] and [C].
        /// </summary>
        public CSecretEndingConditions(string aSecretEndingName, int aSecretEndingIndex, int[] aEventsRequiredIndex, NGameConstants.EEventChoiceSelected[][] aChoicesNeeded, string[] aNpcsChosenForProm, NGameConstants.ESecretEndingNpcRestriction aNpcRestriction, int aLovePointsNeededWithNpc, int aContinuitySuccessNeeded, NGameConstants.EExpansionActive aExpansion)
        {
            cSecretEndingName = aSecretEndingName;
            cSecretEndingIndex = aSecretEndingIndex;
            cEventsRequiredIndex = aEventsRequiredIndex;
            cNpcsChosenForProm = aNpcsChosenForProm;
            cNpcRestriction = aNpcRestriction;
            cLovePointsNeededWithNpc = aLovePointsNeededWithNpc;
            cContinuitySuccessNeeded = aContinuitySuccessNeeded;
            cExpansion = aExpansion;
            cChoicesNeeded = new CSecretEndingChoices[aChoicesNeeded.Length];
            for(int lIndex = 0; lIndex < aChoicesNeeded.Length; ++lIndex)
            {
                cChoicesNeeded[lIndex] = new CSecretEndingChoices();
                cChoicesNeeded[lIndex].cChoices = new NGameConstants.EEventChoiceSelected[aChoicesNeeded[lIndex].Length];
                for(int lIndex2 = 0; lIndex2 < aChoicesNeeded[lIndex].Length; ++lIndex2)
                {
                    cChoicesNeeded[lIndex].cChoices[lIndex2] = aChoicesNeeded[lIndex][lIndex2];
                }
            }
        }
        /// <summary>
        /// Unlike the constructor above, this one keeps the caller's CSecretEndingChoices array
        /// itself, so both sides share the same wrapper objects.
        /// </summary>
        public CSecretEndingConditions(string aSecretEndingName, int aSecretEndingIndex, int[] aEventsRequiredIndex, CSecretEndingChoices[] aChoicesNeeded, string[] aNpcsChosenForProm, NGameConstants.ESecretEndingNpcRestriction aNpcRestriction, int aLovePointsNeededWithNpc, int aContinuitySuccessNeeded, NGameConstants.EExpansionActive aExpansion)
        {
            cSecretEndingName = aSecretEndingName;
            cSecretEndingIndex = aSecretEndingIndex;
            cEventsRequiredIndex = aEventsRequiredIndex;
            cNpcsChosenForProm = aNpcsChosenForProm;
            cNpcRestriction = aNpcRestriction;
            cLovePointsNeededWithNpc = aLovePointsNeededWithNpc;
            cContinuitySuccessNeeded = aContinuitySuccessNeeded;
            cExpansion = aExpansion;
            cChoicesNeeded = aChoicesNeeded;
        }
    }

    /// <summary>
    /// Wraps one row of choices so a list of rows can be stored as an array of objects, which
    /// Unity's serializer handles where it does not handle jagged arrays.
    /// </summary>
    [System.Serializable]
    public class CSecretEndingChoices
    {
        [SerializeField]
        public NGameConstants.EEventChoiceSelected[] cChoices;
    }

    [System.Serializable]
    public class CTextArray
    {
        public NGameConstants.TextLangDictionary[] TextLines;
    }

    [System.Serializable]
    public class CAward
    {
        public NGameConstants.TextLangDictionary TextLines;
        public string CharacterRelated;
        public string AwardType;
    }

    [System.Serializable]
    public class CNPCSprite
    {
        public UI2DSprite uiSprite;
        /// <summary>
        /// The tween fields are still serialized but hidden from the Inspector.
        /// </summary>
        [HideInInspector]
        public TweenWidth tweenW;
        [HideInInspector]
        public TweenColorNoAlpha tweenC;
        [HideInInspector]
        public bool tweenFlag;
    }
    [System.Serializable]
    public class CTransitionSprite
    {
        public UI2DSprite uiSprite;
        [HideInInspector]
        public TweenWidth tweenW;
        [HideInInspector]
        public TweenColorNoAlpha tweenC;
        [HideInInspector]
        public TweenPosition tweenP;
    }

    #endregion

    /// <summary>
    /// Records one continuity waiting to run: which event continues, whether it replaces a player's
    /// own event, which player that is, and the turn it targets.
    /// </summary>
    private struct SActiveContinuity
    {
        public int EventIndexContinuation;
        public bool IsSelfContinuity;
        public NGameConstants.EPlayerColor PlayerForSelfContinuity;
        public int TargetTurnToTrigger;

        public SActiveContinuity(int aEventIndexContinuation, bool aIsSelfContinuity, NGameConstants.EPlayerColor aPlayerForSelfContinuity, int aTargetTurnToTrigger)
        {
            EventIndexContinuation = aEventIndexContinuation;
            IsSelfContinuity = aIsSelfContinuity;
            PlayerForSelfContinuity = aPlayerForSelfContinuity;
            TargetTurnToTrigger = aTargetTurnToTrigger;
        }
    }
}
