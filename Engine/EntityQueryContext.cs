namespace BravoNor.Engine
{
    /// <summary>
    /// What a query is judged against: the entity playing "self", and the triggering effect
    /// (EffectContext) whose ids and data TargetId, SourceId and EffectData read and write.
    /// </summary>
    public class EntityQueryContext : Poolable
    {
        [Inject]
        public EntityModel Model { private get; set; }

        public int SelfId { get; set; } = -1;

        private EffectContext BackingEffectContext = new EffectContext();
        private int EffectEntityId = -1;

        /// <summary>
        /// Never null: setting null puts a fresh context in place.
        /// </summary>
        public EffectContext EffectContext
        {
            get { return BackingEffectContext; }
            set { BackingEffectContext = value ?? new EffectContext(); }
        }

        public int TargetId
        {
            get { return EffectContext.TargetId; }
            set { EffectContext.TargetId = value; }
        }

        public int SourceId
        {
            get { return EffectContext.SourceId; }
            set { EffectContext.SourceId = value; }
        }

        public EffectData EffectData
        {
            get { return EffectContext.Data; }
        }

        /// <summary>
        /// Self becomes the effect entity's source card, and GetEffectEntity returns that effect entity.
        /// </summary>
        public void SetSelfIdFromEffectEntity(Entity effectEntity)
        {
            EffectEntityId = effectEntity.Id;
            Components.EffectEntity component = effectEntity.GetComponent<Components.EffectEntity>();
            SelfId = component != null ? component.SourceId : -1;
        }

        /// <summary>
        /// The entity set by SetSelfIdFromEffectEntity, else the triggering effect's effect entity.
        /// </summary>
        public Entity GetEffectEntity()
        {
            return GetEntity(EffectEntityId != -1 ? EffectEntityId : EffectContext.EffectEntityId);
        }

        public Entity GetSourceEntity()
        {
            return GetEntity(SourceId);
        }

        public Entity GetTargetEntity()
        {
            return GetEntity(TargetId);
        }

        /// <summary>
        /// Null for -1, an unknown id, or a context without a model.
        /// </summary>
        public Entity GetEntity(int id)
        {
            return Model != null ? Model.GetEntityById(id) : null;
        }

        /// <summary>
        /// The injected model stays; the effect context is replaced rather than cleared, since it may
        /// have been handed in from elsewhere.
        /// </summary>
        public void HandleReturnToPool(InstanceManager instanceManager)
        {
            SelfId = -1;
            EffectEntityId = -1;
            BackingEffectContext = new EffectContext();
        }
    }
}
