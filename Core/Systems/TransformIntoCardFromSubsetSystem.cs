/*
 * Transforms a fighter in a lane into another card picked from a subset. If the subset yields a
 * card guid and the target is in a lane, its owner, lane and position are captured. The entity is
 * then removed from the lane, reset, stripped of its effect entities, returned to the pool and
 * reloaded as the new card with the default owner. Finally it is played back into the same slot, a
 * TransformedCardEffect is queued after the current group, and the transform is recorded.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class TransformIntoCardFromSubsetSystem : EffectSystem
	{
		[Inject] public CardEntityFactory CardFactory { private get; set; }
		[Inject] public History History { private get; set; }
		[Inject] public CardFromSubsetFinder CardFromSubsetFinder { private get; set; }
		[Inject] public EntityDestroyer EntityDestroyer { private get; set; }
		[Inject] public LaneModifier LaneModifier { private get; set; }
		[Inject] public EntityUtils EntityUtils { private get; set; }
		[Inject] public EntityModel Entities { private get; set; }
		[Inject] public InstanceManager Instances { private get; set; }
		[Inject] public EffectCollection EffectCollection { private get; set; }
		[Inject] public CardResetter CardResetter { private get; set; }



		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<TransformIntoCardFromSubsetEffect>(ProcessEffect);
		}

		private void ProcessEffect(TransformIntoCardFromSubsetEffect effect)
		{
			var foundCard = CardFromSubsetFinder.FindCard(effect.Subset);
			// A subset that yields no card (-1) leaves the target unchanged.
			if (foundCard != -1)
			{
				CreateCard(effect, foundCard);
			}
		}

		private void CreateCard(Effect effect, int cardGuid)
		{
			// A target that is not in any lane also ends the transform with nothing changed.
			int laneId = EntityUtils.GetLaneIdForFighter(effect.TargetId);

			if (laneId == -1)
			{
				return;
			}

			var cardEntity = Entities.GetEntityById(effect.TargetId);
			var owner = EntityUtils.GetOwnerId(cardEntity);

			// The placement is read before the card leaves the lane, so the new card returns to
			// the same lane and order, under the owner the old card had.
			LanePlacementData placement = new LanePlacementData {
				CardId = cardEntity.Id, LaneId = laneId, PlayerId = owner,
				OrderInLane = EntityUtils.GetPositionInLane(effect.TargetId)
			};

			PlayOrDestroyCard(effect, cardEntity, placement, cardGuid);
		}

		private void PlayOrDestroyCard(Effect effect, Entity cardEntity, LanePlacementData placement, int cardGuid)
		{
			LaneModifier.RemoveCardFromLane(effect.TargetId);
			CardResetter.ResetWithoutRecord(cardEntity);
			EntityDestroyer.DestroyEffectEntities(cardEntity);

			// The existing entity object is reused: the factory loads the new card into cardEntity
			// rather than creating a separate entity.
			cardEntity.HandleReturnToPool(Instances);

			CardFactory.LoadCardEntityWithDefaultOwner(cardGuid, cardEntity);
			PlayCard(effect, cardEntity, placement);
		}

		private void PlayCard(Effect effect, Entity cardEntity, LanePlacementData placement)
		{
			LaneModifier.PlayCardInLane(placement);
			// Queued after the current group, so it is processed only after the remaining effects
			// of this group.
			AddTransformedCardEffect(cardEntity);
			RecordCardWasTransformed(effect, cardEntity, placement);
		}

		private void AddTransformedCardEffect(Entity cardEntity)
		{
			TransformedCardEffect transformedCardEffect = Instances.Acquire<TransformedCardEffect>(true);
			transformedCardEffect.TargetId = cardEntity.Id;

			EffectCollection.AddAfterCurrentGroup(transformedCardEffect);
		}

		private void RecordCardWasTransformed(Effect effect, Entity cardEntity, LanePlacementData placement)
		{
			var record = History.AddRecord<TransformIntoCardFromSubsetRecord>();
			record.SetDefaultIdsFromEffect(effect);
			record.LaneId = placement.LaneId;
			record.OrderInLane = placement.OrderInLane;
			// The record stores card data taken after the reload, so it describes the new card.
			record.Card = CardIdData.CreateFromEntity(cardEntity);
		}


	}
}
