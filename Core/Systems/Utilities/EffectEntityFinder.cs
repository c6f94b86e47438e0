using BravoNor.Core.Annotations;
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities
{
    public interface EffectEntityFinder
    {
        /// <summary>
        /// Finds all entities containing effects that can be triggered
        /// </summary>
        /// <returns>The list of entities containing the effects</returns>
        PoolableList<Entity> AcquireEffectEntityList(EntityQueryContext context);
    }
}
