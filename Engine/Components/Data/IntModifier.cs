namespace BravoNor.Engine.Components.Data
{
    /// <summary>
    /// One change to a ModifiableInt. AdditiveAmount is what it adds (possibly clamped by the caller);
    /// OriginalAmount is the change that was asked for. It counts only once ActivationTime is Immediate.
    /// </summary>
    public class IntModifier : Poolable, DeepCopyable
    {
        public int OriginalAmount;
        public int AdditiveAmount;
        public EffectDuration Duration;
        public string GroupId;
        public ActivationTime ActivationTime;

        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            IntModifier other = (IntModifier)source;
            OriginalAmount = other.OriginalAmount;
            AdditiveAmount = other.AdditiveAmount;
            Duration = other.Duration;
            GroupId = other.GroupId;
            ActivationTime = other.ActivationTime;
        }

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
            OriginalAmount = 0;
            AdditiveAmount = 0;
            Duration = EffectDuration.Permanent;
            GroupId = null;
            ActivationTime = ActivationTime.Immediate;
        }
    }
}
