using System.Collections.Generic;
using ProtoBuf;

namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// One player action sent to a service: the play type, who plays, which card, its targets and the
    /// slot in the target location. Ids are -1 when unset; Targets is never null.
    /// </summary>
    [ProtoContract]
    public class Play : Poolable, DeepCopyable
    {
        [ProtoMember(1)]
        public PlayType Type;

        [ProtoMember(2, IsRequired = true)]
        public int PlayerId = -1;

        [ProtoMember(3, IsRequired = true)]
        public int CardId = -1;

        [ProtoMember(4)]
        public List<int> Targets = new List<int>();

        [ProtoMember(5)]
        public int OrderInTargetLocation;

        public bool HasTargets()
        {
            return Targets.Count > 0;
        }

        /// <summary>
        /// A new, unpooled copy.
        /// </summary>
        public Play Clone()
        {
            Play clone = new Play();
            clone.CopyFrom(this);
            return clone;
        }

        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            CopyFrom((Play)source);
        }

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
            Type = PlayType.Unknown;
            PlayerId = -1;
            CardId = -1;
            Targets.Clear();
            OrderInTargetLocation = 0;
        }

        private void CopyFrom(Play other)
        {
            if (ReferenceEquals(other, this))
            {
                return;
            }
            Type = other.Type;
            PlayerId = other.PlayerId;
            CardId = other.CardId;
            Targets.Clear();
            Targets.AddRange(other.Targets);
            OrderInTargetLocation = other.OrderInTargetLocation;
        }
    }
}
