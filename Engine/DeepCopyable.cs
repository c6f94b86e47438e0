/*
 * Contract for objects that overwrite their state from a same-typed source.
 */
namespace BravoNor.Engine
{
    public interface DeepCopyable
    {
        void DeepCopyFrom(object source, InstanceManager instances);
    }
}
