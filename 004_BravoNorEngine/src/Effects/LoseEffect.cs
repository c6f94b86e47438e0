namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// The loss of a player. It blocks and stays at the front of the queue: the game is over.
    /// Not a BlockingEffect, so no player has the turn once it is on top.
    /// </summary>
    public class LoseEffect : Effect
    {
        public override bool IsBlocking
        {
            get { return true; }
        }
    }
}
