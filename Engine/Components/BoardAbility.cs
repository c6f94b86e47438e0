namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks the entity that carries a node's board ability.
    /// </summary>
    public class BoardAbility : BaseComponent
    {
    }
}
