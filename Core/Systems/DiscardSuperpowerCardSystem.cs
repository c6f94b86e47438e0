/*
 * Moves a card out of a superpower pool into a discard pile and logs the move. The card given by
 * TargetId is removed from the pool named by SuperpowerPoolId and added to the pile named by
 * DiscardPileId. A DiscardSuperpowerCardRecord is then written with the same three ids, with no
 * check of whether either change succeeded.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class DiscardSuperpowerCardSystem : EffectSystem
    {
        [Inject]
        public DiscardPileModifier DiscardPileModifier { private get; set; }

        [Inject]
        public SuperpowerPoolModifier SuperpowerPoolModifier { private get; set; }

        [Inject]
        public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DiscardSuperpowerCardEffect>(ProcessEffect);
        }

        public void ProcessEffect(DiscardSuperpowerCardEffect effect)
        {
            // The pool removal and pile addition both run before the record is added, so the
            // record is written last.
            DiscardSuperpowerCard(effect);
            AddDiscardRecord(effect);
        }

        private void DiscardSuperpowerCard(DiscardSuperpowerCardEffect effect)
        {
            SuperpowerPoolModifier.RemoveCard(effect.TargetId, effect.SuperpowerPoolId);
            DiscardPileModifier.AddCard(effect.TargetId, effect.DiscardPileId);
        }

        private void AddDiscardRecord(DiscardSuperpowerCardEffect effect)
        {
            var discardRecord = History.AddRecord<DiscardSuperpowerCardRecord>();
            discardRecord.CardId = effect.TargetId;
            discardRecord.SuperpowerPoolId = effect.SuperpowerPoolId;
            discardRecord.DiscardPileId = effect.DiscardPileId;
        }
    }
}
