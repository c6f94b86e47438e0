/*
 * On a reset effect, finds every entity with a LaneCombatHistory component and resets it. The
 * query is taken from the InstanceManager pool and returned once the finder has run. The matches
 * are sorted with LocationSorter first, so resets happen in location order.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class ResetLaneCombatHistorySystem : EffectSystem
	{
		[Inject] public InstanceManager Instances { private get; set; }
		[Inject] public EntityFinder Finder { private get; set; }
		[Inject] public LocationSorter LocationSorter { private get; set; }


		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<ResetLaneCombatHistoryEffect>(ProcessEffect);
		}

		private void ProcessEffect(ResetLaneCombatHistoryEffect effect)
		{
			foreach(var entity in FindEntitiesWithLaneCombatHistory()) 
			{
				entity.GetComponent<LaneCombatHistory>().Reset();
			}
		}

		private IEnumerable<Entity> FindEntitiesWithLaneCombatHistory()
		{
			var query = HasComponentQuery.GetInstance<LaneCombatHistory>(Instances);
			var entities = Finder.FindEntities(query);
			ListSorter.Sort(entities, LocationSorter);
			// The query is no longer needed once the results are found; only the sorted list is
			// used afterwards.
			Instances.Return(query);
			return entities;
		}
	}
}
