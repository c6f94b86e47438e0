namespace BravoNor.Engine.Records
{
    public abstract class Record : Poolable
    {
        public virtual void HandleReturnToPool(InstanceManager im)
        {
            ObjectCopier.Reset(this);
        }
    }
}
