/*
 * Removes one card id from the ActiveTargets list of every entity that has the component, so no
 * continuous effect still tracks that card. An id that a list does not hold is passed to Remove
 * anyway.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems.Utilities
{
    public class ActiveTargetRemover
    {
        [Inject]
        public EntityFinder Finder { private get; set; }

        private readonly EntityQuery ActiveTargetQuery =
            new HasComponentQuery(typeof(ActiveTargets));

        public virtual void RemoveFromActiveTargets(int cardId)
        {
            foreach (Entity entity in Finder.FindEntities(ActiveTargetQuery))
            {
                ActiveTargets activeTargets = entity.GetComponent<ActiveTargets>();
                activeTargets.TargetIds.Remove(cardId);
            }
        }
    }
}
