namespace BravoNor.Engine
{
    /// <summary>
    /// Base of every concrete component: reset and deep copy go field by field through reflection.
    /// </summary>
    public abstract class BaseComponent : Component
    {
        public virtual void HandleReturnToPool(InstanceManager instanceManager)
        {
            ObjectCopier.Reset(this);
        }

        public virtual void DeepCopyFrom(object source, InstanceManager instances)
        {
            ObjectCopier.CopyFields(source, this, instances);
        }
    }
}
