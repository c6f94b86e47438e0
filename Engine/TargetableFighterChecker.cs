using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// A face-down fighter is hidden and cannot be picked as a target.
    /// </summary>
    public class TargetableFighterChecker
    {
        public virtual bool IsTargetable(Entity entity)
        {
            return entity != null && !entity.HasComponent<FaceDown>();
        }
    }
}
