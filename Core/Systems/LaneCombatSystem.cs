/*
 * Handles one lane's combat. On a start it records the lane id and asks CombatEffectCreator for
 * that lane's combat effects. Those effects are queued after the current group, followed by state
 * checks, and the pooled list is then returned to InstanceManager. A lane combat end only writes a
 * record with the lane id.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class LaneCombatSystem : EffectSystem
	{
		[Inject]
		public EffectCollection EffectQueue { private get; set; }

		[Inject]
		public InstanceManager InstanceManager { private get; set; }

		[Inject]
		public CombatEffectCreator CombatUtils { private get; set; }

		[Inject]
		public History History { private get; set; }

		[Inject]
		public StateCheckEffectAdder StateCheckEffectAdder { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<LaneCombatStartEffect>(ProcessStartEffect);
			router.RegisterForEffect<LaneCombatEndEffect>(ProcessEndEffect);
		}

		public void ProcessStartEffect(LaneCombatStartEffect effect)
		{
			LaneCombatStartRecord record = History.AddRecord<LaneCombatStartRecord>();
			record.LaneId = effect.TargetId;
			PoolableList<Effect> combatEffects = CombatUtils.CreateCombatEffectsForLane(effect.TargetId);
			QueueEffects(combatEffects);
			// The pooled list is handed back once QueueEffects has finished with it and is not
			// touched again here.
			InstanceManager.Return(combatEffects);
		}

		private void ProcessEndEffect(LaneCombatEndEffect effect)
		{
			LaneCombatEndRecord record = History.AddRecord<LaneCombatEndRecord>();
			record.LaneId = effect.TargetId;
		}

		private void QueueEffects(ICollection<Effect> effects)
		{
			int numEffects = effects.Count;
			// An empty list queues nothing, and no state checks are added either, so a lane with
			// no combat effects leaves the queue unchanged.
			if (numEffects <= 0)
			{
				return;
			}
			EffectQueue.AddAfterCurrentGroup(effects);
			StateCheckEffectAdder.AddStateCheckEffectsAfterCurrentGroup();
		}
	}
}
