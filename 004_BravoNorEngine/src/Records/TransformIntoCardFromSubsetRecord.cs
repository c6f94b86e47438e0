namespace BravoNor.Engine.Records
{
    public class TransformIntoCardFromSubsetRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int LaneId = -1;
        public int OrderInLane;
        public CardIdData Card;

        public void SetDefaultIdsFromEffect(Effect effect)
        {
            SourceId = effect.SourceId;
            TargetId = effect.TargetId;
            EffectEntityId = effect.EffectEntityId;
        }
    }
}
