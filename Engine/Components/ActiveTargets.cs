using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The targets a continuous effect entity currently applies to.
    /// </summary>
    public class ActiveTargets : BaseComponent
    {
        public List<int> TargetIds = new List<int>();
    }
}
