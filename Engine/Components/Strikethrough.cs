namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The strikethrough ability.
    /// </summary>
    public class Strikethrough : GrantableAbility
    {
    }
}
