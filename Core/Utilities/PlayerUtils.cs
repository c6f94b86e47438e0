/*
 * Static helpers for player entities. They create a player entity with a Player component,
 * optionally plus one other component type, and follow a player's association components to its
 * deck, hand, superpower pool and discard pile entities. The Entity getters return null when the
 * association is missing, while the component getters call GetComponent on that result directly.
 * Other helpers read hero data, set card owners and read a card's owner id.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
	public class PlayerUtils
	{
		public static Entity CreatePlayer(EntityModel model)
		{
			Entity player = model.CreateEntity();
			player.AddComponent<Player>();
			return player;
		}

		public static Entity CreatePlayer<T>(EntityModel model) where T : class, Component
		{
			Entity player = CreatePlayer(model);
			player.AddComponent<T>();
			return player;
		}

		public static Entity GetDeckEntityFromPlayer(Entity player, EntityModel model)
		{
			DeckAssociation deckAssociation = player.GetComponent<DeckAssociation>();
			if (deckAssociation == null)
			{
				return null;
			}
			return model.GetEntityById(deckAssociation.DeckEntityId);
		}

		public static Deck GetDeckFromPlayer(Entity player, EntityModel model)
		{
			// The player must have a DeckAssociation, because this call does no null check of its
			// own; the same holds for the hand, superpower pool and discard pile getters below.
			return GetDeckEntityFromPlayer(player, model).GetComponent<Deck>();
		}

		public static Entity GetHandEntityFromPlayer(Entity player, EntityModel model)
		{
			HandAssociation handAssociation = player.GetComponent<HandAssociation>();
			if (handAssociation == null)
			{
				return null;
			}
			return model.GetEntityById(handAssociation.HandEntityId);
		}

		public static Hand GetHandFromPlayer(Entity player, EntityModel model)
		{
			return GetHandEntityFromPlayer(player, model).GetComponent<Hand>();
		}

		public static Entity GetSuperpowerPoolEntityFromPlayer(Entity player, EntityModel model)
		{
			SuperpowerPoolAssociation superpowerPoolAssociation = player.GetComponent<SuperpowerPoolAssociation>();
			if (superpowerPoolAssociation == null)
			{
				return null;
			}
			return model.GetEntityById(superpowerPoolAssociation.SuperpowerPoolEntityId);
		}

		public static SuperpowerPool GetSuperpowerPoolFromPlayer(Entity player, EntityModel model)
		{
			return GetSuperpowerPoolEntityFromPlayer(player, model).GetComponent<SuperpowerPool>();
		}

		public static Entity GetDiscardPileEntityFromPlayer(Entity player, EntityModel model)
		{
			DiscardPileAssociation association = player.GetComponent<DiscardPileAssociation>();
			if (association == null)
			{
				return null;
			}
			return model.GetEntityById(association.DiscardPileId);
		}

		public static DiscardPile GetDiscardPileFromPlayer(Entity player, EntityModel model)
		{
			return GetDiscardPileEntityFromPlayer(player, model).GetComponent<DiscardPile>();
		}

		public static void AssociateCardsWithPlayer(Entity player, IEnumerable<Entity> cards)
		{
			foreach(Entity card in cards)
			{
				// Each card gets an Owner holding the player's entity id, the value that
				// GetPlayerIdFromCard and OpenLaneValidator read.
				card.AddComponent<Owner>().OwnerId = player.Id;
			}
		}

		public static string GetHeroIdFromPlayer(Entity entity)
		{
			Hero hero = entity.GetComponent<Hero>();
			if (hero == null)
			{
				return null;
			}
			return hero.Guid;
		}

		public static string GetHeroAssetIdFromPlayer(Entity entity)
		{
			Hero hero = entity.GetComponent<Hero>();
			if (hero == null)
			{
				return null;
			}
			return hero.AssetId;
		}

		public static int GetPlayerIdFromCard(Entity card)
		{
			Owner owner = card.GetComponent<Owner>();
			if (owner == null)
			{
				// -1 stands for a card without an Owner.
				return -1;
			}
			return owner.OwnerId;
		}
	}
}
