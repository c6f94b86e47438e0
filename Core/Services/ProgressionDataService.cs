/*
 * Fetches a ProgressionConfig by its string id, so callers read progression settings from data
 * rather than hard-coded values.
 */
using BravoNor.Core.Annotations;
using BravoNor.Core.Data;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Services
{
    public interface ProgressionDataService
    {
        /// <summary>
        /// Retrieves a ProgressionConfig
        /// </summary>
        /// <returns>The ProgressionConfig</returns>
        ProgressionConfig GetProgressionConfig(string progressionId);
    }
}
