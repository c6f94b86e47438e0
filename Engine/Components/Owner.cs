/*
 * Id of the owning entity; -1 when no owner is set.
 */
namespace BravoNor.Engine.Components
{
    public class Owner : BaseComponent
    {
        public int OwnerId = -1;
    }
}
