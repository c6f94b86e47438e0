/*
 * Groups the effects that triggers create under the TriggerData object that produced them, so all
 * effects of one activation stay together until they are taken out. Add creates a key's list on
 * first use, and GetTriggeredEffects hands out the live dictionary rather than a copy. Clear
 * returns every key to the pool before emptying the dictionary. DeepCopyFrom clears this
 * collection first, then rebuilds it from the source with newly acquired keys and copied effects.
 */
using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// Effects created by triggers, waiting for the end of the current group, keyed by their trigger.
    /// </summary>
    public class TriggeredEffectCollection : DeepCopyable
    {
        private readonly Dictionary<TriggerData, List<Effect>> TriggeredEffects = new Dictionary<TriggerData, List<Effect>>();

        public void Add(TriggerData data, Effect effect)
        {
            List<Effect> effects;
            if (!TriggeredEffects.TryGetValue(data, out effects))
            {
                effects = new List<Effect>();
                TriggeredEffects[data] = effects;
            }
            effects.Add(effect);
        }

        public Dictionary<TriggerData, List<Effect>> GetTriggeredEffects()
        {
            return TriggeredEffects;
        }

        /// <summary>
        /// Returns the trigger data to the pool and forgets the effects (they have moved to the queue).
        /// </summary>
        public void Clear(InstanceManager instances)
        {
            // With no InstanceManager the entries are dropped, but their keys are not returned to
            // the pool.
            if (instances != null)
            {
                foreach (TriggerData data in TriggeredEffects.Keys)
                {
                    instances.Return(data);
                }
            }
            TriggeredEffects.Clear();
        }

        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            TriggeredEffectCollection other = (TriggeredEffectCollection)source;
            // Copying onto itself would clear the source before it is read, so the copy stops
            // here.
            if (ReferenceEquals(other, this))
            {
                return;
            }
            Clear(instances);
            foreach (KeyValuePair<TriggerData, List<Effect>> entry in other.TriggeredEffects)
            {
                // Each copy gets its own pooled TriggerData, so clearing one collection never
                // returns keys that the other still uses.
                TriggerData data = instances.Acquire<TriggerData>(false);
                data.EffectEntityId = entry.Key.EffectEntityId;
                data.OriginalTargetId = entry.Key.OriginalTargetId;
                List<Effect> effects = new List<Effect>(entry.Value.Count);
                foreach (Effect effect in entry.Value)
                {
                    effects.Add((Effect)ObjectCopier.CopyValue(effect, instances));
                }
                TriggeredEffects[data] = effects;
            }
        }
    }
}
