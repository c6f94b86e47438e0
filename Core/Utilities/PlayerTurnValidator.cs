/*
 * Accepts a play only when it is the playing player's turn and the game is in either the play-card
 * phase or the superblock phase.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public class PlayerTurnValidator : Validator, Poolable
    {
        #region DI

        [Inject]
        public GameStateUtils GameStateUtils { private get; set; }

        #endregion

        #region Validation

        public bool Validate(Play play, PoolableList<ServiceFailure> errors)
        {
            bool playerTurnIsValid = GameStateUtils.IsPlayerTurn(play.PlayerId);

            if (!playerTurnIsValid)
            {
                errors.Add(ServiceFailure.InvalidPlayerTurn);
            }

            // Both checks run whatever the first result was, so a play by the wrong player in the
            // wrong phase gets two errors: InvalidPlayerTurn and InvalidPhase.
            bool phaseIsValid = GameStateUtils.IsPlayCardPhase() || GameStateUtils.IsPlaySuperblockPhase();
            if (!phaseIsValid)
            {
                errors.Add(ServiceFailure.InvalidPhase);
            }

            return playerTurnIsValid && phaseIsValid;
        }
        #endregion

        #region Poolable

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
        }

        #endregion
    }
}
