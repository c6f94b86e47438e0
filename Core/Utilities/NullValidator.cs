/*
 * A validator that accepts every play and adds nothing to the error list; returning it to the pool
 * needs no cleanup, because it holds no state.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public class NullValidator : Validator, Poolable
    {
        #region Validation

        public bool Validate(Play play, PoolableList<ServiceFailure> errors)
        {
            return true;
        }
        #endregion

        #region Poolable

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
        }
        #endregion
    }
}
