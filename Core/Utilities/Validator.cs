/*
 * A poolable validator that checks a Play and collects any failures in errors.
 */
using BravoNor.Core.Annotations;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public interface Validator : Poolable
    {
        bool Validate(Play play, PoolableList<ServiceFailure> errors);
    }
}
