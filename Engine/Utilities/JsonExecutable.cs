using System.Collections.Generic;

namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// An executable that acts on a parsed JSON object; the creator sets Data before Execute.
    /// </summary>
    public interface JsonExecutable : IExecutable
    {
        Dictionary<string, object> Data { get; set; }
    }
}
