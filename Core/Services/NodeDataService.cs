using BravoNor.Core.Annotations;
using BravoNor.Core.Data;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Services
{
    public interface NodeDataService
    {
        /// <summary>
        /// Retrieves a NodeConfig
        /// </summary>
        /// <returns>The NodeConfig</returns>
        NodeConfig GetNode(string nodeId);
    }
}
