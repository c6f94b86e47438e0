namespace BravoNor.Engine.Components.Data
{
    /// <summary>
    /// A card in an ordered card pool: its card guid, and the card entity once one exists (-1 before).
    /// </summary>
    public class CardPoolEntry : Poolable, DeepCopyable
    {
        public int Guid;
        public int EntityId = -1;

        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            CardPoolEntry other = (CardPoolEntry)source;
            Guid = other.Guid;
            EntityId = other.EntityId;
        }

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
            Guid = 0;
            EntityId = -1;
        }
    }
}
