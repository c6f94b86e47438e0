/*
 * Creates one pooled effect per registered type, in registration order, and sets no player id on
 * any of them.
 */
using System;
using System.Collections.Generic;
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities {
    public class TypedTurnEffectsFactory : TurnEffectsFactory {
        [Inject]
        public InstanceManager Instances { private get; set; }

        private readonly List<Type> EffectTypes = new List<Type>();

        /// <summary>
        /// Registering the same type twice yields two effects of that type on each call.
        /// </summary>
        public void AddEffectType<T>() where T : Effect {
            EffectTypes.Add(typeof(T));
        }

        public PoolableList<Effect> CreateTurnEffects() {
            var effects = Instances.Acquire<PoolableList<Effect>>();
            foreach (var effectType in EffectTypes) {
                var effect = (Effect)Instances.Acquire(effectType);
                effects.Add(effect);
            }
            return effects;
        }
    }
}
