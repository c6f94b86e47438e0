/*
 * Static card-eligibility filters built in layers: usable in any deck, then matching a hero's
 * faction, then sharing a hero color for the main deck.
 */
using System.Collections.Generic;
using BravoNor.Core.Application.Data;
using BravoNor.Core.Data;
using BravoNor.Core.Utilities;
using BravoNor.Engine;

namespace BravoNor.Core.DeckEditor
{
	public static class DeckEditorUtils
	{
		/// <summary>
		/// Compared case-sensitively by List.Contains, so each spelling listed here is rejected
		/// separately.
		/// </summary>
		private static readonly List<string> IgnoredSets = new List<string>()
		{
			"Token",
			"Cheats",
			"cheats",
			"Blank"
		};

		public static bool IsCardAllowedInMainDeck(HeroConfig hero, CardData card)
		{
			if (!IsCardAllowedForFaction(hero.Faction, card))
			{
				return false;
			}

			CardColor allowedColors = hero.Colors;
			CardColor cardColors = card.Color;

			// Filter out cards where there are no colors overlapping the colors the player might be including
			if ((allowedColors & cardColors) == 0)
			{
				return false;
			}
			return true;
		}

		public static bool IsCardAllowedForFaction(FactionType faction, CardData card)
		{
			if (!IsCardAllowedInAnyDeck(card))
			{
				return false;
			}
			return faction == card.Faction;
		}

		public static bool IsCardAllowedInAnyDeck(CardData card)
		{
			// A card must be usable, must not be a power, and must be outside the ignored sets to
			// be allowed anywhere.
			if (!card.Usable || card.IsPower || IgnoredSets.Contains(card.Set))
			{
				return false;
			}
			return true;
		}
	}
}
