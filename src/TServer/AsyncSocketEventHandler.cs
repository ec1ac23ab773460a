/*
 * Delegate signatures for the socket events: each takes the sender plus an args object for its
 * operation, and the client interface declares its events with these types.
 */
namespace TServer
{
    #region === Accept ===
    public delegate void AsyncSocketAcceptEventHandler(object sender, AsyncSocketAcceptEventArgs e);
    #endregion

    #region === Connect ===
    public delegate void AsyncSocketConnectEventHandler(object sender, AsyncSocketConnectionEventArgs e);
    #endregion

    #region === Close ===
    /// <summary>
    /// Close reuses the connection args type from Connect, so handlers for both receive the same
    /// kind of data.
    /// </summary>
    public delegate void AsyncSocketCloseEventHandler(object sender, AsyncSocketConnectionEventArgs e);
    #endregion

    #region === Receive ===
    public delegate void AsyncSocketReceiveEventHandler(object sender, AsyncSocketReceiveEventArgs e);
    #endregion

    #region === Send ===
    public delegate void AsyncSocketSendEventHandler(object sender, AsyncSocketSendEventArgs e);
    #endregion

    #region === Error ===
    public delegate void AsyncSocketErrorEventHandler(object sender, AsyncSocketErrorEventArgs e);
    #endregion
}
