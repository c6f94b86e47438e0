namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A card with it attacks again after killing a card in combat.
    /// </summary>
    public class Frenzy : GrantableAbility
    {
    }
}
