using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The targets a source gives a minimum health to.
    /// </summary>
    public class MinHealthSource : BaseComponent
    {
        public List<int> TargetIds = new List<int>();
    }
}
