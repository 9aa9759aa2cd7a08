namespace Assets.valdaren.framework.Net
{
    /// <summary>
    /// Receives what a TcpClientConnection reports; the callbacks run on the connection's own threads.
    /// </summary>
    public interface TcpClientHandler
    {
        void onConnected();
        void onConnectError();
        void onError(string reason);
        void onData(byte[] data);
        void onDisconnected();
    }
}
