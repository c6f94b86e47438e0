using BravoNor.Core.Annotations;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems.Utilities
{
    public interface TurnEffectsFactory
    {
        /// <summary>
        /// Creates effect(s) which should trigger on turn start
        /// </summary>
        /// <returns>The list of turn effects</returns>
        PoolableList<Effect> CreateTurnEffects();
    }
}
