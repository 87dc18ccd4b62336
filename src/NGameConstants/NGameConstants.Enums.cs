namespace NGameConstants
{
    /// <summary>
    /// Values are implicit, so inserting a language anywhere but just before COUNT shifts every
    /// later value.
    /// </summary>
    public enum ELanguage : int
    {
        English,
        Chinese,
        Russian,
        /// <summary>
        /// COUNT is a sentinel equal to the number of real languages (3), usable as an array size
        /// or loop bound, not a language.
        /// </summary>
        COUNT
    }

    /// <summary>
    /// Members take implicit values 0 to 5; reordering changes any stored or serialized stat value.
    /// </summary>
    public enum EStat : int
    {
        Smarts,
        Boldness,
        Creativity,
        Charm,
        Fun,
        Money,
    }

    /// <summary>
    /// Implicit values follow declaration order, so new kinds belong at the end to keep existing
    /// ones stable.
    /// </summary>
    public enum EEventType : int
    {
        Standard,
        LoveChoice,
        Normal,
        GoodRelationship,
        BigPlotline,
        Item,
        Cafeteria,
        Interactive_A_ChoosePlayer,
        Special,
        Interactive_B_HelpOrHarm,
        Interactive_C_OtherPlayersStats,
    }

    // Types of restrictions that events, locations and choices can have.
    public enum EEventRestrictionType : int
    {
        // Available at location.
        Location,
        // Available at player count.
        Player_count,

        // Represents a tag the player might have.
        Tag,

        // Represents an item the player might have or item stat to check.
        Item,
        // Represents an event the player might have gone through.
        Event,
        // Represents a relationship the player might have.
        Love,

        // Represents a turn where the player has to be at.
        From_Turn,
    }

    public enum EExpansionActive : int
    {
        /// <summary>
        /// Vanilla is pinned to 0, so a default-initialized field reads as Vanilla.
        /// </summary>
        Vanilla = 0,
        DlcST,
    }

    /// <summary>
    /// None comes last (9), not first, so a default-initialized field is Solo rather than None.
    /// </summary>
    public enum EEventLayoutType : int
    {
        Solo,
        Duo,
        Trio,
        Quartet,
        Team1to2,
        Team2to1,
        Team2to2,
        Team1to3,
        Team3to1,
        None,
    }

    // Current game type.
    public enum EGameMode : int
    {
        // Multiplayer variants
        MultiRegular,
        MultiShort,

        // Single player variants
        SingleRegular,
        SingleShort,
    }

    public enum EPlayerColor : int
    {
        Blue,
        Green,
        Red,
        Yellow,
        /// <summary>
        /// No player. Last (4), so the colours keep 0 to 3.
        /// </summary>
        Invalid,
    }

    public enum ESchoolLocation : int
    {
        Auditorium,
        Class,
        Library,
        Outdoors,
        Gym,
        Bathrooms,
        /// <summary>
        /// None is last (6), so zero is Auditorium, not "no location".
        /// </summary>
        None,
    }

    // Achievements
    public enum EAchievement
    {
        EPIC_LOSER,
        CASANOVA,
        THAT_WAS_UNEXPECTED,
        ENDING_EXPLORER,
        ENDING_CONNOISSEUR,
        GOOD_ON_MY_OWN,
        GO_PLAY_OUTSIDE,
        WOAH_YOU_REALLY_LIKE_THIS_GAME,

        HONEY_THIS_ISNT_HEALTHY,
        I_WANNA_BUY_YOUR_HEART,
        ENTER_THE_COVEN,
        GO_BLOBERT,
        LOVE_FROM_THE_DEPTHS,
        BOO,
        CALCULESTER,
        ORGY_MANAGER,
        PERV,
        PARTY_24H,
        SMALL_BLADDER,
        DODGEBALL_GOD,
        NERD,
        MONSTER_PROM_THE_MUSICAL,
        BOOKWORM,

        OUTCAST,
        TRUE_TO_YOURSELF,
        THE_WORST,
        FOREVER_ALONE,
        SHOPAHOLIC,
        BEST_AT_FAILING,
        POLYAMOROUS,
        BROKE,

        TIGER_MILLIONAIRE,
        GREAT_COMMANDER,
        HEY_LISTEN,
        WELL_DONE_PLAYER,
        BIG_REVEAL,
        EVIL_TWIN,
        ULTIMATE_TRIP,
        THE_FUNERAL,
        PRANK_MASTERZ,
        CAGANER,
        CHRISTMAS_DINNER,
        YOU_WERE_NAUGHTY,

        //DLC ST
        ENDING_FLOOD,
        EVENT_STORM,
        OUTCOME_TSUNAMI,
        ULTIMATE_LORE,
        HANDS_UP,
        TIGER_BILLIONAIRE,
        /// <summary>
        /// COUNT equals the number of achievements and must stay last.
        /// </summary>
        COUNT,
    }

    // Splitting up unlockables into types lets us
    // have different criteria for each type.
    public enum EUnlockableType
    {
        Event,
        Item,
        Special
    }

    // Requirement types are unique, not because they're not
    // shared among unlockables but... rather the criteria for
    // unlocking them. IE, "at least 5 events seen", "have any
    // romance ending", etc
    public enum EUnlockableRequirementType
    {
        EventsSeen_Vanilla,
        EventsSeenWithCoven,
        SecretEndingWithNpc,
        SuccessEndingWithNpc,
        SuccessOrSecretEndingWithNpc,
        SecretEndingsCount,
        BuyShopItems,
        EventsSeenWithHunter,
        SpecificEventSeen,
        SpecificSecretEndingSeen,
        EventsSeen_DlcST,
    }

    public enum EInitOnlinePlayerOutcome
    {
        ErrorWithPlayers,
        PlayerInitCorrect,
        ReadyToStartGame,
    }

    public enum ESecretEndingNpcRestriction : int
    {
        Normal,
        NegatedAny,
        NegatedAndNpc,
    }

    /// <summary>
    /// Ordered as success then failure per option, unlike OptionType, which lists failure first.
    /// </summary>
    public enum EEventChoiceSelected : int
    {
        Option1Success,
        Option1Failure,
        Option2Success,
        Option2Failure
    }

    public enum EShopDialogueType : int
    {
        Purchased,
        ItemDescription,
        ExitWithoutBuying,
        Greeting,
    }

    public enum EInputMode : int
    {
        Normal,
        InGameSchool,
    }

    public enum EInputControlMode : int
    {
        Share,
        Each,
    }

    public enum ETurnRoadmapType : int
    {
        SchoolMorning,
        CafeteriaNoon,
        SchoolEvening,
        WeekendNight,
        Prom,
    }

    public enum ETurnType : int
    {
        School,
        Cafeteria,
    }

    public enum ESceneType : int
    {
        MainMenu,
        PopQuizIntro,
        PopQuiz,
        Game,
    }
}
