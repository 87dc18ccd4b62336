/// <summary>
/// ErrorType names each error a validation check can report, and the internal SceneGroup numbers
/// scene groups from Main at 0.
/// </summary>
public enum ErrorType
{
    /// <summary>
    /// None is -1, so InvalidLayout is 0 and each later member counts up by one; inserting a member
    /// shifts the value of every member after it.
    /// </summary>
    None = -1,

    // Layout errors.
    InvalidLayout,

    // Love choice errors.
    LoveChoice1DoesNotSpeak,
    LoveChoice2DoesNotSpeak,
    LoveChoice1DoesNotParticipate,
    LoveChoice2DoesNotParticipate,

    // Option errors.
    NoClosureFound,
    NoLoveChoice1,
    NoLoveChoice2,
    NoSpeaker,
    NoText,
    NoTextOption1,
    NoTextOption2,
    RepeatedCharacter,
    SameLoveChoices,
    SameStats,

    NoSpeakingCharacter,
    NoSpeakingCharacters,

    CafeteriaLovablesNotEnoughLovables,
    CafeteriaLovablesTooManyLovables,
    CafeteriaLovablesTooManyNPCs,
    CafeteriaNPCsNoNPCs,
    CafeteriaNPCsTooManyNPCs,
    CafeteriaNPCsTooManyLovables,

    // Event continuity errors.
    EventDoesNotExist,
    EventContinuityToNotNormalEvent,
    ItemEventContinuityToNotItemEvent,
    ItemEventContinuityToNotSameItem,
    ItemNotSet,
    CyclicErrors,

    // Endings.
    EndingConditionEventNotSet,
    EndingConditionCharacterNotSet,
    EndingConditionNoOutcomes,

    // Content errors.
    CharacterMissingTexture,
    CharacterMissingSpeakerTexture,
    ItemNoNarrativeName,
    ItemNoNarrativeDescription,
    ItemNoSmallTexture,
    ItemNoBigTexture,
    ItemNoShopkeeperMood,
    BackgroundNoTexture,
    SfxNoClip,

    // Structures file errors.
    NoContents,

    EventContinuityErrors,
    EventScenesErrors,
    EventReachabilityErrors,
    EventReachabilityNormalEventErrors,
    EventSettingsErrors,

    EndingScenesErrors,
    EndingRequirementsErrors,

    EventErrors,
    EndingErrors,
    ItemErrors,
    CharacterErrors,
}

// Mapped with WAL's constant names.
internal enum SceneGroup
{
    /// <summary>
    /// Values run 0 to 5 in declaration order: Option is 1, Option1_OK 2, Option1_Fail 3,
    /// Option2_OK 4 and Option2_Fail 5.
    /// </summary>
    Main = 0,           // MAIN_SCENE_GROUP
    Option,             // OPTION_SCENE_GROUP

    Option1_OK,          // OPTION1_OK_SCENE_GROUP
    Option1_Fail,        // OPTION1_FAIL_SCENE_GROUP

    Option2_OK,          // OPTION2_OK_SCENE_GROUP
    Option2_Fail,        // OPTION2_FAIL_SCENE_GROUP
}
