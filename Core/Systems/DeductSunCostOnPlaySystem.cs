using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;
using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Core.Systems
{
	/// <summary>
	/// This class is responsible for deducting the played card's sun cost from
	/// the player's sun count component.
	/// </summary>
	public class DeductSunCostOnPlaySystem : EffectSystem
	{
		/// <summary>Datastore.</summary>
		[Inject]
		public EntityModel Model { private get; set; }

		/// <summary>Logs.</summary>
		[Inject]
		public History History { private get; set; }

		/// <summary>Sun cost calculator.</summary>
		[Inject]
		public SunCostCalculator SunCostCalculator { private get; set; }

		/// <summary>
		/// Register as a handler for PlayCardEffect.
		/// </summary>
		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<PlayCardEffect>(ProcessEffect);
		}

		/// <summary>
		/// Deduct the card's sun cost from the player's sun counter, unless the card
		/// has a free sun cost component, which is consumed instead.
		/// </summary>
		public void ProcessEffect(PlayCardEffect effect)
		{
			Entity player = Model.GetEntityById(effect.PlayerId);
			Entity card = Model.GetEntityById(effect.TargetId);

			DeductSunCost(player, card);
		}

		private void DeductSunCost(Entity player, Entity card)
		{
			// A FreeSunCost component is used up by a single play: it is removed and no sun is
			// deducted or recorded.
			if (card.GetComponent<FreeSunCost>() != null)
			{
				card.RemoveComponent<FreeSunCost>();
				return;
			}

			SunCost cardSunCost = card.GetComponent<SunCost>();
			SunCounter sunCounter = player.GetComponent<SunCounter>();

			// With no cost or no counter, the play is free and leaves no record.
			if (cardSunCost == null || sunCounter == null)
			{
				return;
			}

			int sunCostValue = SunCostCalculator.CalculateSunCost(cardSunCost);
			// Cost is added to AmountUsed instead of being taken from a balance; nothing here
			// stops the total from going past the sun the player has.
			sunCounter.AmountUsed += sunCostValue;
			RecordInHistory(player, card, sunCostValue);
		}

		private void RecordInHistory(Entity player, Entity card, int sunCostValue)
		{
			SunCostDeductedRecord record = History.AddRecord<SunCostDeductedRecord>();
			record.PlayerId = player.Id;
			record.SunAmountDeducted = sunCostValue;
			record.IsForFacedownCard = card.HasComponent<PlaysFaceDown>();
		}
	}
}
