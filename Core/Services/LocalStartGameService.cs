/*
 * Starts the game for any start-game play, ignoring what the play contains, and dispatches success
 * once GameStarter.StartGame returns.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using Service = BravoNor.Engine.Service;

namespace BravoNor.Core.Services
{
    public class LocalStartGameService : BaseService, StartGameService
    {
        [Inject]
        public GameStarter Starter { private get; set; }

        public override void Process(Play play)
        {
            Starter.StartGame();
            DispatchSuccessDelegate();
        }
    }
}
