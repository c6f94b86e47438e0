using System.Collections.Generic;
using BravoNor.Multiplayer.Networking;

namespace BravoNor.Engine
{
    /// <summary>
    /// Sends HTTP requests; the callback gets the reply later, never after Cancel.
    /// </summary>
    public interface IHttp
    {
        Cancelable Get(string url, HttpResponseDelegate callback, Dictionary<string, string> headers);

        Cancelable Post(string url, string body, HttpResponseDelegate callback, Dictionary<string, string> headers);
    }
}
