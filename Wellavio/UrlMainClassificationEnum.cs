namespace Wellavio
{
    /// <summary>
    /// What a LinkRule tells the filter to do with the URLs it matches.
    /// </summary>
    enum UrlMainClassificationEnum
    {
        UNKNOWN,
        NON_OPERATIONAL,
        BLOCK,
        GRANT,
        NOT_FROM_PUBLISHED,
        TURN_OFF_RULES,
        ALWAYS_GRANT
    }
}
