/*
 * Sets up a player in two steps: the factory turns selection and config into initialization data,
 * then PlayerInitializer creates the player from that data. When the factory returns null, no
 * player is initialized and null is returned, so callers must handle a null PlayerIdData.
 */
using BravoNor.Core.Data;
using BravoNor.Core.Factories;
using BravoNor.Core.Systems;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public class PlayerInitializerImpl : IPlayerInitializer
    {
        private readonly PlayerInitializationDataFactory PlayerDataFactory;
        private readonly PlayerInitializer PlayerInitializer;

        [Construct]
        public PlayerInitializerImpl(PlayerInitializationDataFactory playerDataFactory, PlayerInitializer playerInitializer)
        {
            PlayerDataFactory = playerDataFactory;
            PlayerInitializer = playerInitializer;
        }

        public PlayerIdData InitializePlayer(PlayerSelectionData playerSelectionData, PlayerConfig playerConfig)
        {
            PlayerInitializationData playerData = PlayerDataFactory.CreatePlayerData(playerSelectionData, playerConfig);
            if (playerData == null)
            {
                return null;
            }
            return PlayerInitializer.InitializePlayer(playerData);
        }
    }
}
