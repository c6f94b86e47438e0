namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The gravestone spy ability.
    /// </summary>
    public class GravestoneSpy : GrantableAbility
    {
    }
}
