namespace BravoNor.Engine
{
    /// <summary>
    /// Shared by all effects created by one activation of a triggered effect entity.
    /// </summary>
    public class TriggerData : Poolable
    {
        public int EffectEntityId = -1;
        public int OriginalTargetId = -1;

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
            EffectEntityId = -1;
            OriginalTargetId = -1;
        }
    }
}
