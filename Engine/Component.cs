/*
 * Joins the Poolable and DeepCopyable contracts under one component interface.
 */
namespace BravoNor.Engine
{
    public interface Component : Poolable, DeepCopyable
    {
    }
}
