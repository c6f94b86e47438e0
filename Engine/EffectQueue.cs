/*
 * Holds pending effects as a list of groups, where the first effect of the first group is current
 * and no group is ever empty. EffectCollectionProcessor peeks, marks the current effect routed,
 * routes it and shifts; additions made meanwhile land at the back, right after the current group,
 * inside it, or in front of all. InsertAfterCount remembers how many groups were placed after the
 * current one, so each new consequence goes behind earlier ones, and it drops to 0 whenever the
 * current group changes.
 */
using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// Effects in groups. Groups added after the current group are placed after it and after earlier
    /// such groups, so the consequences of a group run right after it, in the order they were added.
    /// </summary>
    public class EffectQueue : EffectCollection
    {
        private readonly List<List<Effect>> Groups = new List<List<Effect>>();
        /// <summary>
        /// Example: with [A], adding B then C after the current group gives [A,B,C] and count 2;
        /// AddGroup(D) gives [A,B,C,D]; adding E after current uses index 3, giving [A,B,C,E,D].
        /// </summary>
        private int InsertAfterCount;
        private Effect RoutedEffect;

        public bool CurrentEffectRouted
        {
            // Compared by reference with the front, so a new front after Shift or InterruptQueue
            // reads as not routed.
            get { return RoutedEffect != null && ReferenceEquals(RoutedEffect, Peek()); }
        }

        public Effect Peek()
        {
            // Indexing [0][0] is safe: ToGroup never yields an empty group and Shift removes a
            // group once it empties.
            return Groups.Count == 0 ? null : Groups[0][0];
        }

        public void MarkCurrentEffectRouted()
        {
            RoutedEffect = Peek();
        }

        public void Shift()
        {
            if (Groups.Count == 0)
            {
                return;
            }
            List<Effect> front = Groups[0];
            front.RemoveAt(0);
            if (front.Count == 0)
            {
                Groups.RemoveAt(0);
                // The next group is now current and has no consequences inserted after it yet.
                InsertAfterCount = 0;
            }
            RoutedEffect = null;
        }

        public bool ShiftWillChangeGroup()
        {
            // An empty queue also counts as changing group.
            return Groups.Count == 0 || Groups[0].Count == 1;
        }

        public void AddGroup(params Effect[] effects)
        {
            List<Effect> group = ToGroup(effects);
            if (group != null)
            {
                Groups.Add(group);
            }
        }

        public void AddAfterCurrentGroup(params Effect[] effects)
        {
            AddAfterCurrentGroup((IEnumerable<Effect>)effects);
        }

        public void AddAfterCurrentGroup(IEnumerable<Effect> effects)
        {
            List<Effect> group = ToGroup(effects);
            if (group == null || AddedAsOnlyGroup(group))
            {
                return;
            }
            int index = 1 + InsertAfterCount;
            // Clamped because List.Insert throws for an index past the end.
            if (index > Groups.Count)
            {
                index = Groups.Count;
            }
            Groups.Insert(index, group);
            InsertAfterCount++;
        }

        public void AddToCurrentGroup(params Effect[] effects)
        {
            AddToCurrentGroup((IEnumerable<Effect>)effects);
        }

        public void AddToCurrentGroup(IEnumerable<Effect> effects)
        {
            List<Effect> group = ToGroup(effects);
            if (group == null || AddedAsOnlyGroup(group))
            {
                return;
            }
            Groups[0].AddRange(group);
        }

        public void InterruptQueue(params Effect[] effects)
        {
            List<Effect> group = ToGroup(effects);
            if (group == null)
            {
                return;
            }
            Groups.Insert(0, group);
            // Later after-current insertions start right behind the interrupting group, which is
            // now current.
            InsertAfterCount = 0;
        }

        public void Reset(InstanceManager instances)
        {
            // With null instances the effects are dropped without going back to the pool.
            if (instances != null)
            {
                foreach (List<Effect> group in Groups)
                {
                    foreach (Effect effect in group)
                    {
                        instances.Return(effect);
                    }
                }
            }
            Groups.Clear();
            InsertAfterCount = 0;
            RoutedEffect = null;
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
            // Keyed by reference, so an effect object listed twice in the source is copied once
            // and shared the same way.
            Dictionary<Effect, Effect> copies = new Dictionary<Effect, Effect>(ReferenceEqualityComparer.Instance);
            foreach (List<Effect> sourceGroup in other.Groups)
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
                Groups.Add(group);
            }
            InsertAfterCount = other.InsertAfterCount;
            // Routed state is recomputed against the copied front instead of keeping the source's
            // effect reference.
            RoutedEffect = other.CurrentEffectRouted ? Peek() : null;
        }

        /// <summary>
        /// With no current group, the group becomes the only one; then there is nothing to place beside it.
        /// </summary>
        private bool AddedAsOnlyGroup(List<Effect> group)
        {
            if (Groups.Count > 0)
            {
                return false;
            }
            Groups.Add(group);
            return true;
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
            // Null entries are skipped; an empty result gives null so callers add no group.
            return group.Count == 0 ? null : group;
        }
    }
}
