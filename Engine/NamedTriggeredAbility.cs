namespace BravoNor.Engine
{
    /// <summary>
    /// Triggered abilities that a card shows by name.
    /// </summary>
    public enum NamedTriggeredAbility
    {
        MrPePunishTheUninformed
    }
}
