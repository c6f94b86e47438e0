/*
 * Defines the error codes for game failures, a struct that wraps one code, and an interface for
 * objects that can report a ServiceFailure.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    public enum GameErrorCode
    {
        /// <summary>
        /// Values are numbered explicitly, and None is 0, so a default GameError carries no error.
        /// </summary>
        None = 0,
        MatchmakingServerError= 1,
        MatchmakingNetworkError = 2,
        GameInitNetworkError = 3,
        GameInitServerError = 4,
        PvpNetworkError = 5,
        PvpServerError = 6,
        PvpInvalidPlayError = 7,
        CriticalProblem = 8,
        PLAY_REQUEST_INVALID = 9,
        PLAY_REQUEST_FAILED = 10,
        MESSAGE_POLL_FAILED = 11,
        SEND_PLAY_FAILED = 12,
        Cheating = 13,
    };

    public interface FindFailure
    {
        ServiceFailure FindFailure();
    }

    public struct GameError
    {
        public GameErrorCode ErrorCode;

        public GameError(GameErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }
        
        /// <summary>
        /// Prints the enum name, for example "ErrorCode: Cheating".
        /// </summary>
        public override string ToString()
        {
            return $"ErrorCode: {ErrorCode}";
        }
    }
}
