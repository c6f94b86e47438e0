/*
 * Implements DynamicDifficultyService by leaving player initialization data unchanged.
 */
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Services {
    public class NullDynamicDifficultyService : DynamicDifficultyService {
        public void ModifyPlayerData(PlayerInitializationData playerData) { }
    }
}
