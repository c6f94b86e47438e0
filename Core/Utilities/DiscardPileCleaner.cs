/*
 * Destroys every card entity held in any discard pile, then empties each pile's id list. It finds
 * piles by querying for entities with a DiscardPile component, resolves each card id through the
 * model and hands the entity to the destroyer.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Utilities
{
    public class DiscardPileCleaner
    {
        [Inject] public EntityFinder Finder { private get; set; }
        [Inject] public EntityModel Model { private get; set; }
        [Inject] public EntityDestroyer Destroyer { private get; set; }

        /// <summary>
        /// The query is built once per instance and reused on every call.
        /// </summary>
        private readonly EntityQuery DiscardPileQuery =
            new HasComponentQuery(typeof(DiscardPile));

        public virtual void DestroyEntitiesInDiscardPiles()
        {
            foreach (var discardPile in Finder.FindEntities(DiscardPileQuery))
            {
                DestroyEntitiesInDiscardPile(discardPile);
            }
        }

        private void DestroyEntitiesInDiscardPile(Entity discardPileEntity)
        {
            var discardPile = discardPileEntity.GetComponent<DiscardPile>();
            foreach (var cardId in discardPile.CardIds)
            {
                DestroyCard(cardId);
            }
            // Clearing happens after the loop because changing CardIds while the foreach
            // enumerates it would invalidate the enumeration.
            discardPile.CardIds.Clear();
        }

        private void DestroyCard(int cardId)
        {
            var card = Model.GetEntityById(cardId);
            Destroyer.DestroyEntity(card);
        }
    }
}
