namespace GAMETYPE
{
    /// <summary>
    /// Game modes by implicit ordinal, with NORMAL as the zero default.
    /// </summary>
    public enum GameType
    {
        NORMAL,
        ATTACK,
        RESTORE,
        // The home tower, where ventures are also fought, is NORMAL under these names too.
        GAME = NORMAL,
        LAND = NORMAL,
        VENTURE = NORMAL
    }
}
