/*
 * Expands a draw ability into separate draw effects, one per card. Both handlers resolve the
 * target id to a player entity, ignore missing or non-player targets, and find that player's hand.
 * The deck variant queues DrawCardEffects pointing at the deck associated with the hand, and the
 * subset variant queues DrawCardFromSubsetEffects carrying the subset string. Each queued effect
 * copies the target, source and effect-entity ids and the context of the ability effect, and is
 * added to the current effect group. The cards are drawn later, when those queued effects are
 * processed.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class DrawCardAbilitySystem : EffectSystem
    {
        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DrawCardAbilityEffect>(ProcessEffect);
            router.RegisterForEffect<DrawCardFromSubsetAbilityEffect>(ProcessEffect);
        }

        public void ProcessEffect(DrawCardAbilityEffect effect)
        {
            var player = EntityModel.GetEntityById(effect.TargetId);
            // Target ids that resolve to nothing, or to an entity without a Player component,
            // produce no draw effects.
            if (IsEntityValidPlayer(player))
            {
                var handEntity = PlayerUtils.GetHandEntityFromPlayer(player, EntityModel);
                DrawCardsFromDeck(handEntity, effect, effect.DrawAmount);
            }
        }

        public void ProcessEffect(DrawCardFromSubsetAbilityEffect effect)
        {
            var player = EntityModel.GetEntityById(effect.TargetId);
            if (IsEntityValidPlayer(player))
            {
                var handEntity = PlayerUtils.GetHandEntityFromPlayer(player, EntityModel);
                DrawCardsFromSubset(handEntity, effect, effect.DrawAmount, effect.Subset);
            }
        }

        private bool IsEntityValidPlayer(Entity player)
        {
            return player != null && player.HasComponent<Player>();
        }

        private void DrawCardsFromDeck(Entity handEntity, Effect originalEffect, int numCardsToDraw)
        {
            // The deck association is read once and shared by every draw in the loop. For example,
            // a DrawAmount of 3 queues three DrawCardEffects with the same DeckId, and a
            // DrawAmount of zero or less queues nothing.
            var deckRef = handEntity.GetComponent<DeckAssociation>();
            for (int i = 0; i < numCardsToDraw; i++)
                CreateDrawCardEffect(handEntity, originalEffect, deckRef);
        }

        private void DrawCardsFromSubset(Entity handEntity, Effect originalEffect, int numCardsToDraw, string subset)
        {
            // Each loop pass queues one subset draw with the same subset string, so a DrawAmount
            // of 2 yields two separate DrawCardFromSubsetEffects.
            for (int i = 0; i < numCardsToDraw; i++)
                CreateDrawCardEffect(handEntity, originalEffect, subset);
        }

        private void CreateDrawCardEffect(Entity handEntity, Effect originalEffect, DeckAssociation deckRef)
        {
            var drawEffect = InstanceManager.Acquire<DrawCardEffect>();
            CopyDefaultIds(originalEffect, drawEffect);
            drawEffect.DeckId = deckRef.DeckEntityId;
            drawEffect.HandId = handEntity.Id;
            drawEffect.Context.CopyFrom(originalEffect.Context);
            Effects.AddToCurrentGroup(drawEffect);
        }

        private void CreateDrawCardEffect(Entity handEntity, Effect originalEffect, string subset)
        {
            var drawEffect = InstanceManager.Acquire<DrawCardFromSubsetEffect>();
            CopyDefaultIds(originalEffect, drawEffect);
            drawEffect.HandId = handEntity.Id;
            drawEffect.Subset = subset;
            drawEffect.Context.CopyFrom(originalEffect.Context);
            Effects.AddToCurrentGroup(drawEffect);
        }

        private void CopyDefaultIds(Effect originalEffect, Effect newEffect)
        {
            // TargetId stays the player rather than the hand; the hand is passed separately
            // through HandId.
            newEffect.TargetId = originalEffect.TargetId;
            newEffect.SourceId = originalEffect.SourceId;
            newEffect.EffectEntityId = originalEffect.EffectEntityId;
        }
    }
}
