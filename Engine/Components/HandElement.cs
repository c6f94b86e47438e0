/*
 * Points an entity at a hand entity by id; -1 when unset.
 */
namespace BravoNor.Engine.Components
{
    public class HandElement : BaseComponent
    {
        public int HandEntityId = -1;
    }
}
