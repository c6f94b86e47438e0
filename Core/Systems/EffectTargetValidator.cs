/*
 * Checks that an effect's target still exists and, when the effect asks for it, still satisfies
 * the owning entity's primary target filter, or failing that the additional target rule.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Engine;
    using BravoNor.Engine.Components;
    using BravoNor.Engine.Queries;

    public class EffectTargetValidator
    {
        [Inject]
        public EntityModel Model
        {
            private get;
            set;
        }

        [Inject]
        public AdditionalTargetValidator AdditionalTargetValidator
        {
            private get;
            set;
        }

        /// <summary>
        /// Checks run in order: no target (-1) passes, a removed target fails, and effects that do
        /// not require target validation pass without any query.
        /// </summary>
        public bool HasValidTarget(Effect effect, Entity effectEntity, EntityQueryContext context)
        {
            if (-1 == effect.TargetId)
            {
                return true;
            }

            Entity target = this.Model.GetEntityById(effect.TargetId);

            if (target == null)
            {
                return false;
            }

            if (!effect.RequiresTargetValidation)
            {
                return true;
            }

            return this.IsTargetable(target, effect, effectEntity, context);
        }

        private bool IsTargetable(Entity target, Effect effect, Entity effectEntity, EntityQueryContext context)
        {
            PrimaryTargetFilter filter = effectEntity.GetComponent<PrimaryTargetFilter>();

            // The || short-circuits, so AdditionalTargetValidator is consulted only when the
            // primary query rejects the target.
            return filter.Query.Matches(target, context) || this.AdditionalTargetValidator.IsValidTarget(target, effect, context, filter);   
        }
    }
}
