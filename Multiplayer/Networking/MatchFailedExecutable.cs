/*
 * Handles a match-failed reply by resetting the shared deck-validation failure counter and then
 * reporting the make-match error to the matchmaking state handler.
 */
namespace BravoNor.Multiplayer.Networking
{
    using System.Collections.Generic;
    using BravoNor.Engine.Utilities;
    using strange.extensions.injector.api;

    public class MatchFailedExecutable : JsonExecutable, IExecutable
    {
        [Inject]
        public MatchmakingStateUpdateHandler MatchMakingState { private get; set; }
        [Inject]
        public DeckValidationFailCounter BeanCounter { private get; set; }
        public Dictionary<string, object> Data { get; set; }

        public virtual void Execute()
        {
            // Reset first, so the counter is already zero when HandleMakeMatchError runs.
            BeanCounter.Reset();
            MatchMakingState.HandleMakeMatchError();
        }
    }
}
