/*
 * Checks a deck list against a hero and a player's inventory, either trimming it or classifying
 * it. Both methods look up the hero by id, run each main-deck card through
 * DeckEditorUtils.IsCardAllowedInMainDeck, count copies per card id, and then compare those counts
 * with the owned counts in the inventory. SanitizeDeckList drops disallowed cards and caps copies
 * at what is owned. GetValidityOfDeck checks the size first and returns the first rule that fails.
 */
using System;
using System.Collections.Generic;
using BravoNor.Core.Data;
using BravoNor.Core.Services;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Data;
using strange.extensions.injector.api;

namespace BravoNor.Core.DeckEditor
{
	public class DeckEditorDeckValidator
	{
		/// <summary>
		/// GetValidityOfDeck tests these in the listed order, so only the first failure is
		/// reported.
		/// </summary>
		public enum DeckValidity
		{
			Valid,
			DeckIsEmpty,
			TooFewCards,
			TooManyCards,
			InvalidCardsForHero,
			PlayerDoesntOwnCards
		}

		[Inject]
		public HeroDataService HeroDataService { private get; set; }
		[Inject]
		public CardDataProvider CardDataProvider { private get; set; }

		/// <summary>
		/// Copies of each card id end up next to each other rather than in input order, and no size
		/// check is made, so the result can be shorter than required. Example: the deck has card 7
		/// three times and the player owns 2, so 7 is added twice.
		/// </summary>
		public virtual List<int> SanitizeDeckList(string heroId, DeckData deck, PlayerInventory localPlayerInventory)
		{
			List<int> sanitizedDeckList = new List<int>();

			HeroConfig hero = HeroDataService.GetHero(heroId);

			Dictionary<int, int> numberOfCardsInDeck = new Dictionary<int, int>();
			for (int i = 0; i < deck.MainDeckCardIds.Count; i++)
			{
				int cardId = deck.MainDeckCardIds[i];
				CardData card = CardDataProvider.GetCardData(cardId);

				if (!DeckEditorUtils.IsCardAllowedInMainDeck(hero, card))
				{
					continue;
				}

				if (numberOfCardsInDeck.ContainsKey(cardId))
				{
					numberOfCardsInDeck[cardId] += 1;
				}
				else
				{
					numberOfCardsInDeck[cardId] = 1;
				}
			}

			foreach (int cardId in numberOfCardsInDeck.Keys)
			{
				int numberOfCardsOwned = localPlayerInventory.Cards.ContainsKey(cardId) ? localPlayerInventory.Cards[cardId] : 0;
				int numberOfCardsDesired = numberOfCardsInDeck[cardId];

				int numberOfCardsToAdd = Math.Min(numberOfCardsOwned, numberOfCardsDesired);

				for (int i = 0; i < numberOfCardsToAdd; i++)
				{
					sanitizedDeckList.Add(cardId);
				}
			}
			return sanitizedDeckList;
		}

		public virtual DeckValidity GetValidityOfDeck(string heroId, DeckData deck, int requiredCardCount, PlayerInventory localPlayerInventory)
		{
			int numberOfCards = deck.MainDeckCardIds.Count;
			if (numberOfCards == 0)
			{
				return DeckValidity.DeckIsEmpty;
			}

			// With requiredCardCount 40 and a 39-card deck this returns TooFewCards before any
			// hero or card data is looked up.
			if (numberOfCards < requiredCardCount)
			{
				return DeckValidity.TooFewCards;
			}

			if (numberOfCards > requiredCardCount)
			{
				return DeckValidity.TooManyCards;
			}

			HeroConfig hero = HeroDataService.GetHero(heroId);

			Dictionary<int, int> numberOfCardsInDeck = new Dictionary<int, int>();
			for (int i = 0; i < deck.MainDeckCardIds.Count; i++)
			{
				int cardId = deck.MainDeckCardIds[i];
				CardData card = CardDataProvider.GetCardData(cardId);

				if (!DeckEditorUtils.IsCardAllowedInMainDeck(hero, card))
				{
					return DeckValidity.InvalidCardsForHero;
				}

				if (numberOfCardsInDeck.ContainsKey(cardId))
				{
					numberOfCardsInDeck[cardId] += 1;
				}
				else
				{
					numberOfCardsInDeck[cardId] = 1;
				}
			}

			foreach (int cardId in numberOfCardsInDeck.Keys)
			{
				int numberOfCardsDesired = numberOfCardsInDeck[cardId];

				// A card missing from the inventory counts as zero owned.
				if (!localPlayerInventory.Cards.ContainsKey(cardId) || localPlayerInventory.Cards[cardId] < numberOfCardsDesired)
				{
					return DeckValidity.PlayerDoesntOwnCards;
				}
			}

			return DeckValidity.Valid;
		}
	}
}
