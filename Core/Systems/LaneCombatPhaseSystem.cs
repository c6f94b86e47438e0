/*
 * Runs the combat phase. On a phase start it walks the lanes in combat order. For each lane it
 * queues, after the current group, a pre-start effect, state checks and a lane combat start, then
 * a lane combat end and more state checks. It then records the phase start. A phase end only
 * writes its record.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class LaneCombatPhaseSystem : EffectSystem
	{
		[Inject]
		public InstanceManager Instances { private get; set; }

		[Inject]
		public EffectCollection Effects { private get; set; }

		[Inject]
		public PlayableLocationEntityFinder LaneFinder { private get; set; }

		[Inject]
		public History History { private get; set; }

		[Inject]
		public StateCheckEffectAdder StateCheckEffectAdder { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<CombatPhaseStartEffect>(ProcessEffect);
			router.RegisterForEffect<CombatPhaseEndEffect>(ProcessEnd);
		}

		public void ProcessEffect(CombatPhaseStartEffect effect)
		{
			// Lanes are taken in the order FindLaneEntitiesInCombatOrder returns, and each lane's
			// start and end effects are queued together before the next lane's.
			IList<Entity> lanes = LaneFinder.FindLaneEntitiesInCombatOrder();
			foreach (Entity lane in lanes)
			{
				CreateCombatStartEffectForLane(lane);
				CreateCombatEndEffectForLane(lane);
			}
			// The record is written when the effects are queued, before any lane combat has run.
			History.AddRecord<CombatPhaseStartRecord>();
		}

		public void ProcessEnd(CombatPhaseEndEffect effect)
		{
			History.AddRecord<CombatPhaseEndRecord>();
		}

		private void CreateCombatStartEffectForLane(Entity lane)
		{
			LaneCombatPreStartEffect preStart = Instances.Acquire<LaneCombatPreStartEffect>();
			preStart.TargetId = lane.Id;
			Effects.AddAfterCurrentGroup(new Effect[] { preStart });

			// State checks sit between the pre-start and the start of each lane's combat.
			StateCheckEffectAdder.AddStateCheckEffectsAfterCurrentGroup();

			LaneCombatStartEffect startCombat = Instances.Acquire<LaneCombatStartEffect>();
			startCombat.TargetId = lane.Id;
			Effects.AddAfterCurrentGroup(new Effect[] { startCombat });
		}

		private void CreateCombatEndEffectForLane(Entity lane)
		{
			LaneCombatEndEffect endCombat = Instances.Acquire<LaneCombatEndEffect>();
			endCombat.TargetId = lane.Id;
			Effects.AddAfterCurrentGroup(new Effect[] { endCombat });

			// Another round of state checks follows each lane's end effect.
			StateCheckEffectAdder.AddStateCheckEffectsAfterCurrentGroup();
		}
	}
}
