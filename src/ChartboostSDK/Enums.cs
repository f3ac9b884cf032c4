/*
 * Enumerations for the ChartboostSDK: click error kinds, level type codes numbered from 1, and
 * status bar handling modes.
 */
namespace ChartboostSDK {

public enum CBClickError
{
    UriInvalid,
    UriUnrecognized,
    AgeGateFailure,
    Internal
}

public enum CBLevelType
{
    HIGHEST_LEVEL_REACHED = 1,
    CURRENT_AREA,
    CHARACTER_LEVEL,
    OTHER_SEQUENTIAL,
    OTHER_NONSEQUENTIAL
}

public enum CBStatusBarBehavior
{
    Ignore = 0,
    RespectButtons,
    Respect
}

}
