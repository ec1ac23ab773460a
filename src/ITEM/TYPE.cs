namespace ITEM
{
    /// <summary>
    /// Battle items by their Shoptable ItemID; the venture result compares its used items with
    /// these values.
    /// </summary>
    public enum TYPE
    {
        USE_DOUBLEGOLD  = 50005,
        BATTLE_EXP      = 50006,
        USE_TRIPLE      = 50007
    }
}
