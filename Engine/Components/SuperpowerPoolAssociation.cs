/*
 * Component storing a superpower pool entity id, which starts at -1.
 */
namespace BravoNor.Engine.Components
{
    public class SuperpowerPoolAssociation : BaseComponent
    {
        public int SuperpowerPoolEntityId = -1;
    }
}
