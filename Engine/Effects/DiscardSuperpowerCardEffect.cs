namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Its pool id and pile id both start at -1, which is never an entity id.
    /// </summary>
    public class DiscardSuperpowerCardEffect : Effect
    {
        public int SuperpowerPoolId = -1;
        public int DiscardPileId = -1;
    }
}
