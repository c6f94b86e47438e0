using ProtoBuf;

namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// A play as sent between the PvP clients.
    /// </summary>
    [ProtoContract]
    public class GameCommandDto
    {
        [ProtoMember(1)]
        public Play Play;
    }
}
