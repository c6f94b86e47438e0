/*
 * Draws one card from a superpower pool into a hand, but only when the helper reports that the
 * pool can be drawn from and the hand can accept a card. If the pool has a DrawOrder component,
 * the card it names next is moved to the top of the ordered pool before the helper draws. Both the
 * pool and the hand are looked up by id from the effect.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class DrawCardFromSuperpowerPoolSystem : EffectSystem
    {
        [Inject]
        public DrawSuperpowerHelper DrawSuperpowerHelper { private get; set; }

        [Inject]
        public EntityModel Entities { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DrawCardFromSuperpowerPoolEffect>(ProcessEffect);
        }

        public void ProcessEffect(DrawCardFromSuperpowerPoolEffect effect)
        {
            var poolEntity = Entities.GetEntityById(effect.SuperpowerPoolId);
            var handEntity = Entities.GetEntityById(effect.HandId);

            if (CanDraw(poolEntity, handEntity))
                DrawCard(poolEntity, handEntity);
        }

        private void DrawCard(Entity poolEntity, Entity handEntity)
        {
            // Reordering happens only after CanDraw has passed, so a rejected draw neither calls
            // NextCardId nor changes the pool's order.
            MoveForceDrawToTopOfPile(poolEntity);
            DrawSuperpowerHelper.DrawSuperpower(poolEntity, handEntity, false);
        }

        private void MoveForceDrawToTopOfPile(Entity poolEntity)
        {
            var forcedOrder = poolEntity.GetComponent<DrawOrder>();
            // Pools without a DrawOrder component are drawn in their existing order.
            if (forcedOrder != null)
            {
                int forcedCardId = forcedOrder.NextCardId();
                var orderedCards = poolEntity.GetComponent<OrderedCardPool>();
                OrderedCardPoolSorter.MoveToTop(forcedCardId, orderedCards);
            }
        }

        private bool CanDraw(Entity poolEntity, Entity handEntity)
        {
            // The pool check runs first, and the hand check is skipped through short-circuit when
            // the pool check fails.
            return DrawSuperpowerHelper.CanDrawFromPool(poolEntity)
                && DrawSuperpowerHelper.CanAcceptCardInHand(handEntity);
        }
    }
}
