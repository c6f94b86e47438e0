using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Records
{
    public class DiscardFromPlayRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int CardId = -1;
        public bool WasFaceDown;

        public void SetDataFromEffect(DiscardFromPlayEffect effect, bool wasFaceDown)
        {
            SourceId = effect.SourceId;
            TargetId = effect.TargetId;
            EffectEntityId = effect.EffectEntityId;
            CardId = effect.TargetId;
            WasFaceDown = wasFaceDown;
        }
    }
}
