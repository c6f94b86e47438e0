/*
 * Handles ShuffleCardPoolEffect once RegisterEffectHandlers has hooked it into the router,
 * delegating the shuffle to the injected pool utility.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    /// <summary>
    /// Shuffles the ordered card pool whose id is the effect's target.
    /// </summary>
    public class ShuffleCardPoolSystem : EffectSystem
    {
        /// <summary>
        /// Must be injected before the first effect arrives, since ProcessEffect calls it without a
        /// null check.
        /// </summary>
        [Inject] public OrderedCardPoolUtils OrderedCardPoolUtils { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<ShuffleCardPoolEffect>(ProcessEffect);
        }

        public void ProcessEffect(ShuffleCardPoolEffect effect)
        {
            // The target id is used as the card pool id.
            var cardPoolId = effect.TargetId;
            
            OrderedCardPoolUtils.ShuffleCardPool(cardPoolId);
        }
    }
}
