using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// Removes the state markers a card picks up in play, so a reset card is face up, not slowed,
    /// costs its normal sun and is no longer a superblock card.
    /// </summary>
    public class MarkerComponentResetter
    {
        public virtual void Reset(Entity card)
        {
            card.RemoveComponent<FaceDown>();
            card.RemoveComponent<Slowed>();
            card.RemoveComponent<DeadlyDamage>();
            card.RemoveComponent<FreeSunCost>();
            card.RemoveComponent<SuperBlockCard>();
        }
    }
}
