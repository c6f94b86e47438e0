/*
 * Links an entity to a discard pile entity by id; -1 until set.
 */
namespace BravoNor.Engine.Components
{
    public class DiscardPileAssociation : BaseComponent
    {
        public int DiscardPileId = -1;
    }
}
