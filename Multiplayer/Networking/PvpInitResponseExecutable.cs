/*
 * Applies the server's game-init reply. Both base64 fields are checked, and the entity model is
 * loaded into the injected EntityModel. Every entity then gets the instance manager, the local and
 * opponent entity ids are set on the game model, and the random generator is restored from seed
 * data. The game is reported initialized only when all of this completes. A missing field or any
 * exception while loading is reported as PLAY_REQUEST_INVALID with a GameInitException error dto.
 */
using System;
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Utilities;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpInitResponseExecutable : JsonExecutable, IExecutable
	{
		[Inject]
		public GameStateUpdateHandler GameStateUpdateHandler
		{
			private get;
			set;
		}

		[Inject]
		public MtRandom Rng
		{
			private get;
			set;
		}

		[Inject]
		public ISerializationPlatform SerializationPlatform
		{
			private get;
			set;
		}

		[Inject]
		public EntityModel EntityModel
		{
			private get;
			set;
		}

		[Inject]
		public PvpModel PvpModel
		{
			private get;
			set;
		}

		[Inject]
		public PlayerEntityFinder PlayerEntityFinder
		{
			private get;
			set;
		}

		[Inject]
		public GameModel GameModel
		{
			private get;
			set;
		}

		[Inject]
		public InstanceManager Instances
		{
			private get;
			set;
		}

		public new Dictionary<string, object> Data
		{
			get;
			set;
		}

		public void Execute()
		{
			GameInitResponse responseData = CreateResponseData();
			// Empty or missing fields are rejected before any decoding or model change.
			if (responseData.IsValid())
			{
				InitializeGame(responseData);
				return;
			}
			GameError error = new GameError(GameErrorCode.PLAY_REQUEST_INVALID);
			ServerErrorResponseDto serverErrorDto = BuildServerErrorDto();
			GameStateUpdateHandler.HandleGameInitializationError(error, serverErrorDto);
		}

		private static ServerErrorResponseDto BuildServerErrorDto()
		{
			return new ServerErrorResponseDto
			{
				ErrorDetail = "Recieved data but could not initialize.",
				ErrorCode = ServerErrorResponseDto.ErrorCodes.GameInitException
			};
		}

		private GameInitResponse CreateResponseData()
		{
			GameInitResponse gameInitResponse = new GameInitResponse();
			gameInitResponse.SetData(Data);
			return gameInitResponse;
		}

		private void InitializeGame(GameInitResponse response)
		{
			// Convert.FromBase64String throws on malformed input, and the catch turns that and any
			// deserialization failure into the same init error.
			try
			{
				SetEntityModel(response);
				// This runs after the entity model step, so if seeding throws, the entity model
				// and player ids have already been replaced.
				SetRngSeedData(response);
			}
			catch (Exception)
			{
				GameError error = new GameError(GameErrorCode.PLAY_REQUEST_INVALID);
				ServerErrorResponseDto serverErrorDto = BuildServerErrorDto();
				GameStateUpdateHandler.HandleGameInitializationError(error, serverErrorDto);
				return;
			}
			GameStateUpdateHandler.HandleGameInitialized();
		}

		private void SetEntityModel(GameInitResponse response)
		{
			string data = response.SerializedEntityModel;
			byte[] serializedData = Convert.FromBase64String(data);
			// Deserializes into the existing injected instance rather than a new one, so every
			// holder of EntityModel sees the server's state.
			SerializationPlatform.Deserialize(serializedData, EntityModel);
			SetInstanceManagerOnAllTheEntities();
			SetGameModelData();
		}

		private void SetRngSeedData(GameInitResponse response)
		{
			string data = response.SerializedRngSeedData;
			byte[] serializedData = Convert.FromBase64String(data);
			// Both the seed and the call count from the reply go to the generator.
			RngSeedData rngSeedData = SerializationPlatform.Deserialize(serializedData, new RngSeedData());
			Rng.SetFromSeedAndCallCount(rngSeedData.Seed, rngSeedData.Calls);
		}

		private void SetInstanceManagerOnAllTheEntities()
		{
			foreach (Entity entity in EntityModel.GetAllEntities())
			{
				entity.SetInstanceManager(Instances);
			}
		}

		/// <summary>
		/// Runs after the entities are loaded. Both ids are looked up from the string player ids
		/// held in the pvp model's selection data.
		/// </summary>
		private void SetGameModelData()
		{
			string playerId = PvpModel.PlayerSelectionData.PlayerId;
			string opponentPlayerId = PvpModel.OpponentSelectionData.PlayerId;
			GameModel.LocalPlayerId = PlayerEntityFinder.FindPlayerEntityIdByStringId(playerId);
			GameModel.OpponentPlayerId = PlayerEntityFinder.FindPlayerEntityIdByStringId(opponentPlayerId);
		}
	}
}
