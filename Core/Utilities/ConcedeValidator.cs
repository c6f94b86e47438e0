/*
 * Rejects a concede once the game is over by adding CannotConcedeGameOver to the errors. Otherwise
 * it accepts without inspecting the play and keeps no state to reset on pool return.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public class ConcedeValidator : Validator, Poolable
    {
        [Inject] public GameStateUtils GameStateUtils { private get; set; }

        public bool Validate(Play play, PoolableList<ServiceFailure> errors)
        {
            if (GameStateUtils.IsGameOver())
            {
                errors.Add(ServiceFailure.CannotConcedeGameOver);
                return false;
            }
            return true;
        }

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
        }
    }
}
