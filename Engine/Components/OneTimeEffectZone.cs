using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The zone that holds cards played as one-time effects while they resolve.
    /// </summary>
    public class OneTimeEffectZone : BaseComponent
    {
        public List<int> CardIds = new List<int>();
    }
}
