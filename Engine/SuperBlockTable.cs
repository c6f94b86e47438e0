using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// The amounts a hit may charge a hero's block meter by, one picked at random per hit.
    /// </summary>
    public class SuperBlockTable
    {
        public readonly List<int> ChargeAmounts = new List<int>();
    }
}
