/*
 * Serializable per-player difficulty settings; PveDynamicDifficultyService reads the
 * deck-replacement fields.
 */
using System;

namespace BravoNor.Core.Services {
    [Serializable]
    public class DynamicDifficultyConfig {
        public int MinEloRange;
        public int MaxEloRange;
        public int NumCardsToReplace;
        public int PlantReplacementGuid;
        public int ZombieReplacementGuid;
        public int AiEloBonus;
    }
}
