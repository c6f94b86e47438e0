/*
 * Finds cards that should leave play and discards them, repeating the check until it finds
 * nothing. The query is built once per instance. A card matches when it is in a lane, lacks Dead,
 * and either has zero health or carries MarkedForDeath. Any entity with OneTimeEffectZoneElement
 * matches with no other condition. Each CheckDeathEffect that finds matches queues discard effects
 * plus one more CheckDeathEffect after the current group.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Core.Systems
{
	public class CardDeathSystem : EffectSystem
	{
		[Inject]
		public InstanceManager InstanceManager { private get; set; }

		[Inject]
		public EntityFinder Finder { private get; set; }

		[Inject]
		public CardInPlayDiscarder CardInPlayDiscarder { private get; set; }

		[Inject]
		public EffectCollection Effects { private get; set; }

		private readonly EntityQuery DeadCardQuery = CreateCardQuery();

        private static EntityQuery CreateCardQuery()
        {
	        EntityQuery deadCardInLaneQuery = CreateDeadCardInLaneQuery();
            EntityQuery oneTimeEffectZoneQuery = CreateOneTimeEffectZoneQuery();

            var compositeQuery = new CompositeAnyQuery();
            compositeQuery.AddQuery(deadCardInLaneQuery);
            compositeQuery.AddQuery(oneTimeEffectZoneQuery);
            return compositeQuery;
        }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<CheckDeathEffect>(ProcessEffect);
		}

		public void ProcessEffect(CheckDeathEffect effect)
		{
			List<Entity> deadCards = Finder.FindEntities(DeadCardQuery);

			// An empty result queues nothing, and that is what ends the chain of follow-up death
			// checks.
			if (deadCards.Count > 0)
			{
				DiscardCards(deadCards);
			}
		}

		private void DiscardCards(List<Entity> deadCards)
		{
			CardInPlayDiscarder.CreateAndQueueDiscardEffects(deadCards);
			// A fresh check is needed to catch cards killed by the discards themselves, since this
			// pass's list was gathered before they ran.
			CheckDeathEffect secondCheckDeathEffect =
				InstanceManager.Acquire<CheckDeathEffect>(true);
            
			// The second one will be ignored if none of the created discard
			// effects cause any cards to be killed.
			Effects.AddAfterCurrentGroup(secondCheckDeathEffect);
		}

		private static EntityQuery CreateOneTimeEffectZoneQuery()
		{
			// This branch has no lane or health condition, so every entity in the one-time effect
			// zone is swept up on each check.
			return new HasComponentQuery(typeof(OneTimeEffectZoneElement));
		}

		private static EntityQuery CreateDeadCardInLaneQuery()
		{
			EntityQuery deadCardQuery = CreateDeadCardQuery();

			var deadCardInLaneQuery = new CompositeAllQuery();
			deadCardInLaneQuery.AddQuery(deadCardQuery);
			deadCardInLaneQuery.AddQuery(new InLaneQuery());
			// Cards that already have a Dead component are excluded, so this branch never matches
			// them again.
			deadCardInLaneQuery.AddQuery(new LacksComponentQuery(typeof(Dead)));

			return deadCardInLaneQuery;
		}

		private static EntityQuery CreateDeadCardQuery()
		{
			var compositeQuery = new CompositeAnyQuery();
			compositeQuery.AddQuery(new ZeroHealthQuery());
			compositeQuery.AddQuery(new HasComponentQuery(typeof(MarkedForDeath)));
			return compositeQuery;
		}
	}
}
