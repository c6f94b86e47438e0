namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A player's entity id together with the player's id outside the game.
    /// </summary>
    public class PlayerIdData
    {
        public int EntityId = -1;
        public string PlayerId;
    }
}
