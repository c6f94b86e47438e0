/*
 * Links an entity to a hand entity by id; -1 until set.
 */
namespace BravoNor.Engine.Components
{
    public class HandAssociation : BaseComponent
    {
        public int HandEntityId = -1;
    }
}
