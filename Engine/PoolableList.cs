using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// A pooled list; returning it clears it but does not return its items.
    /// </summary>
    public class PoolableList<T> : List<T>, Poolable
    {
        public PoolableList()
        {
        }

        public virtual void HandleReturnToPool(InstanceManager instanceManager)
        {
            Clear();
        }
    }
}
