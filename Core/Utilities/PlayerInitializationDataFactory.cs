/*
 * Turns a player's selection and a PlayerConfig into PlayerInitializationData by loading a deck
 * and a hero and copying their data into a new object. A nonempty deck id or hero id in the
 * selection overrides the one in the config. A selected deck is read from PlayerDataService under
 * the player's id, while a config deck comes from DeckDataService. If the deck or the hero is not
 * found the result is null. Data built from a selection also passes through
 * DynamicDifficultyService, while data from a config alone does not.
 */
using BravoNor.Core.Data;
using BravoNor.Core.Services;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Utilities
{
	public class PlayerInitializationDataFactory
	{
		[Inject]
		public DeckDataService DeckDataService { private get; set; }

		[Inject]
		public HeroDataService HeroDataService { private get; set; }

	    [Inject]
	    public PlayerDataService PlayerDataService { private get; set; }

	    [Inject]
	    public DynamicDifficultyService DynamicDifficultyService { private get; set; }


		public virtual PlayerInitializationData CreatePlayerData(PlayerSelectionData selectionData, PlayerConfig config)
		{
			DeckData deck = GetDeck(selectionData, config);
			HeroConfig hero = GetHero(selectionData, config);

			var result = CreatePlayerData(config.Parameters, deck, hero, selectionData.PlayerId, selectionData.CanMulligan);
			// A null result from a missing deck or hero is returned as it is.
			if (result != null)
				DynamicDifficultyService.ModifyPlayerData(result);

			return result;
		}

	    private DeckData GetDeck(PlayerSelectionData selectionData, PlayerConfig config)
	    {
		    if(!string.IsNullOrEmpty(selectionData.DeckId))
			    return PlayerDataService.GetDeckData(selectionData.PlayerId, selectionData.DeckId);

		    return DeckDataService.GetDeck(config.DeckId);
	    }

	    private HeroConfig GetHero(PlayerSelectionData selectionData, PlayerConfig config)
	    {
		    // A null or empty hero id in the selection falls back to the config's hero.
		    var heroId = string.IsNullOrEmpty(selectionData.HeroId) ? config.HeroId : selectionData.HeroId;
		    return HeroDataService.GetHero(heroId);
	    }

		public virtual PlayerInitializationData CreatePlayerData(PlayerConfig config)
		{
			DeckData deck = DeckDataService.GetDeck(config.DeckId);
			HeroConfig hero = HeroDataService.GetHero(config.HeroId);
			// Uses the defaults: no player id, and mulligan as the config sets it.
			return CreatePlayerData(config.Parameters, deck, hero);
		}

		private PlayerInitializationData CreatePlayerData(PlayerParameters parameters, DeckData deck, HeroConfig hero, string playerId = null, bool canMulligan = true)
		{
			if (deck == null || hero == null)
			{
				return null;
			}
			var data = new PlayerInitializationData();
			data.DeckList.AddRange(deck.MainDeckCardIds);
			AddPrimarySuperpowers(hero, deck, data);
			// The parameters are cloned so that the mulligan change below edits only this player's
			// copy.
			data.Parameters = parameters.Clone();
			data.PlayerId = playerId;
			data.HeroId = hero.Guid;
			data.HeroAssetId = hero.AssetId;
			// Mulligan stays on only if both the config and the selection allow it.
			data.Parameters.MulliganAtStartOfGame = data.Parameters.MulliganAtStartOfGame && canMulligan;
			data.Faction = parameters.Faction;
			return data;
		}

		private void AddPrimarySuperpowers(HeroConfig hero, DeckData deckData, PlayerInitializationData data)
		{
			// The deck's override list replaces the hero's superpowers whenever it has any entry;
			// an empty override list uses the hero's list.
			data.SuperpowerCardList.AddRange(deckData.SuperpowerOverrideCardIds.Count > 0 ? deckData.SuperpowerOverrideCardIds : hero.SuperpowerCardIds);
		}
	}
}
