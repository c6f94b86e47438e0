/*
 * Links an entity to a deck entity by id, -1 meaning none.
 */
namespace BravoNor.Engine.Components
{
    public class DeckAssociation : BaseComponent
    {
        public int DeckEntityId = -1;
    }
}
