/*
 * Writes a failed request's URL, status, error code, detail and debug text as one formatted line
 * to the injected logger under "NET".
 */
using BravoNor.Engine.Dtos;

namespace BravoNor.Engine
{
    /// <summary>
    /// Logs a failed server request.
    /// </summary>
    public class ServerRequestErrorLogger
    {
        /// <summary>
        /// Must be injected before LogError is called.
        /// </summary>
        [Inject]
        public ChannelLogger Logger { private get; set; }

        public virtual void LogError(ServerErrorResponseDto error)
        {
            Logger.LogError("NET", string.Format("Request to {0} failed: status {1}, error code {2}, detail: {3}, debug: {4}",
                error.RequestedUrl, error.StatusCode, error.ErrorCode, error.ErrorDetail, error.ErrorDebug));
        }
    }
}
