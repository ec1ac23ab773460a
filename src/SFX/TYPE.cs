namespace SFX
{
    /// <summary>
    /// Effects by their Model table ID (TYPE 3, Sfx/).
    /// </summary>
    public enum TYPE
    {
        CLEAR_MISSION   = 80015
    }
}
