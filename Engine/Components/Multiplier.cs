using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The factors by which MultiplierCalculator scales the amounts of the effects of an effect
    /// entity, or of every effect whose source is the card that carries it: one per
    /// MultiplierContext.
    /// </summary>
    public class Multiplier : BaseComponent
    {
        public int Default = 1;
        public int Attack = 1;
        public int Health = 1;

        public int GetFactor(MultiplierContext context)
        {
            switch (context)
            {
                case MultiplierContext.Attack:
                    return Attack;
                case MultiplierContext.Health:
                    return Health;
                default:
                    return Default;
            }
        }
    }
}
