/// <summary>
/// Option number, outcome, and their combination; None is 0 or -1.
/// </summary>
public enum OptionNumber
{
    None = 0,
    First,
    Second,
}

public enum OptionOutcome
{
    None = -1,
    Fail = 0,
    Success = 1
}

public enum OptionType
{
    None = -1,
    /// <summary>
    /// Values follow (OptionNumber − 1) × 2 + OptionOutcome, so Option2Success is (2 − 1) × 2 + 1 =
    /// 3.
    /// </summary>
    Option1Fail = 0,
    Option1Success = 1,
    Option2Fail = 2,
    Option2Success = 3,
}
