/*
 * Routes each effect to handlers kept in registration order, each bound either to one exact effect
 * type or to every effect. Registering appends to a list and empties a per-type cache. RouteEffect
 * asks GetHandlers for the handler array of the effect's runtime type, which is built once by
 * filtering the list and kept until the next registration. Routing stops before the next handler
 * once the effect reports IsCancelled.
 */
using System;
using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// Hands each effect to the registered handlers, in the order they were registered. Typed handlers
    /// get only effects of exactly their type; once an effect is cancelled no further handler sees it.
    /// </summary>
    public class EffectRouter
    {
        private readonly List<KeyValuePair<Type, Action<Effect>>> Handlers = new List<KeyValuePair<Type, Action<Effect>>>();
        private readonly Dictionary<Type, Action<Effect>[]> HandlersByType = new Dictionary<Type, Action<Effect>[]>();

        public void RegisterForEffect<T>(Action<T> handler) where T : Effect
        {
            // The cast cannot fail, because GetHandlers hands a typed entry only effects whose
            // runtime type is exactly T.
            Register(typeof(T), effect => handler((T)effect));
        }

        public void RegisterForAllEffects(Action<Effect> handler)
        {
            Register(null, handler);
        }

        public void RegisterForAllEffects(EffectProcessor processor)
        {
            Register(null, processor.ProcessEffect);
        }

        public void RouteEffect(Effect effect)
        {
            foreach (Action<Effect> handler in GetHandlers(effect.GetType()))
            {
                // This is checked before every call. An effect cancelled beforehand reaches no
                // handler, and a handler that cancels it keeps it from all later ones.
                if (effect.IsCancelled)
                {
                    return;
                }
                handler(effect);
            }
        }

        private void Register(Type effectType, Action<Effect> handler)
        {
            Handlers.Add(new KeyValuePair<Type, Action<Effect>>(effectType, handler));
            // Cached arrays would miss the new handler, so every entry is dropped and rebuilt on
            // the next lookup.
            HandlersByType.Clear();
        }

        private Action<Effect>[] GetHandlers(Type effectType)
        {
            Action<Effect>[] result;
            if (!HandlersByType.TryGetValue(effectType, out result))
            {
                List<Action<Effect>> matching = new List<Action<Effect>>();
                foreach (KeyValuePair<Type, Action<Effect>> entry in Handlers)
                {
                    // The match is exact, so a handler registered for AttackInLaneEffect never
                    // receives an ExtraAttackInLaneEffect.
                    if (entry.Key == null || entry.Key == effectType)
                    {
                        matching.Add(entry.Value);
                    }
                }
                result = matching.ToArray();
                HandlersByType[effectType] = result;
            }
            return result;
        }
    }
}
