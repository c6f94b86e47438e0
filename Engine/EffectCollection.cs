using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// The queue of pending effects, in groups. The front effect of the front group is the current one.
    /// </summary>
    public interface EffectCollection : DeepCopyable
    {
        /// <summary>The current effect, or null when the collection is empty.</summary>
        Effect Peek();

        /// <summary>Appends one new group at the end.</summary>
        void AddGroup(params Effect[] effects);

        /// <summary>Inserts one new group after the current group and after the groups inserted so far from it.</summary>
        void AddAfterCurrentGroup(params Effect[] effects);

        void AddAfterCurrentGroup(IEnumerable<Effect> effects);

        /// <summary>Appends to the end of the current group.</summary>
        void AddToCurrentGroup(params Effect[] effects);

        void AddToCurrentGroup(IEnumerable<Effect> effects);

        /// <summary>True when the current effect is the last one of its group.</summary>
        bool ShiftWillChangeGroup();

        /// <summary>Puts a new group in front of everything else.</summary>
        void InterruptQueue(params Effect[] effects);

        /// <summary>Moves past the current effect.</summary>
        void Shift();

        /// <summary>Whether the current effect has already been routed.</summary>
        bool CurrentEffectRouted { get; }

        void MarkCurrentEffectRouted();

        /// <summary>Empties the collection, returning its effects to the pool.</summary>
        void Reset(InstanceManager instances);
    }
}
