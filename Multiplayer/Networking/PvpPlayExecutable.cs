/*
 * Applies an opponent play received as a message: the base64 "p" entry is decoded into a
 * GameCommandDto and processed by the service for its play type. On success the predictor copies
 * the current game state before the update is announced. A parse failure is logged and reported as
 * PLAY_INVALID, and service failures are passed through.
 */
using System;
using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Utilities;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpPlayExecutable : JsonExecutable, IExecutable
	{
		[Inject]
		public PvpPlaySerializationUtil PlaySerializer
		{
			private get;
			set;
		}

		[Inject]
		public ServiceFactory Services
		{
			private get;
			set;
		}

		[Inject]
		public GameStateUpdateHandler UpdateHandler
		{
			private get;
			set;
		}

		[Inject]
		public ServiceSubscription ServiceSubscription
		{
			private get;
			set;
		}

		[Inject]
		public ChannelLogger Logger
		{
			private get;
			set;
		}

		[Inject]
		public GamePredictor Predictor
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
			Engine.Dtos.GameCommandDto gameCommandDto = ParseData();
			if (gameCommandDto != null)
			{
				SimulatePlay(gameCommandDto);
			}
			else
			{
				UpdateHandler.HandleFailure(ServiceFailure.PLAY_INVALID);
			}
		}

		private void SimulatePlay(Engine.Dtos.GameCommandDto dto)
		{
			Service service = Services.GetService(dto.Play.Type);
			// Uses the injected subscription rather than a new one per play.
			ServiceSubscription.Subscribe(service, HandleServiceSuccess, HandleServiceFailure);
			service.Process(dto.Play);
		}

		private Engine.Dtos.GameCommandDto ParseData()
		{
			// Any parse exception, including a missing "p" key or bad base64, is logged and turned
			// into null.
			try
			{
				return PlaySerializer.Deserialize<Engine.Dtos.GameCommandDto>(Data);
			}
			catch (Exception ex)
			{
				Logger.LogError("PVP", "Failed Parsing Play: \n" + ex);
				return null;
			}
		}

		private void HandleServiceFailure(ServiceFailure failure)
		{
			UpdateHandler.HandleFailure(failure);
		}

		private void HandleServiceSuccess()
		{
			Predictor.CopyCurrentGameState();
			UpdateHandler.HandleGameStateUpdated();
		}
	}
}
