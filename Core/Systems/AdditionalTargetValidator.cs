/*
 * Checks whether an entity can serve as an effect's additional target. It does this by re-running
 * the filter's additional query from the viewpoint of the effect's additional target source.
 * EffectTargetValidator uses it only after the primary target query has failed.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Engine;
    using BravoNor.Engine.Components;

    public class AdditionalTargetValidator
    {
        [Inject]
        public InstanceManager Instances
        {
            private get;
            set;
        }
        
        /// <summary>
        /// Only the IsValidForOriginalQuery type is evaluated; any other AdditionalTargetType
        /// leaves isValid false, so the target is rejected.
        /// </summary>
        public bool IsValidTarget(Entity target, Effect effect, EntityQueryContext context, TargetEntityFilter filter)
        {
            bool isValid = false;

            if (filter.AdditionalTargetType == AdditionalTargetType.IsValidForOriginalQuery)
            {
                // The context is pooled and must be handed back to Instances once the match is
                // done, which the next two lines do.
                EntityQueryContext additionalContext = this.CreateAdditionalTargetContext(effect, context);
                isValid = filter.AdditionalTargetQuery.Matches(target, additionalContext);
                this.Instances.Return(additionalContext);
            }

            return isValid;
        }

        private EntityQueryContext CreateAdditionalTargetContext(Effect effect, EntityQueryContext context)
        {
            // Builds a pooled copy of the caller's effect context so the caller's own SelfId is
            // left untouched; only SelfId is replaced, with the effect's AdditionalTargetSourceId.
            EntityQueryContext additionalContext = this.Instances.Acquire<EntityQueryContext>();
            additionalContext.EffectContext.CopyFrom(context.EffectContext);
            additionalContext.SelfId = effect.AdditionalTargetSourceId;
            return additionalContext;
        }
    }
}
