/*
 * On StartGameEffect, finds every entity with a SuperpowerPool and queues a ShuffleCardPoolEffect
 * targeting each pool whose ShuffleAtStartOfGame flag is set.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems
{
	public class ShuffleSuperpowerPoolsAtStartOfGameSystem : EffectSystem
	{
		[Inject]
		public InstanceManager InstanceManager { private get; set; }

		[Inject]
		public EntityFinder EntityFinder { private get; set; }

		[Inject]
		public EffectCollection EffectCollection { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<StartGameEffect>(ProcessEffect);
		}

		public void ProcessEffect(StartGameEffect effect)
		{
			// The query object is pooled and is returned after the loop; it is not needed once the
			// entity list has been found.
			HasComponentQuery hasSuperpowerPoolQuery =
				HasComponentQuery.GetInstance<SuperpowerPool>(InstanceManager);
			List<Entity> superpowerPoolEntities = EntityFinder.FindEntities(hasSuperpowerPoolQuery);
			foreach (Entity poolEntity in superpowerPoolEntities)
			{
				SuperpowerPool superpowerPool = poolEntity.GetComponent<SuperpowerPool>();
				if (superpowerPool.ShuffleAtStartOfGame)
				{
					AddShuffleSuperpowerPoolEffect(poolEntity);
				}
			}
			InstanceManager.Return(hasSuperpowerPoolQuery);
		}

		private void AddShuffleSuperpowerPoolEffect(Entity poolEntity)
		{
			ShuffleCardPoolEffect shuffleCardPoolEffect
				= InstanceManager.Acquire<ShuffleCardPoolEffect>(true);
			shuffleCardPoolEffect.TargetId = poolEntity.Id;
			// Each shuffle goes into its own group, one per flagged pool; if no pool is flagged,
			// nothing is queued.
			EffectCollection.AddGroup(shuffleCardPoolEffect);
		}
	}
}
