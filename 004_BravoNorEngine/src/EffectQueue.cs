using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// Effects in groups. Groups added after the current group are placed after it and after earlier
    /// such groups, so the consequences of a group run right after it, in the order they were added.
    /// </summary>
    public class EffectQueue : EffectCollection
    {
        private readonly List<List<Effect>> groups = new List<List<Effect>>();
        private int insertAfterCount;
        private Effect routedEffect;

        public bool CurrentEffectRouted
        {
            get { return routedEffect != null && ReferenceEquals(routedEffect, Peek()); }
        }

        public Effect Peek()
        {
            return groups.Count == 0 ? null : groups[0][0];
        }

        public void MarkCurrentEffectRouted()
        {
            routedEffect = Peek();
        }

        public void Shift()
        {
            if (groups.Count == 0)
            {
                return;
            }
            List<Effect> front = groups[0];
            front.RemoveAt(0);
            if (front.Count == 0)
            {
                groups.RemoveAt(0);
                insertAfterCount = 0;
            }
            routedEffect = null;
        }

        public bool ShiftWillChangeGroup()
        {
            return groups.Count == 0 || groups[0].Count == 1;
        }

        public void AddGroup(params Effect[] effects)
        {
            List<Effect> group = ToGroup(effects);
            if (group != null)
            {
                groups.Add(group);
            }
        }

        public void AddAfterCurrentGroup(params Effect[] effects)
        {
            AddAfterCurrentGroup((IEnumerable<Effect>)effects);
        }

        public void AddAfterCurrentGroup(IEnumerable<Effect> effects)
        {
            List<Effect> group = ToGroup(effects);
            if (group == null)
            {
                return;
            }
            if (groups.Count == 0)
            {
                groups.Add(group);
                return;
            }
            int index = 1 + insertAfterCount;
            if (index > groups.Count)
            {
                index = groups.Count;
            }
            groups.Insert(index, group);
            insertAfterCount++;
        }

        public void AddToCurrentGroup(params Effect[] effects)
        {
            AddToCurrentGroup((IEnumerable<Effect>)effects);
        }

        public void AddToCurrentGroup(IEnumerable<Effect> effects)
        {
            List<Effect> group = ToGroup(effects);
            if (group == null)
            {
                return;
            }
            if (groups.Count == 0)
            {
                groups.Add(group);
                return;
            }
            groups[0].AddRange(group);
        }

        public void InterruptQueue(params Effect[] effects)
        {
            List<Effect> group = ToGroup(effects);
            if (group == null)
            {
                return;
            }
            groups.Insert(0, group);
            insertAfterCount = 0;
        }

        public void Reset(InstanceManager instances)
        {
            if (instances != null)
            {
                foreach (List<Effect> group in groups)
                {
                    foreach (Effect effect in group)
                    {
                        instances.Return(effect);
                    }
                }
            }
            groups.Clear();
            insertAfterCount = 0;
            routedEffect = null;
        }

        /// <summary>
        /// Replaces this queue with deep copies of the source's groups, keeping its insertion cursor
        /// and whether its current effect was routed.
        /// </summary>
        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            EffectQueue other = (EffectQueue)source;
            if (ReferenceEquals(other, this))
            {
                return;
            }
            Reset(instances);
            Dictionary<Effect, Effect> copies = new Dictionary<Effect, Effect>(ReferenceEqualityComparer.Instance);
            foreach (List<Effect> sourceGroup in other.groups)
            {
                List<Effect> group = new List<Effect>(sourceGroup.Count);
                foreach (Effect effect in sourceGroup)
                {
                    Effect copy;
                    if (!copies.TryGetValue(effect, out copy))
                    {
                        copy = (Effect)ObjectCopier.CopyValue(effect, instances);
                        copies[effect] = copy;
                    }
                    group.Add(copy);
                }
                groups.Add(group);
            }
            insertAfterCount = other.insertAfterCount;
            routedEffect = other.CurrentEffectRouted ? Peek() : null;
        }

        private static List<Effect> ToGroup(IEnumerable<Effect> effects)
        {
            if (effects == null)
            {
                return null;
            }
            List<Effect> group = new List<Effect>();
            foreach (Effect effect in effects)
            {
                if (effect != null)
                {
                    group.Add(effect);
                }
            }
            return group.Count == 0 ? null : group;
        }
    }
}
