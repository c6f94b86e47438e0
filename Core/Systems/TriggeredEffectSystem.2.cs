using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Systems
{
    public interface TriggeredEffectSystem : EffectSystem
    {
        /// <summary>
        /// Write-only, so the finder is supplied from outside and cannot be read back.
        /// </summary>
        EffectEntityFinder Finder { set; }
    }
}
