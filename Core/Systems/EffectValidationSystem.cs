/*
 * Cancels any routed effect whose owning effect entity or source entity fails validation. The
 * entity check runs first, and the source check runs only when the entity check passes.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Engine;

    public class EffectValidationSystem : EffectSystem
    {
        [Inject]
        public EffectSourceValiator SourceValidator
        {
            private get;
            set;
        }

        [Inject]
        public EffectEntityValidator EffectEntityValidator
        {
            private get;
            set;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            // Registered for all effects, so every effect type goes through these checks.
            router.RegisterForAllEffects(this.ProcessEffect);
        }

        private void ProcessEffect(Effect effect)
        {
            if (this.ShouldCancel(effect))
            {
                effect.Cancel();
            }
        }

        /// <summary>
        /// Either failure alone is enough to cancel; an effect is kept only when both validators
        /// accept it.
        /// </summary>
        private bool ShouldCancel(Effect effect)
        {
            if (!this.IsValidEffectEntity(effect))
            {
                return true;
            }

            if (!this.IsValidSourceEntity(effect))
            {
                return true;
            }

            return false;
        }

        private bool IsValidSourceEntity(Effect effect)
        {
            return this.SourceValidator.HasValidSourceEntity(effect);
        }

        private bool IsValidEffectEntity(Effect effect)
        {
            return this.EffectEntityValidator.HasValidEffectEntity(effect);
        }
    }
}
