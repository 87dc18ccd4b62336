public enum EventSubType
{
    /// <summary>
    /// Zero is None, so an unset field means an ordinary event.
    /// </summary>
    None = 0,
    
    CafeteriaNPCs,
    CafeteriaLovables,
}

/// <summary>
/// Used for determining the number of times an event has been imported.
/// </summary>
public enum CanImportType
{
    /// <summary>
    /// Yes is 0, so a default value means importing is allowed.
    /// </summary>
    Yes = 0,
    NoTooMany = 1,
    NoAlreadyUsed = 2,
}
