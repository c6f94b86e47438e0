using System.Collections;

namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// Runs coroutines: each yield waits one frame.
    /// </summary>
    public interface IRoutineRunner
    {
        void StartCoroutine(IEnumerator routine);
    }
}
