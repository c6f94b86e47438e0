namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A card with it goes back to hand instead of being discarded, once.
    /// </summary>
    public class Afterlife : GrantableAbility
    {
    }
}
