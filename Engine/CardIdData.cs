using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// Which card a record is about: the card entity's id and its card guid.
    /// </summary>
    public class CardIdData
    {
        public int EntityId = -1;
        public int Guid = -1;

        public static CardIdData CreateFromEntity(Entity card)
        {
            return new CardIdData
            {
                EntityId = card.Id,
                Guid = Card.GetGuid(card)
            };
        }
    }
}
