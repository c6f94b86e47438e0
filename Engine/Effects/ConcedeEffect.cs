namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// A player's concede. The processor stops on it and it stays at the front of the queue: the game is over.
    /// Not a BlockingEffect, so no player has the turn once it is on top.
    /// </summary>
    public class ConcedeEffect : Effect
    {
    }
}
