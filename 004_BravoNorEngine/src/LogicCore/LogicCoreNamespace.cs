namespace BravoNor.Engine.LogicCore
{
    /// <summary>
    /// BravoNor.Engine.LogicCore is imported (003) but nothing from it is used; this keeps the namespace in existence.
    /// </summary>
    internal static class LogicCoreNamespace
    {
    }
}
