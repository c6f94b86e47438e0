namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// The loss of a player. The processor stops on it and it stays at the front of the queue: the game is over.
    /// Not a BlockingEffect, so no player has the turn once it is on top.
    /// </summary>
    public class LoseEffect : Effect
    {
    }
}
