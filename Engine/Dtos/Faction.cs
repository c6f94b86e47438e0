namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// Base of the faction components (Plants, Zombies) that mark a player or a card.
    /// </summary>
    public abstract class Faction : BaseComponent
    {
    }
}
