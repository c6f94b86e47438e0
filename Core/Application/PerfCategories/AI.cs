namespace BravoNor.Core.Application.PerfCategories
{
    /// <summary>
    /// PerfTracker category of the AI's timed sections.
    /// </summary>
    public class AI
    {
    }
}
