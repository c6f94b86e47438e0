namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Damage to a card with it leaves at least 1 health while a MinHealthSource guards it.
    /// </summary>
    public class MinHealth : GrantableAbility
    {
    }
}
