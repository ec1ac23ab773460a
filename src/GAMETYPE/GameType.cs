namespace GAMETYPE
{
    /// <summary>
    /// Game modes by implicit ordinal, with NORMAL as the zero default.
    /// </summary>
    public enum GameType
    {
        NORMAL,
        ATTACK,
        RESTORE
    }
}
