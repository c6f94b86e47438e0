using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// Superblock effects parked until a superblock check moves them into the queue.
    /// </summary>
    public class SuperBlockEffectCollection : DeepCopyable
    {
        private readonly List<Effect> effects = new List<Effect>();

        public void Add(Effect effect)
        {
            effects.Add(effect);
        }

        public IList<Effect> GetEffects()
        {
            return effects;
        }

        /// <summary>
        /// Removes the entries 0..index inclusive.
        /// </summary>
        public void ClearUpTo(int index)
        {
            int count = index + 1;
            if (count > effects.Count)
            {
                count = effects.Count;
            }
            if (count > 0)
            {
                effects.RemoveRange(0, count);
            }
        }

        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            SuperBlockEffectCollection other = (SuperBlockEffectCollection)source;
            if (ReferenceEquals(other, this))
            {
                return;
            }
            effects.Clear();
            foreach (Effect effect in other.effects)
            {
                effects.Add((Effect)ObjectCopier.CopyValue(effect, instances));
            }
        }
    }
}
