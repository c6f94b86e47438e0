namespace BravoNor.Engine.Data
{
    /// <summary>
    /// A player's progress in one event. The code only carries it between the inventory and its stored form.
    /// </summary>
    public class EventProgress
    {
    }
}
