/*
 * Handles create-card-in-deck effects once registered with the router. Each effect resolves its
 * target entity as a player and finds that player's deck card pool. It then has DeckModifier
 * insert the card guid at the requested position, once per requested copy.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class CreateCardInDeckSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }

		[Inject]
		public DeckModifier DeckModifier { private get; set; }
		
		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<CreateCardInDeckEffect>(ProcessEffect);
		}

		/// <summary>
		/// Each copy is inserted at the same deck position; zero or negative amounts add nothing.
		/// </summary>
		private void ProcessEffect(CreateCardInDeckEffect effect)
		{
			var player = Model.GetEntityById(effect.TargetId);
			// The target is a player entity, and the deck is a separate entity reached from it.
			var deck = PlayerUtils.GetDeckEntityFromPlayer(player, Model).GetComponent<OrderedCardPool>();
			for (int i = 0; i < effect.AmountToCreate; i++)
			{
				DeckModifier.AddCardGuidAt(effect.CardGuid, deck, effect.DeckPosition);
			}
		}
	}
}
