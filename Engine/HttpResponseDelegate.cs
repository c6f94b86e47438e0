namespace BravoNor.Engine
{
    /// <summary>
    /// Receives an HTTP reply: its status (0 when no reply arrived) and body.
    /// </summary>
    public delegate void HttpResponseDelegate(int statusCode, string body);
}
