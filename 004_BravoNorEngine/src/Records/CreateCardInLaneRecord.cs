namespace BravoNor.Engine.Records
{
    public class CreateCardInLaneRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public CardIdData Card;
        public int OrderInLane;
        public bool IsFaceDown;
    }
}
