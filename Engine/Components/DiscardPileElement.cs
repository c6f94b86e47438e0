/*
 * Points an entity at a discard pile entity by id; -1 when unset.
 */
namespace BravoNor.Engine.Components
{
    public class DiscardPileElement : BaseComponent
    {
        public int DiscardPileId = -1;
    }
}
