namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Where a card goes in an ordered card pool. Top/Bottom are other spellings of TOP/BOTTOM.
    /// </summary>
    public enum DeckPosition
    {
        TOP = 0,
        BOTTOM = 1,
        RANDOM = 2,
        Top = TOP,
        Bottom = BOTTOM
    }
}
