/*
 * Pooled base record; returning one to its pool resets it via ObjectCopier.Reset.
 */
namespace BravoNor.Engine.Records
{
    public abstract class Record : Poolable
    {
        public virtual void HandleReturnToPool(InstanceManager instanceManager)
        {
            ObjectCopier.Reset(this);
        }
    }
}
