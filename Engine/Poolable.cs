namespace BravoNor.Engine
{
    /// <summary>
    /// An object that can go back to an InstanceManager pool; it resets itself here.
    /// </summary>
    public interface Poolable
    {
        void HandleReturnToPool(InstanceManager instanceManager);
    }
}
