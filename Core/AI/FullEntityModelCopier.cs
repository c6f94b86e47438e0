using BravoNor.Engine;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Copies every entity with its id and components; the target's earlier contents are dropped.
    /// </summary>
    public class FullEntityModelCopier : EntityModelCopier
    {
        public virtual void Copy(EntityModel sourceModel, EntityModel targetModel, InstanceManager instanceManager)
        {
            targetModel.DeepCopyFrom(sourceModel, instanceManager);
        }
    }
}
