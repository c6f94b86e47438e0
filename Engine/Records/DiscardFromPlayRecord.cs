/*
 * Fills an effect record from a DiscardFromPlayEffect, taking the card id from the effect's target
 * and the face-down flag from the caller.
 */
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Records
{
    public class DiscardFromPlayRecord : EffectIdsRecord
    {
        public int CardId = -1;
        public bool WasFaceDown;

        public void SetDataFromEffect(DiscardFromPlayEffect effect, bool wasFaceDown)
        {
            SetDefaultIdsFromEffect(effect);
            CardId = effect.TargetId;
            WasFaceDown = wasFaceDown;
        }
    }
}
