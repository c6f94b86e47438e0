/*
 * Checks plays of environment cards: such a play needs at least one target, and every target must
 * be a lane of type Backyard. Plays of other cards pass unchecked. The first bad target adds one
 * failure and ends the check.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    [ExcludeFromCodeCoverage]
    public class EnvironmentValidator : Validator, Poolable
    {
        [Inject]
        public CardTypeUtils CardTypeUtils { private get; set; }
                
        [Inject]
        public EntityUtils EntityUtils { private get; set; }

        public bool Validate(Engine.Dtos.Play play, PoolableList<ServiceFailure> errors)
        {
            // make sure card is environment
            if (!CardTypeUtils.IsEnvironment(play.CardId))
            {
                return true;
            }
            
            // An environment play with no targets fails here with MissingCardTarget; without this
            // check it would pass the empty loop below.
            if (!play.HasTargets())
            {
                errors.Add(ServiceFailure.MissingCardTarget);
                return false;
            }
            
            // all targets are lanes
            // all targets are backyard lanes                        
            foreach (var targetId in play.Targets)
            {
                
                // A target that is not a lane and a lane of another type both produce the same
                // InvalidCardTarget failure.
                if (!EntityUtils.IsLane(targetId))
                {
                    errors.Add(ServiceFailure.InvalidCardTarget);
                    return false;
                }

                var laneType = EntityUtils.GetLaneType(targetId);
                if (laneType != LaneType.Backyard)
                {
                    errors.Add(ServiceFailure.InvalidCardTarget);
                    return false;
                }
            }

            return true;
        }

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
        }
    }
}
