/*
 * Copies one entity model into another, using an instance manager.
 */
using BravoNor.Engine;

namespace BravoNor.Core.AI
{
    public interface EntityModelCopier
    {
        void Copy(EntityModel sourceModel, EntityModel targetModel, BravoNor.Engine.InstanceManager instanceManager);
    }
}
