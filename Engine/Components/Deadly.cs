namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Damage from a card with it destroys the fighter it hits.
    /// </summary>
    public class Deadly : GrantableAbility
    {
    }
}
