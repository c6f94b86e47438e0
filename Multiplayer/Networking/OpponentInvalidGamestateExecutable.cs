/*
 * Handles a message reporting the opponent's game state as invalid by calling the game state
 * handler's HandleOpponentGameStateInvalid, with no other work.
 */
namespace BravoNor.Multiplayer.Networking
{
    using System.Collections.Generic;
    using BravoNor.Core.Utilities;
    using BravoNor.Engine.Dtos;
    using BravoNor.Engine.Utilities;
    using strange.extensions.injector.api;

    public class OpponentInvalidGamestateExecutable : JsonExecutable, IExecutable
    {
        [Inject]
        public GameStateUpdateHandler StateUpdater { private get; set; }
        public Dictionary<string, object> Data { get; set; }

        public void Execute()
        {
            StateUpdater.HandleOpponentGameStateInvalid();
        }
    }
}
