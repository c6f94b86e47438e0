using ProtoBuf;

namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// A serialized message with its kind (Type) and the kind of its payload (DataType).
    /// </summary>
    [ProtoContract]
    public class PvpEnvelopeMessage
    {
        [ProtoMember(1)]
        public string Type;

        [ProtoMember(2)]
        public string DataType;

        [ProtoMember(3)]
        public byte[] Data;
    }
}
