/*
 * Adjusts a player's initialization data in place to apply dynamic difficulty; the method returns
 * nothing.
 */
using BravoNor.Core.AI;
using BravoNor.Engine.Dtos;
using BravoNor.Core.Serialization;
using BravoNor.Engine;
using BravoNor.Core.Services;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Services
{
    public interface DynamicDifficultyService
    {
        void ModifyPlayerData(PlayerInitializationData playerData);
    }
}
