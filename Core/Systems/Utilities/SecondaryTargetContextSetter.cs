/*
 * Applies secondary targeting data to an effect: only a MoveCardToLanesEffect is changed, taking
 * the context value as its order in lane, and other effects are ignored.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems.Utilities
{
    public class SecondaryTargetContextSetter
    {
        public void SetSecondaryTargetingContext(SecondaryTargetingData targetingData, Effect effect)
        {
            MoveCardToLanesEffect moveCardEffect = effect as MoveCardToLanesEffect;
            if (moveCardEffect != null)
            {
                moveCardEffect.OrderInLane = targetingData.SecondaryTargetContext;
            }
        }
    }
}
