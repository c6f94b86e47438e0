/*
 * Builds one player entity step by step. The entity is created lazily on first use with Player and
 * Health components and then cached, and each Set method adds or fills components on it. The deck,
 * superpower pool, hand and discard pile are separate entities made by their utility classes and
 * linked to the player through association components. The hand is also linked to the deck and to
 * the superpower pool. Because those can be set in either order, the linking runs after SetDeck or
 * SetSuperpowerPool and again after SetHand, and it takes effect once both sides exist.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
	public class PlayerBuilder
	{
		[Inject]
		public EntityModel Model { private get; set; }

		/// <summary>
		/// The cached player, which stays null until GetPlayer first runs.
		/// </summary>
		private Entity PlayerEntity;

		public void SetFaction(FactionType faction)
		{
			Entity player = GetPlayer();
			var factionClassType = FactionUtils.GetFactionClassType(faction);
			player.AddComponent(factionClassType);
		}

		public void SetDeck(int minimumDeckSize, bool shuffleAtStart)
		{
			Entity deck = DeckUtils.CreateDeck(Model, minimumDeckSize, shuffleAtStart);
			Entity player = GetPlayer();
			player.AddComponent<DeckAssociation>().DeckEntityId = deck.Id;
			// This does nothing if SetHand has not run yet; SetHand repeats the link later.
			AssociateDeckWithHand();
		}

		public void SetSuperpowerPool(bool shuffleAtStart)
		{
			Entity superpowerPool = SuperpowerPoolUtils.CreateSuperpowerPool(Model, shuffleAtStart);
			Entity player = GetPlayer();
			player.AddComponent<SuperpowerPoolAssociation>().SuperpowerPoolEntityId = superpowerPool.Id;
			AssociateSuperpowerPoolWithHand();
		}

		public void SetHand(int initialCardsToDrawFromDeck, int initialCardsToDrawFromSuperpowerPool, int numCardsToDrawPerTurn, int maxHandSize)
		{
			Entity hand = HandUtils.CreateHand(Model, initialCardsToDrawFromDeck, initialCardsToDrawFromSuperpowerPool, numCardsToDrawPerTurn, maxHandSize);
			Entity player = GetPlayer();
			player.AddComponent<HandAssociation>().HandEntityId = hand.Id;
			// The hand gets an Owner that points back to the player.
			hand.AddComponent<Owner>().OwnerId = player.Id;

			AssociateDeckWithHand();
			AssociateSuperpowerPoolWithHand();
		}

		public void SetDiscardPile()
		{
			Entity discardPile = DiscardPileUtils.CreateDiscardPile(Model);
			Entity player = GetPlayer();
			player.AddComponent<DiscardPileAssociation>().DiscardPileId = discardPile.Id;
		}

		public void SetSunCounter(int initialSunCount)
		{
			Entity player = GetPlayer();
			// Only the base value of the counter's Amount is set.
			player.AddComponent<SunCounter>().Amount.BaseValue = initialSunCount;
		}

		public void SetHealth(int health)
		{
			Entity player = GetPlayer();
			// CreatePlayer adds Health, so this call works at any point in the sequence.
			player.GetComponent<Health>().MaxHealth.BaseValue = health;
		}

		public void SetSuperBlock(SuperBlockTable superBlockTable, int healthThreshold, int meterMax)
		{
			Entity player = GetPlayer();
			SuperBlocker superBlocker = player.AddComponent<SuperBlocker>();
			superBlocker.SuperBlockTable = superBlockTable;
			superBlocker.HealthThreshold = healthThreshold;
			superBlocker.MeterMax = meterMax;
			player.AddComponent<SuperBlockHistory>();
		}

		public void SetMulligan(bool shouldMulligan)
		{
			Entity player = GetPlayer();
			// Passing false adds nothing and leaves the player without a new Mulligan component.
			if (shouldMulligan)
			{
				player.AddComponent<Mulligan>();
			}
		}

		private void AssociateSuperpowerPoolWithHand()
		{
			Entity player = GetPlayer();
			Entity superpowerPool = PlayerUtils.GetSuperpowerPoolEntityFromPlayer(player, Model);
			Entity hand = PlayerUtils.GetHandEntityFromPlayer(player, Model);
			// If either side is missing the link is skipped, and the later Set call completes it.
			if (hand != null && superpowerPool != null)
			{
				hand.AddComponent<SuperpowerPoolAssociation>().SuperpowerPoolEntityId = superpowerPool.Id;
			}
		}

		private void AssociateDeckWithHand()
		{
			Entity player = GetPlayer();
			Entity deck = PlayerUtils.GetDeckEntityFromPlayer(player, Model);
			Entity hand = PlayerUtils.GetHandEntityFromPlayer(player, Model);
			if (hand != null && deck != null)
			{
				hand.AddComponent<DeckAssociation>().DeckEntityId = deck.Id;
			}
		}

		private Entity CreatePlayer()
		{
			Entity player = Model.CreateEntity();
			player.AddComponent<Player>();
			player.AddComponent<Health>();

			return player;
		}

		public Entity GetPlayer()
		{
			// The first call creates and caches the player; later calls return the same entity.
			return PlayerEntity ?? (PlayerEntity = CreatePlayer());
		}

		public void SetDiesWhenDrawingOnEmpty(bool diesWhenDrawingOnEmpty)
		{
			Entity player = GetPlayer();
			if (diesWhenDrawingOnEmpty)
			{
				player.AddComponent<DiesWhenDrawingOnEmpyDeck>();
			}
		}

		public void SetHasTimedTurns(bool hasTimedTurns)
		{
			Entity player = GetPlayer();
			if (hasTimedTurns)
			{
				player.AddComponent<TimedTurns>();
			}
		}
	}
}
