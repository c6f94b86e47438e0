using System.Collections.Generic;
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities
{
    public interface TriggeredEffectGrouper
    {
        /// <summary>
        /// One overload takes a plain list of effects, the other takes an EffectCollection.
        /// </summary>
        void AddGroup(List<Effect> groupEffects, List<Effect> effects, int effectEntityId);

        void AddGroup(EffectCollection effectCollection, List<Effect> effects, int effectEntityId);
    }
}
