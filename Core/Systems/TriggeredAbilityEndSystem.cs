/*
 * When a triggered ability ends, moves its effect entity from the Triggered marker to the
 * TriggeredThisTurn and TriggeredThisGame markers. TriggeredEffectHistorySystem clears the
 * per-turn marker at each turn start, while the per-game marker stays. Effect entities without
 * Triggered are left untouched.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class TriggeredAbilityEndSystem : EffectSystem
    {
        #region Injections

        [Inject]
        public EntityModel Model { private get; set; }

        #endregion Injections

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<TriggeredAbilityEndEffect>(this.ProcessEffect);
        }

        private void ProcessEffect(TriggeredAbilityEndEffect effect)
        {
            Entity effectEntity = Model.GetEntityById(effect.EffectEntityId);

            if (effectEntity.HasComponent<Triggered>())
            {
                // GetOrAdd is used so that an entity already marked from an earlier trigger this
                // turn or game does not gain a second marker.
                effectEntity.GetOrAddComponent<TriggeredThisTurn>();
                effectEntity.GetOrAddComponent<TriggeredThisGame>();
                effectEntity.RemoveComponent<Triggered>();
            }
        }
    }
}
