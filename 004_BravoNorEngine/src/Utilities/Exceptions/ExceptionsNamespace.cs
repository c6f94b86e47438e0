namespace BravoNor.Engine.Utilities.Exceptions
{
    /// <summary>
    /// BravoNor.Engine.Utilities.Exceptions is imported (003) but nothing from it is used; this keeps the namespace in existence.
    /// </summary>
    internal static class ExceptionsNamespace
    {
    }
}
