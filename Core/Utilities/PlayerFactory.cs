/*
 * Creates a fully set up player entity from PlayerParameters. It takes a PlayerBuilder from the
 * injector, calls its Set methods in a fixed order and returns the built entity. SetHealth relies
 * on the Health component the builder adds when it creates the player. SetHand links the hand to
 * the deck and superpower pool that were set before it.
 */
using strange.extensions.injector.api;
using BravoNor.Engine;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Utilities
{
	public class PlayerFactory
	{
		[Inject]
		public IInjector Injector { private get; set; }

		public virtual Entity CreatePlayer(PlayerParameters parameters)
		{
			// A builder caches one player, so building a new player needs a builder that has not
			// built one yet.
			PlayerBuilder builder = Injector.binder.GetInstance<PlayerBuilder>();
			builder.SetHealth(parameters.InitialHealth);
			builder.SetFaction(parameters.Faction);
			builder.SetDeck(parameters.MinimumDeckSize, parameters.ShuffleDeckAtStartOfGame);
			builder.SetSuperpowerPool(parameters.ShuffleSuperpowerPoolAtStartOfGame);
			builder.SetHand(parameters.InitialCardsToDrawFromDeck, parameters.InitialCardsToDrawFromSuperpowerPool, parameters.NumCardsToDrawPerTurn, parameters.MaxHandSize);
			builder.SetDiscardPile();
			builder.SetSunCounter(parameters.InitialSunCount);
			builder.SetSuperBlock(parameters.SuperBlockTable, parameters.SuperBlockHealthThreshold, parameters.BlockMeterMax);
			builder.SetMulligan(parameters.MulliganAtStartOfGame);
			builder.SetDiesWhenDrawingOnEmpty(parameters.DiesWhenDrawingOnEmpty);
			builder.SetHasTimedTurns(parameters.HasTimedTurns);
			return builder.GetPlayer();
		}
	}
}
