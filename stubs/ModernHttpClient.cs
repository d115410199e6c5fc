// Stand-in for the ModernHttpClient library, whose NativeMessageHandler hands HTTP requests to the
// phone's own network stack: here the platform's own HttpClientHandler does that work.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
