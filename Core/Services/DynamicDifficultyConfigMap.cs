/*
 * Keeps one DynamicDifficultyConfig per string player id, which PveDynamicDifficultyService looks
 * up when adjusting a deck.
 */
using System.Collections.Generic;

namespace BravoNor.Core.Services {
    public class DynamicDifficultyConfigMap {

        private readonly Dictionary<string, DynamicDifficultyConfig> DifficultyMap = new Dictionary<string, DynamicDifficultyConfig>();

        public virtual void SetConfigForPlayer(string playerId, DynamicDifficultyConfig config) {
            // Indexer assignment replaces any earlier config for the same id instead of throwing
            // on a duplicate key.
            DifficultyMap[playerId] = config;
        }

        public virtual DynamicDifficultyConfig GetConfigForPlayer(string playerId) {
            DynamicDifficultyConfig config;
            // An unknown id leaves config null, so callers get null instead of an exception.
            DifficultyMap.TryGetValue(playerId, out config);
            return config;
        }
    }
}
