/*
 * Effects are pooled units of game work: each carries target, source, effect entity and player
 * ids, its data and the context of the chain that led to it. EffectCollectionProcessor routes them
 * in turn, and a blocking effect holds the queue until Resolve or Cancel sets its flag, which only
 * ever moves to true here.
 */
namespace BravoNor.Engine
{
    /// <summary>
    /// Base of every effect. Ids default to -1 (none). Reset and deep copy go through reflection,
    /// so subclasses only declare public fields.
    /// </summary>
    public abstract class Effect : Poolable, DeepCopyable, Resolvable
    {
        public int TargetId = -1;
        public int SourceId = -1;
        public int EffectEntityId = -1;
        public int PlayerId = -1;
        public int SecondaryTargetId = -1;
        public int AdditionalTargetSourceId = -1;
        /// <summary>
        /// SuperBlockHistory keys its recorded block rolls by this id, one entry per group for each
        /// player.
        /// </summary>
        public int EffectGroupId = -1;
        public int SortingIndex;
        public bool RequiresTargetValidation = true;
        public EffectData Data = new EffectData();
        public EffectContext Context = new EffectContext();

        public bool IsCancelled { get; private set; }

        public bool IsResolved { get; private set; }

        /// <summary>
        /// Overriding this to true makes EffectCollectionProcessor stop at the effect until it is
        /// resolved or cancelled.
        /// </summary>
        public virtual bool IsBlocking
        {
            get { return false; }
        }

        public void Cancel()
        {
            IsCancelled = true;
        }

        public void Resolve()
        {
            IsResolved = true;
        }

        /// <summary>
        /// A pooled query context describing this effect as the trigger; the caller returns it.
        /// </summary>
        public EntityQueryContext ToEntityQueryContext(InstanceManager instances)
        {
            EntityQueryContext context = instances.Acquire<EntityQueryContext>(true);
            EffectContext effectContext = context.EffectContext;
            // The context gets this effect's ids and data; SortingIndex, group id and
            // AdditionalTargetSourceId have no field there.
            effectContext.SourceId = SourceId;
            effectContext.TargetId = TargetId;
            effectContext.EffectEntityId = EffectEntityId;
            effectContext.SecondaryTargetId = SecondaryTargetId;
            effectContext.PlayerId = PlayerId;
            effectContext.Data.CopyFrom(Data);
            context.SelfId = -1;
            return context;
        }

        public virtual void HandleReturnToPool(InstanceManager instanceManager)
        {
            ObjectCopier.Reset(this);
        }

        public virtual void DeepCopyFrom(object source, InstanceManager instances)
        {
            ObjectCopier.CopyFields(source, this, instances);
        }

        public override string ToString()
        {
            // Example: StateCheckEffect(Source -1, Target -1, EffectEntity -1) for an effect with
            // no ids set.
            return GetType().Name + "(Source " + SourceId + ", Target " + TargetId + ", EffectEntity " + EffectEntityId + ")";
        }
    }
}
