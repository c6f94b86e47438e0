/*
 * Holds several small effect systems and one arithmetic helper. Each system registers a handler
 * for a single effect type and turns that effect into entity changes, a History record, or both.
 * The systems cover slowing a target, logging game start and triggered-ability starts, moving a
 * card between lanes, and removing buffs by group. FloorDeltaCalculator is the clamping step
 * BuffSystem uses to stop a negative buff from pushing a stat below zero.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using BravoNor.Engine.Utilities;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems
{
	public class SlowSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }

		[Inject]
		public History History { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<SlowEffect>(ProcessEffect);
		}

		private void ProcessEffect(SlowEffect effect)
		{
			Entity target = GetTargetFromEffect(effect);
			// Slow does not stack: a target that is already Slowed gets no new component and no
			// SlowRecord.
			if (ShouldSlowTarget(target))
			{
				SlowTarget(target, effect);
			}
		}

		private Entity GetTargetFromEffect(Effect effect)
		{
			int targetId = effect.TargetId;
			Entity target = Model.GetEntityById(targetId);

			if (target == null)
			{
				// An unknown target id throws EntityNotFoundException instead of being silently
				// ignored.
				throw new EntityNotFoundException("Id: " + targetId);
			}

			return target;
		}

		private bool ShouldSlowTarget(Entity target)
		{
			return !target.HasComponent<Slowed>();
		}

		private void SlowTarget(Entity target, Effect effect)
		{
			target.AddComponent<Slowed>();
			SlowRecord record = History.AddRecord<SlowRecord>();
			record.SetDefaultIdsFromEffect(effect);
		}
	}

	public class StartGameSystem : EffectSystem
	{
		[Inject] public History History { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<StartGameEffect>(ProcessEffect);
		}

		public void ProcessEffect(StartGameEffect effect)
		{
			History.AddRecord<StartGameRecord>();
		}
	}

	public class TriggeredAbilityStartSystem : EffectSystem
	{
		[Inject] public History History { private get; set; }
		[Inject] public EntityModel Entities { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<TriggeredAbilityStartEffect>(ProcessEffect);
		}

		public void ProcessEffect(TriggeredAbilityStartEffect effect)
		{
			TriggeredAbilityStartRecord record =
				History.AddRecord<TriggeredAbilityStartRecord>();
			record.SetValue(RecordKey.EffectEntityId, effect.EffectEntityId);
			record.SetValue(RecordKey.AbilityGroupId, effect.AbilityGroupId);
			record.SetValue(RecordKey.SourceId, effect.SourceId);

			Entity effectEntity = Entities.GetEntityById(effect.EffectEntityId);
			Trigger trigger = effectEntity.GetAssignableComponent<Trigger>();
			// TriggerType is set only when the effect entity has an assignable Trigger; otherwise
			// the record holds just the three ids.
			if (trigger != null)
			{
				record.SetValue(RecordKey.TriggerType, trigger.GetType());
			}
		}
	}

	public class MoveCardToLanesSystem : EffectSystem
	{
		[Inject]
		public EntityModel Entities { private get; set; }

		[Inject]
		public LaneModifier LaneModifier { private get; set; }

		[Inject]
		public History History { private get; set; }

		[Inject]
		public OpenLaneQuery OpenLaneValidator { private get; set; }

		[Inject]
		public InstanceManager Instances { private get; set; }

		[Inject]
		public CardTypeUtils CardTypeUtils { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<MoveCardToLanesEffect>(ProcessEffect);
		}

		public void ProcessEffect(MoveCardToLanesEffect effect)
		{
			Entity card = Entities.GetEntityById(effect.TargetId);

			if (IsValidTarget(card, effect))
			{
				MoveCard(effect, card);
			}
		}

		private bool IsValidTarget(Entity card, Effect effect)
		{
			// The card must already be in a lane and the destination lane must be open for it;
			// otherwise the effect does nothing and nothing is recorded.
			return card.HasComponent<LaneElement>() && LaneIsOpenForCard(card, effect);
		}

		private bool LaneIsOpenForCard(Entity card, Effect effect)
		{
			Entity lane = Entities.GetEntityById(effect.SecondaryTargetId);
			EntityQueryContext context = effect.ToEntityQueryContext(Instances);
			// OpenLaneValidator is a single injected instance, so its faction and team-up settings
			// are overwritten on every call and must be set before Matches reads them.
			OpenLaneValidator.PlayerFactionType = FactionUtils.GetFactionClassType(card);
			OpenLaneValidator.IsForTeamupCard = CardTypeUtils.IsTeamup(card);
			var isOpenLane = OpenLaneValidator.Matches(lane, context);
			// The pooled context is returned as soon as the match is known and is not used after
			// this point.
			Instances.Return(context);
			return isOpenLane;
		}

		private void MoveCard(MoveCardToLanesEffect effect, Entity card)
		{
			// The first lane id is captured before RemoveCardFromLane so that the record can
			// report where the card came from.
			int oldLaneId = card.GetComponent<LaneElement>().LaneIds[0];
			LaneModifier.RemoveCardFromLane(card.Id);
			int order = PlayCard(card, effect);
			RecordCardMove(effect, oldLaneId, order);
		}

		private int PlayCard(Entity card,
			MoveCardToLanesEffect effect)
		{
			int playerId = card.GetComponent<Owner>().OwnerId;
			LanePlacementData placement = new LanePlacementData
			{
				CardId = effect.TargetId,
				LaneId = effect.SecondaryTargetId,
				PlayerId = playerId,
				OrderInLane = effect.OrderInLane,
			};

			// RecordCardMove stores the order returned here, not the requested effect.OrderInLane.
			return LaneModifier.PlayCardInLane(placement);
		}

		private void RecordCardMove(Effect effect, int oldLaneId, int orderInNewLane)
		{
			CardMoveRecord record = History.AddRecord<CardMoveRecord>();
			record.SourceId = effect.SourceId;
			record.TargetId = effect.TargetId;
			record.EffectEntityId = effect.EffectEntityId;
			record.LaneId = effect.SecondaryTargetId;
			record.OldLaneId = oldLaneId;
			record.OrderInLane = orderInNewLane;
		}
	}

	public class RemoveBuffSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }

		[Inject]
		public AttackBuffRemover AttackBuffRemover { private get; set; }

		[Inject]
		public HealthBuffRemover HealthBuffRemover { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<RemoveBuffEffect>(ProcessEffect);
		}

		public void ProcessEffect(RemoveBuffEffect effect)
		{
			Entity target = Model.GetEntityById(effect.TargetId);
			// One matcher built from the effect's GroupId serves both stats, and BuffSystem stamps
			// a GroupId onto each health and attack modifier it adds.
			var groupMatcher = new GroupedIntModifierMatcher(effect.GroupId);
			HealthBuffRemover.RemoveBuffsAndRecordInHistory(target, groupMatcher);
			AttackBuffRemover.RemoveBuffsAndRecordInHistory(target, groupMatcher);
		}
	}

	/// <summary>
	/// When adding delta to value, we don't want the result to go
	/// below `floor`. This returns the new adjusted delta.
	/// </summary>
	/// <example>
	/// <code>
	/// // Increasing a value. Nothing special about the result.
	/// FloorDeltaCalculator.FloorDelta(5, 10, 0); // => 5
	/// 
	/// // Decreasing a value, but the change margin is not too big.
	/// FloorDeltaCalculator.FloorDelta(-2, 10, 0); // => -2
	///
	/// // Decreasing a value, resulting in the new value going below the floor.
	/// // This returns the adjusted value.
	/// FloorDeltaCalculator.FloorDelta(-12, 10, 0); // => -10
	///
	/// // Start at the floor, and try to go below. No change results.
	/// FloorDeltaCalculator.FloorDelta(-2, 0, 0); // => 0
	/// </code>
	/// </example>
	public class FloorDeltaCalculator
	{
		public static int FloorDelta(int incomingDelta, int currentAmount, int floor)
		{
			// Worked case with a non-zero floor: delta -7, current 5 and floor 2 give newAmount
			// -2, which is below 2. The result is -7 - (-2 - 2) = -3, and 5 + -3 lands exactly on
			// 2.
			int newAmount = currentAmount + incomingDelta;

			if (newAmount >= floor)
			{
				return incomingDelta;
			}

			// Wanting 'newAmount' to be 'floor'
			return incomingDelta - (newAmount - floor);
		}
	}
}
