/*
 * String keys naming the two states of the matchmaking state machine.
 */
namespace BravoNor.Multiplayer.Networking
{
    public class MatchmakingState
    {
        public const string UNCANCELLABLE_STATE = "uncancellable";
        public const string CANCELLABLE_STATE = "cancellable";
    }
}
