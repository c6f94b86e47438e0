/*
 * Keeps effects in insertion order, hands out the live list, drops a handled prefix, and
 * deep-copies itself element by element through ObjectCopier.
 */
using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// Superblock effects parked until a superblock check moves them into the queue.
    /// </summary>
    public class SuperBlockEffectCollection : DeepCopyable
    {
        private readonly List<Effect> Effects = new List<Effect>();

        public void Add(Effect effect)
        {
            Effects.Add(effect);
        }

        /// <summary>
        /// Returns the internal list itself, so callers see later changes and can alter it.
        /// </summary>
        public IList<Effect> GetEffects()
        {
            return Effects;
        }

        /// <summary>
        /// Removes the entries 0..index inclusive.
        /// </summary>
        public void ClearUpTo(int index)
        {
            // Clamped to Count: with 3 effects ClearUpTo(5) removes all 3; any index below 0 gives
            // a count of 0 or less and removes none.
            int count = index + 1;
            if (count > Effects.Count)
            {
                count = Effects.Count;
            }
            if (count > 0)
            {
                Effects.RemoveRange(0, count);
            }
        }

        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            SuperBlockEffectCollection other = (SuperBlockEffectCollection)source;
            // Copying from itself would clear the list before reading it.
            if (ReferenceEquals(other, this))
            {
                return;
            }
            Effects.Clear();
            foreach (Effect effect in other.Effects)
            {
                Effects.Add((Effect)ObjectCopier.CopyValue(effect, instances));
            }
        }
    }
}
