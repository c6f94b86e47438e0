using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// Gives a new card to the first player of the card's faction.
    /// </summary>
    public class DefaultOwnerAssigner
    {
        [Inject]
        public PlayerEntityFinder PlayerEntityFinder { private get; set; }

        /// <summary>
        /// A null card is ignored; without a player of the faction the owner id is -1.
        /// </summary>
        public virtual void AssignDefaultOwner(Entity card)
        {
            if (card == null)
            {
                return;
            }
            int ownerId = PlayerEntityFinder.FindFirstPlayerOfFaction(FactionUtils.GetFactionClassType(card));
            card.GetOrAddComponent<Owner>().OwnerId = ownerId;
        }
    }
}
