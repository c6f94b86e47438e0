namespace BravoNor.Engine
{
    /// <summary>
    /// A predicate over entities. The context may be null.
    /// </summary>
    public abstract class EntityQuery : Poolable
    {
        public abstract bool Matches(Entity entity, EntityQueryContext context);

        public virtual void HandleReturnToPool(InstanceManager instanceManager)
        {
            ObjectCopier.Reset(this);
        }
    }
}
