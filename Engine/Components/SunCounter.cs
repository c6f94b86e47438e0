using BravoNor.Engine.Components.Data;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A player's sun: the modified Amount minus AmountUsed is what is left to spend.
    /// </summary>
    public class SunCounter : BaseComponent
    {
        public ModifiableInt Amount = new ModifiableInt();
        public int AmountUsed;
    }
}
