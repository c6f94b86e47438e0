namespace BravoNor.Core.Utilities
{
    /// <summary>
    /// Turns an entity id into a readable description for logs.
    /// </summary>
    public interface EntityStringFormatter
    {
        string Convert(int entityId);
    }
}
