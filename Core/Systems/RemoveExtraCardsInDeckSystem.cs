/*
 * When the mulligan phase ends, destroys every card entity created from the ordered card pools of
 * deck entities. Decks are matched by having both Deck and OrderedCardPool. For each entry that
 * holds an entity, the card is destroyed and the entry's EntityId is reset to -1.
 * PrepopulateCardPoolSystem would then treat that entry as not yet created.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class RemoveExtraCardsInDeckSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }
		[Inject]
		public EntityFinder Finder { private get; set; }
		[Inject]
		public EntityDestroyer Destroyer { private get; set; }

		/// <summary>
		/// Built once per system instance and reused on every mulligan end.
		/// </summary>
		private readonly EntityQuery DeckQuery = CreateDeckQuery();


		private static EntityQuery CreateDeckQuery()
		{
			var compositeQuery = new CompositeAllQuery();
			compositeQuery.AddQuery(new HasComponentQuery(typeof(Deck)));
			compositeQuery.AddQuery(new HasComponentQuery(typeof(OrderedCardPool)));

			return compositeQuery;
		}

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<MulliganPhaseEndEffect>(ProcessEffect);
		}

		private void ProcessEffect(MulliganPhaseEndEffect effect)
		{
			var deckEntities = Finder.FindEntities(DeckQuery);

			foreach (var deckEntity in deckEntities)
			{
				RemoveExtraCardsInDeck(deckEntity);
			}
		}

		private void RemoveExtraCardsInDeck(Entity deckEntity)
		{
			var orderedCardPool = deckEntity.GetComponent<OrderedCardPool>();
			var poolEntries = orderedCardPool.Entries;
			foreach (var entry in poolEntries)
			{
				TryDestroyCard(entry);
			}
		}

		private void TryDestroyCard(CardPoolEntry entry)
		{
			// Entries still at -1 were never populated and are skipped.
			if (-1 != entry.EntityId)
			{
				var card = Model.GetEntityById(entry.EntityId);
				Destroyer.DestroyEntity(card);

				// Clearing the id keeps a later pass from destroying the same entity twice.
				entry.EntityId = -1;
			}
		}
	}
}
