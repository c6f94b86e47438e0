/*
 * Adds, removes and shuffles the entries of an OrderedCardPool component, which is either looked
 * up by pool entity id through EntityModel or passed in directly. Index 0 of Entries is the top of
 * the pool. New entries are acquired from InstanceManager and given a card Guid, plus the card's
 * entity id when they are built from an entity, and RemoveCard hands the removed entry back to
 * InstanceManager. Random placement and shuffling draw from the injected MtRandom, so the
 * resulting order follows that generator's sequence.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Utilities
{
	public class OrderedCardPoolUtils
	{
		[Inject]
		public EntityModel EntityModel { private get; set; }

		[Inject]
		public MtRandom Rng { private get; set; }

		[Inject]
		public InstanceManager Instances { private get; set; }


		public virtual bool IsCardInPool(int cardId, int poolId)
		{
			return GetCardPool(poolId).ContainsCardEntity(cardId);
		}

		public virtual void AddCard(Entity card, int poolId, DeckPosition position)
		{
			CardPoolEntry entry = CreateCardEntry(card);
			AddCard(entry, poolId, position);
		}

		public virtual void AddCard(Entity card, OrderedCardPool cardPool, DeckPosition position)
		{
			CardPoolEntry entry = CreateCardEntry(card);
			AddCard(entry, cardPool, position);
		}

		public virtual void AddCardGuid(int cardGuid, int poolId, DeckPosition position)
		{
			CardPoolEntry entry = CreateCardEntry(cardGuid);
			AddCard(entry, poolId, position);
		}

		public virtual void AddCardGuid(int cardGuid, OrderedCardPool cardPool, DeckPosition position)
		{
			CardPoolEntry entry = CreateCardEntry(cardGuid);
			AddCard(entry, cardPool, position);
		}

		private void AddCard(CardPoolEntry entry, int poolId, DeckPosition position)
		{
			OrderedCardPool cardPool = GetCardPool(poolId);
			AddCard(entry, cardPool, position);
		}

		/// <summary>
		/// A position other than these three cases places nothing, and the acquired entry is not
		/// added to the pool.
		/// </summary>
		private void AddCard(CardPoolEntry entry, OrderedCardPool cardPool, DeckPosition position)
		{
			switch (position)
			{
				case DeckPosition.TOP:
					AddCardToTop(entry, cardPool);
					break;
				case DeckPosition.BOTTOM:
					AddCardToBottom(entry, cardPool);
					break;
				case DeckPosition.RANDOM:
					AddCardToRandomPosition(entry, cardPool);
					break;
			}
		}

		private void AddCardToRandomPosition(CardPoolEntry entry, OrderedCardPool cardPool)
		{
			// Count + 1 lets the entry also land after the last one; if Next(n) gives 0 to n-1, a
			// pool of 3 gives an index from 0 to 3.
			int randIndex = Rng.Next(cardPool.Entries.Count + 1);
			cardPool.Entries.Insert(randIndex, entry);
		}

		private static void AddCardToBottom(CardPoolEntry entry, OrderedCardPool cardPool)
		{
			cardPool.Entries.Add(entry);
		}

		private static void AddCardToTop(CardPoolEntry entry, OrderedCardPool cardPool)
		{
			cardPool.Entries.Insert(0, entry);
		}
		
		/// <summary>
		/// Removes only the first entry whose EntityId equals cardId; a card that is not found
		/// leaves the pool as it is.
		/// </summary>
		public virtual void RemoveCard(int cardId, int poolId)
		{
			OrderedCardPool cardPool = GetCardPool(poolId);
			
			for (int i = 0; i < cardPool.Entries.Count; i++)
			{
				CardPoolEntry entry = cardPool.Entries[i];
				if (entry.EntityId == cardId)
				{
					cardPool.Entries.RemoveAt(i);
					Instances.Return(entry);
					return;
				}
			}
		}

		public virtual void ShuffleCardPool(int poolEntityId)
		{
			ShuffleEntityList(GetCardPool(poolEntityId).Entries, Rng);
		}

		private static void ShuffleEntityList(IList<CardPoolEntry> list, MtRandom rng)
		{
			// Fisher–Yates shuffle: each slot, from the end down to index 1, swaps with a random
			// slot at or before it.
			for (int i = list.Count - 1; i >= 1; i--)
			{
				int j = rng.Next(i + 1);
				CardPoolEntry temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
		}

		private OrderedCardPool GetCardPool(int poolId)
		{
			return EntityModel.GetComponentByEntityId<OrderedCardPool>(poolId);
		}

		private CardPoolEntry CreateCardEntry(Entity card)
		{
			int cardGuid = Card.GetGuid(card);
			CardPoolEntry entry = CreateCardEntry(cardGuid);
			// The entity id is set on the entry so that RemoveCard can find it by cardId.
			entry.EntityId = card.Id;
			return entry;
		}

		private CardPoolEntry CreateCardEntry(int cardGuid)
		{
			CardPoolEntry entry = Instances.Acquire<CardPoolEntry>(false);
			entry.Guid = cardGuid;
			return entry;
		}
	}
}
