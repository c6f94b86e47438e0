/*
 * Marks the effect entity behind every processed effect with a Triggered component.
 * Triggered-ability start and end markers are skipped, as are effects with no effect entity (-1).
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Engine;
    using BravoNor.Engine.Components;
    using BravoNor.Engine.Effects;

    public class EffectEntityTriggeredSystem : EffectSystem
    {
        [Inject]
        public EntityModel Model
        {
            private get;
            set;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForAllEffects(this.ProcessEffect);
        }

        private void ProcessEffect(Effect effect)
        {
            if (this.ShouldProcessEffect(effect))
            {
                // GetOrAddComponent means repeated effects from the same entity leave a single
                // Triggered component.
                this.Model.GetEntityById(effect.EffectEntityId).GetOrAddComponent<Triggered>();
            }
        }

        private bool ShouldProcessEffect(Effect effect)
        {
            if (effect is TriggeredAbilityStartEffect)
            {
                return false;
            }

            if (effect is TriggeredAbilityEndEffect)
            {
                return false;
            }

            // -1 marks an effect with no owning effect entity, so there is nothing to mark.
            if (-1 == effect.EffectEntityId)
            {
                return false;
            }

            return true;
        }
    }
}
