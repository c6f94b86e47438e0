/*
 * Handles the server's match-ready reply by reading three values from Data: the opponent's
 * serialized selection data, the game id used as the matchmaking ticket and the opponent's rank. A
 * missing ticket, or selection data that is absent or fails to deserialize, ends in a
 * CriticalProblem error to the matchmaking state handler and leaves the PvP model untouched.
 * Otherwise all three values are stored on the model before HandleMatchMade is called.
 */
namespace BravoNor.Multiplayer.Networking
{
    using System;
    using System.Collections.Generic;
    using BravoNor.Core.Utilities;
    using BravoNor.Engine;
    using BravoNor.Engine.Dtos;
    using BravoNor.Engine.Utilities;
    using strange.extensions.injector.api;

    public class MatchReadyResponseExecutable : JsonExecutable, IExecutable
    {
        /// <summary>
        /// Same value as PvPDataKey.SelectionData.
        /// </summary>
        public const string OPPONENT_SELECTION_DATA_KEY = "sd";

        [Inject] public PvpModel PvpModel { private get; set; }
        [Inject] public MatchmakingStateUpdateHandler StateUpdateHandler { private get; set; }
        [Inject] public PlayerSelectionDataSerializer PlayerSelectionDataSerializer { private get; set; }
        [Inject] public ChannelLogger Logger { private get; set; }
        
        public Dictionary<string, object> Data { get; set; }

        public void Execute()
        {
            var valueProvider = new JsonValueProvider(Data);

            var opponentSelectionData = GetPlayerSelectionData(valueProvider);
            var ticket = valueProvider.GetValue<string>(PvPDataKey.GameId);
            var opponentRank = valueProvider.GetValue<int>(PvPDataKey.OpponentRank);

            // A null or empty ticket stops here, before the selection data is checked or anything
            // is stored.
            if (IsInvalidTicket(ticket))
            {
                StateUpdateHandler.HandleError(new GameError(GameErrorCode.CriticalProblem));
                return;
            }

            // Null covers both a missing entry and a failed deserialization.
            if (IsInvalidPlayerSelectionData(opponentSelectionData))
            {
                StateUpdateHandler.HandleError(new GameError(GameErrorCode.CriticalProblem));
                return;
            }

            HandleValidData(opponentSelectionData, ticket, opponentRank);
        }

        private static bool IsInvalidPlayerSelectionData(PlayerSelectionData opponentSelectionData)
        {
            return opponentSelectionData == null;
        }

        private static bool IsInvalidTicket(string ticket)
        {
            return string.IsNullOrEmpty(ticket);
        }

        /// <summary>
        /// The model is filled before HandleMatchMade, so whatever that call triggers already sees
        /// the opponent data, rank and ticket.
        /// </summary>
        private void HandleValidData(PlayerSelectionData opponentSelectionData, string ticket, int opponentRank)
        {
            PvpModel.OpponentSelectionData = opponentSelectionData;
            PvpModel.OpponentRank = opponentRank;
            PvpModel.MatchmakingTicket = ticket;
            StateUpdateHandler.HandleMatchMade();
        }
        
        private PlayerSelectionData GetPlayerSelectionData(JsonValueProvider valueProvider)
        {
            // A missing or empty string gives null without calling the serializer.
            var serializedPlayerSelectionData = valueProvider.GetValue<string>(OPPONENT_SELECTION_DATA_KEY);

            if (!string.IsNullOrEmpty(serializedPlayerSelectionData))
            {
                return DeserializePlayerSelectionData(serializedPlayerSelectionData);
            }

            return null;
        }

        /// <summary>
        /// A deserialization exception is logged on the PVP channel and turned into null, which
        /// Execute then reports as CriticalProblem.
        /// </summary>
        private PlayerSelectionData DeserializePlayerSelectionData(string serializedPlayerSelectionData)
        {
            try
            {
                return PlayerSelectionDataSerializer.Deserialize(serializedPlayerSelectionData);
            }
            catch (Exception e)
            {
                Logger.LogError("PVP", "Error deserializing opponent selection data: " + e);
                return null;
            }
        }
    }
}
