/*
 * Plays environment cards into a lane. On a PlayCardEffect whose target has Environment, the card
 * leaves its hand and any environment already in the chosen lane goes to its owner's discard pile.
 * The new card then either takes the lane or, if the lane cancels environments on play, is
 * discarded as well. A PlayEnvironmentRecord logs the card, hand, lane, the replaced environment
 * id and whether the play was cancelled out.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	[ExcludeFromCodeCoverage]
	public class PlayEnvironmentToLaneSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }
		[Inject]
		public History History { private get; set; }
		[Inject]
		public HandModifier HandModifier { private get; set; }
		[Inject]
		public DiscardPileModifier DiscardPileModifier { private get; set; }
		[Inject]
		public CardResetter CardResetter { private get; set; }


		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<PlayCardEffect>(ProcessEffect);
		}

		private void ProcessEffect(PlayCardEffect playCardEffect)
		{
			var cardEntity = Model.GetEntityById(playCardEffect.TargetId);

			if (cardEntity.HasComponent<Environment>())
			{
				PlayEnvironment(playCardEffect, cardEntity);
			}
		}

		private void PlayEnvironment(PlayCardEffect playCardEffect, Entity cardEntity)
		{
			var containingHandId = HandUtils.GetContainingHandId(cardEntity);
			var handEntity = Model.GetEntityById(containingHandId);
			// SelectedTargetIds must hold at least one id, and the first one is taken as the lane.
			var laneId = playCardEffect.SelectedTargetIds[0];
			var laneEntity = Model.GetEntityById(laneId);
			var laneData = laneEntity.GetComponent<Lane>();

			HandModifier.RemoveCard(handEntity, cardEntity);

			bool cancelledOut = false;
			// Read before the lane is changed, so the record reports what was there, or -1 for an
			// empty lane.
			int overwrittenEnvironmentId = laneData.EnvironmentId;
			if (-1 != overwrittenEnvironmentId)
			{
				DiscardEnvironment(laneData.EnvironmentId);
				// Cancelling can only happen when an environment was overwritten; on an empty lane
				// the new card always takes the lane.
				cancelledOut = laneData.CancelsEnvironmentOnPlay;
			}

			if (cancelledOut)
			{
				// When cancelled out, both the old and the new environment go to their owners'
				// discard piles and the lane is left without an environment.
				DiscardEnvironment(cardEntity.Id);
				laneData.EnvironmentId = -1;
			}
			else
			{
				laneData.EnvironmentId = cardEntity.Id;
				// LaneElement links the card to this lane, and DiscardEnvironment removes that
				// link when this environment is later replaced.
				cardEntity.AddComponent<LaneElement>().LaneIds.Add(laneEntity.Id);
			}

			var playEnvironmentRecord = History.AddRecord<PlayEnvironmentRecord>();
			playEnvironmentRecord.CardId = cardEntity.Id;
			playEnvironmentRecord.HandId = handEntity.Id;
			playEnvironmentRecord.LaneId = laneEntity.Id;
			playEnvironmentRecord.OverwrittenEnvironmentId = overwrittenEnvironmentId;
			playEnvironmentRecord.IsCancelledOut = cancelledOut;
		}

		private void DiscardEnvironment(int environmentId)
		{
			var environmentEntity = Model.GetEntityById(environmentId);
			int ownerId = environmentEntity.GetComponent<Owner>().OwnerId;
			// The pile is found through the environment's owner, not through the player who is
			// playing the new card.
			int discardPileId = Model.GetEntityById(ownerId).GetComponent<DiscardPileAssociation>().DiscardPileId;

			environmentEntity.RemoveComponent<LaneElement>();
			CardResetter.ResetWithoutRecord(environmentEntity);

			DiscardPileModifier.AddCard(environmentId, discardPileId);
		}
	}
}
