using BravoNor.Engine;

namespace BravoNor.Core.AI.AiActions
{
    /// <summary>
    /// Executors are pooled and stepped by UpdateAction until IsDone is true.
    /// </summary>
    public interface AiActionExecutor : Poolable
    {
        void SetActionDescriptor(AiActionDescriptor descriptor);

        void UpdateAction();

        bool IsDone();

        float GetProgress();
    }
}
