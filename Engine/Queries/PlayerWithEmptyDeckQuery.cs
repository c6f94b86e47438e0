using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches players whose associated deck holds no more than its MinimumSize cards (the same test
    /// as drawing from an empty deck). The deck is looked up through the context's model.
    /// </summary>
    public class PlayerWithEmptyDeckQuery : EntityQuery
    {
        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            DeckAssociation association = entity.GetComponent<DeckAssociation>();
            if (association == null || context == null)
            {
                return false;
            }
            Entity deckEntity = context.GetEntity(association.DeckEntityId);
            if (deckEntity == null)
            {
                return false;
            }
            Deck deck = deckEntity.GetComponent<Deck>();
            OrderedCardPool pool = deckEntity.GetComponent<OrderedCardPool>();
            if (deck == null || pool == null)
            {
                return false;
            }
            return pool.Entries.Count <= deck.MinimumSize;
        }
    }
}
