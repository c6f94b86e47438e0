namespace BravoNor.Engine.Components
{
    public class Card : BaseComponent
    {
        public int Guid = -1;

        public static bool ValidId(int cardGuid)
        {
            return cardGuid >= 0;
        }

        /// <summary>
        /// Gives -1 when the entity has no Card component.
        /// </summary>
        public static int GetGuid(Entity entity)
        {
            Card card = entity.GetComponent<Card>();
            return card == null ? -1 : card.Guid;
        }
    }
}
