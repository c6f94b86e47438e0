/*
 * Base for game setup services. Callers assign OnSuccess and OnFailure and then call
 * InitializeGame; implementations report the outcome through those delegates.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Services
{
    public abstract class GameInitializerService
    {
        public SuccessDelegate OnSuccess;
        public FailureDelegate OnFailure;

        public delegate void SuccessDelegate(GameInitializationData result);
        public delegate void FailureDelegate();

        public abstract void InitializeGame(PlayerSelectionData localPlayer, PlayerSelectionData opponent, string nodeId);
    }
}
