/*
 * Creates card entities for the first entries of an ordered card pool, up to the number the effect
 * asks for. Each entry whose EntityId is -1 gets a card built from its Guid with the default
 * owner. The card is tagged SuperpowerPoolElement if the pool entity has SuperpowerPool, or
 * DeckElement otherwise. The entry then stores the new id, so a repeated effect skips it.
 */
using System;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class PrepopulateCardPoolSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }
		[Inject]
		public CardEntityFactory CardFactory { private get; set; }


		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<PrepopulateCardPoolEffect>(ProcessEffect);
		}

		private void ProcessEffect(PrepopulateCardPoolEffect effect)
		{
			var target = Model.GetEntityById(effect.TargetId);
			var orderedPool = target.GetComponent<OrderedCardPool>();
			var elementType = GetElementType(target);

			int numPoolEntries = orderedPool.Entries.Count;

			// Stops at the smaller bound: asking for 5 from a 3-entry pool visits 3 entries, and 0
			// or a negative count visits none.
			for (int i = 0; i < effect.NumCardsToCreate && i < numPoolEntries; i++)
			{
				CreateCardIfNotAlreadyCreated(orderedPool.Entries[i], elementType);
			}
		}

		private void CreateCardIfNotAlreadyCreated(CardPoolEntry poolEntry, Type elementType)
		{
			if (-1 == poolEntry.EntityId)
			{
				CreateCard(poolEntry, elementType);
			}
		}

		private void CreateCard(CardPoolEntry poolEntry, Type elementType)
		{
			var cardEntity = CardFactory.CreateCardEntityWithDefaultOwner(poolEntry.Guid);

			cardEntity.AddComponent(elementType);
			poolEntry.EntityId = cardEntity.Id;
		}

		private Type GetElementType(Entity poolEntity)
		{
			if (poolEntity.HasComponent<SuperpowerPool>())
			{
				return typeof(SuperpowerPoolElement);
			} 

			return typeof(DeckElement);
		}
	}
}
