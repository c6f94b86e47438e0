/*
 * Adjusts a player's starting deck using the config stored for that player's string id, and does
 * nothing if none is stored. It removes NumCardsToReplace cards at random and appends the same
 * number of copies of one replacement card. Plants players get PlantReplacementGuid and every
 * other faction gets ZombieReplacementGuid.
 */
using System;
using BravoNor.Core.Utilities;
using BravoNor.Engine;

namespace BravoNor.Core.Services {
    public class PveDynamicDifficultyService : DynamicDifficultyService {
        [Inject]
        public MtRandom Rng { private get; set; }

        [Inject]
        public DynamicDifficultyConfigMap DynamicDifficultyConfigMap { private get; set; }

        public void ModifyPlayerData(PlayerInitializationData playerData) {
            var difficultyConfig = DynamicDifficultyConfigMap.GetConfigForPlayer(playerData.PlayerId);
            if (difficultyConfig == null) {
                return;
            }
            // Removal stops early once the deck is empty, but the add loop below still appends the
            // full count. For example, 3 replacements on a 2-card deck leave 3 copies of the
            // replacement card.
            for (int i = 0; i < difficultyConfig.NumCardsToReplace && playerData.DeckList.Count > 0; i++) {
                int randomIx = Rng.Next(playerData.DeckList.Count);
                playerData.DeckList.RemoveAt(randomIx);
            }
            int replacementCardGuid = DetermineCardGuidForReplace(playerData.Faction, difficultyConfig);
            for (int i = 0; i < difficultyConfig.NumCardsToReplace; i++) {
                playerData.DeckList.Add(replacementCardGuid);
            }
        }

        private int DetermineCardGuidForReplace(FactionType faction, DynamicDifficultyConfig difficultyConfig) {
            if (faction == FactionType.Plants) {
                return difficultyConfig.PlantReplacementGuid;
            } else {
                return difficultyConfig.ZombieReplacementGuid;
            }
        }
    }
}
