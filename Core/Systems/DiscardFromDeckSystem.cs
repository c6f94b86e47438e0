/*
 * Handles a DiscardFromDeckEffect by moving the target card out of the deck and into the discard
 * pile named by the effect, then writing a DiscardFromDeckRecord built from the effect. There is
 * no validity check and no path that cancels the effect.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class DiscardFromDeckSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }

		[Inject]
		public DeckModifier DeckModifier { private get; set; }

		[Inject]
		public DiscardPileModifier DiscardPileModifier { private get; set; }

		[Inject]
		public History History { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<DiscardFromDeckEffect>(ProcessEffect);
		}

		public void ProcessEffect(DiscardFromDeckEffect effect)
		{
			DiscardCardFromEffect(effect);
			RecordCardDiscarded(effect);
		}

		private void DiscardCardFromEffect(DiscardFromDeckEffect effect)
		{
			Entity targetEntity = Model.GetEntityById(effect.TargetId);
			// The deck entity is looked up only to pass its Id on. The discard pile Id is taken
			// straight from the effect.
			Entity deckEntity = Model.GetEntityById(effect.DeckId);
			DeckModifier.RemoveCard(targetEntity.Id, deckEntity.Id);
			DiscardPileModifier.AddCard(targetEntity.Id, effect.DiscardPileId);
		}

		private void RecordCardDiscarded(DiscardFromDeckEffect effect)
		{
			History.AddRecord<DiscardFromDeckRecord>().SetDataFromEffect(effect);
		}
	}
}
