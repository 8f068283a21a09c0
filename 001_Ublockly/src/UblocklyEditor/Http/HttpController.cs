/*
 * Implementers of DoRequest write the response directly through the listener context.
 */
using System.Net;

namespace UblocklyEditor.Http
{
    public interface HttpController
    {
        void DoRequest(HttpListenerContext context, string filename);
    }
}
