using BravoNor.Core.Annotations;
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    public enum GameErrorCode
    {
        /// <summary>
        /// None is 0, meaning no error.
        /// </summary>
        None = 0,
        MatchmakingServerError= 1,
        MatchmakingNetworkError = 2,
        GameInitNetworkError = 3,
        GameInitServerError = 4,
        PvpNetworkError = 5,
        PvpServerError = 6,
        PvpInvalidPlayError = 7,
    };

    public interface FindFailure
    {
        ServiceFailure FindFailure();
    }
}
