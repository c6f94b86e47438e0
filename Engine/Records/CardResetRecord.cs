/*
 * Holds a card id and an EntityState created fresh per instance.
 */
namespace BravoNor.Engine.Records
{
    public class CardResetRecord : Record
    {
        public int CardId = -1;
        public EntityState CardState = new EntityState();
    }
}
