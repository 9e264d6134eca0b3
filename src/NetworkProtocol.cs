/*
 * Transport choices: Udp 0, Tcp 1, WebSocket 2 and WebSocketSecure 3.
 */
namespace Briletro
{
    public enum NetworkProtocol
    {
        Udp,
        Tcp,
        WebSocket,
        WebSocketSecure
    }
}
