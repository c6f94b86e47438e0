/*
 * Two enums: the game's overall lifecycle state, and how a game that is over ended, through loss
 * or concession.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Utilities
{
    public enum GameState
    {
        Uninitialized    = 0,
        Playing          = 1,
        GameOver         = 2,
        Error            = 3,
        COMPLETED        = 4
    }

    public enum GameOverState
    {
        None = 0,
        Loss = 1,
        Concession = 2,
    }
}
