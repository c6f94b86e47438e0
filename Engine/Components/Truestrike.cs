namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Damage from a card with it cannot be super-blocked.
    /// </summary>
    public class Truestrike : GrantableAbility
    {
    }
}
