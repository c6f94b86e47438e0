namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// A failed request: what the server's error body says (ErrorCode 0 is none), plus the status and URL.
    /// </summary>
    public class ServerErrorResponseDto
    {
        public int ErrorCode;

        public string ErrorDetail;

        public string ErrorDebug;

        public int StatusCode;

        public string RequestedUrl;

        /// <summary>
        /// Codes the client itself gives to errors it detects.
        /// </summary>
        public static class ErrorCodes
        {
            public const int GameInitException = 1001;

            public const int Cheating = 1002;

            public const int RETRY_EXCEEDED = 1003;
        }
    }
}
