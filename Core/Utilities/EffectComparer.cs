using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Effects.EntityQuery;

namespace BravoNor.Core.Utilities
{
    public interface EffectComparer
    {
        /// <summary>
        /// Tells whether the given effect meets this comparer's rule.
        /// </summary>
        bool Matches(Effect effect);
    }
}
