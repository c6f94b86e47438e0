/*
 * Tells whether a given effect matches this comparer.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Utilities
{
    public interface EffectComparer
    {
        bool Matches(Effect effect);
    }
}
