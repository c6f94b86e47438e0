/*
 * Turns PlayerInitializationData into a player entity. PlayerFactory builds the entity from the
 * parameters, then the player id and hero data are written onto it. Only after that do
 * DeckInitializer and SuperpowerInitializer fill its deck and superpowers. InitializePlayer wraps
 * the result in a PlayerIdData that pairs the external player id with the entity id.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
	public class PlayerInitializer
	{
		[Inject]
		public PlayerFactory PlayerFactory { private get; set; }

		[Inject]
		public DeckInitializer DeckInitializer { private get; set; }

		[Inject]
		public SuperpowerInitializer SuperpowerInitializer { private get; set; }

		public virtual PlayerIdData InitializePlayer(PlayerInitializationData playerData)
		{
			Entity playerEntity = CreatePlayer(playerData);
			return new PlayerIdData
			{
				PlayerId = playerData.PlayerId,
				EntityId = playerEntity.Id
			};
		}

		public Entity CreatePlayer(PlayerInitializationData playerData)
		{
			Entity playerEntity = CreatePlayerEntity(playerData);
			DeckInitializer.InitializeDeck(playerData, playerEntity);
			SuperpowerInitializer.InitializeSuperpowers(playerData, playerEntity);
			return playerEntity;
		}

		private Entity CreatePlayerEntity(PlayerInitializationData playerData)
		{
			Entity playerEntity = PlayerFactory.CreatePlayer(playerData.Parameters);
			AddPlayerGuid(playerData, playerEntity);
			AddHeroData(playerData, playerEntity);
			return playerEntity;
		}

		private static void AddPlayerGuid(PlayerInitializationData playerData, Entity playerEntity)
		{
			// The Player component exists because the builder adds it when it creates the player.
			playerEntity.GetComponent<Player>().Guid = playerData.PlayerId;
		}

		private static void AddHeroData(PlayerInitializationData playerData, Entity playerEntity)
		{
			// Hero is added here, so the PlayerUtils hero getters return null for a player built
			// without this step.
			var hero = playerEntity.AddComponent<Hero>();
			hero.Guid = playerData.HeroId;
			hero.AssetId = playerData.HeroAssetId;
		}
	}
}
