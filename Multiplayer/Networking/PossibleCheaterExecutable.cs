/*
 * Handles a server report of an invalid play. It records the event in the cheater metrics, then
 * builds a Cheating game error and a matching server error DTO and passes both to the game state
 * handler's HandleSendPlayError.
 */
namespace BravoNor.Multiplayer.Networking
{
    using System.Collections.Generic;
    using BravoNor.Core.Utilities;
    using BravoNor.Engine.Dtos;
    using BravoNor.Engine.Utilities;
    using strange.extensions.injector.api;

    public class PossibleCheaterExecutable : JsonExecutable, IExecutable
    {
        [Inject] public PvpCheaterMetrics CheatMetrics { private get; set; }
        [Inject] public GameStateUpdateHandler StateUpdater { private get; set; }
        public Dictionary<string, object> Data { get; set; }

        public void Execute()
        {
            CheatMetrics.Track();
            // The same text fills both the debug and the detail fields.
            const string message = "Invalid play detected";
            var error = new GameError(GameErrorCode.Cheating);
            var errorDto = new ServerErrorResponseDto
            {
                ErrorDebug = message,
                ErrorDetail = message,
                ErrorCode = ServerErrorResponseDto.ErrorCodes.Cheating
            };
            StateUpdater.HandleSendPlayError(error, errorDto);
        }
    }
}
