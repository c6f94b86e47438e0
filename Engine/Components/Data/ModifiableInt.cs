using System.Collections.Generic;
using BravoNor.Engine.Utilities;

namespace BravoNor.Engine.Components.Data
{
    /// <summary>
    /// A base value with an ordered list of pooled modifiers; ModifiableIntCalculator gives its value.
    /// Only BaseValue is serialized.
    /// </summary>
    public class ModifiableInt : DeepCopyable
    {
        public int BaseValue;
        public List<IntModifier> Modifiers = new List<IntModifier>();

        public void AddModifier(IntModifier modifier)
        {
            Modifiers.Add(modifier);
        }

        /// <summary>
        /// The modifiers the matcher accepts, in order, in a pooled list the caller returns.
        /// </summary>
        public PoolableList<IntModifier> FindExpiredModifiers(IntModifierMatcher matcher, InstanceManager instances)
        {
            PoolableList<IntModifier> expired = instances.Acquire<PoolableList<IntModifier>>(false);
            foreach (IntModifier modifier in Modifiers)
            {
                if (matcher.Matches(modifier))
                {
                    expired.Add(modifier);
                }
            }
            return expired;
        }

        /// <summary>
        /// Takes the given modifiers out and returns them to the pool.
        /// </summary>
        public void RemoveModifiers(IEnumerable<IntModifier> modifiers, InstanceManager instances)
        {
            foreach (IntModifier modifier in modifiers)
            {
                if (Modifiers.Remove(modifier))
                {
                    instances.Return(modifier);
                }
            }
        }

        /// <summary>
        /// Drops every modifier (back to the pool), leaving the value at BaseValue.
        /// </summary>
        public void ReturnModifiersToPool(InstanceManager instances)
        {
            foreach (IntModifier modifier in Modifiers)
            {
                instances.Return(modifier);
            }
            Modifiers.Clear();
        }

        /// <summary>
        /// Makes every waiting modifier count from now on.
        /// </summary>
        public void ActivateAllModifiers()
        {
            foreach (IntModifier modifier in Modifiers)
            {
                modifier.ActivationTime = ActivationTime.Immediate;
            }
        }

        /// <summary>
        /// Copies the base value and the modifiers into a new list of copies (acquired from instances),
        /// so the two never share a modifier.
        /// </summary>
        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            ModifiableInt other = (ModifiableInt)source;
            BaseValue = other.BaseValue;
            List<IntModifier> copies = new List<IntModifier>(other.Modifiers.Count);
            foreach (IntModifier modifier in other.Modifiers)
            {
                IntModifier copy = instances != null ? instances.Acquire<IntModifier>(false) : new IntModifier();
                copy.DeepCopyFrom(modifier, instances);
                copies.Add(copy);
            }
            Modifiers = copies;
        }
    }
}
