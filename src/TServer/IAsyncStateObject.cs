using System.Net.Sockets;

namespace TServer
{
	/// <summary>
	/// Per-operation state passed between asynchronous socket calls.
	/// </summary>
	public interface IAsyncStateObject
	{
	    int BufferSize
	    {
	    	get;
	    }
	    byte[] ReceiveBuffer
	    {
	    	get;
	    }
	    
	    /// <summary>
	    /// 받은 데이터의 전체 바이트 수를 가집니다.
	    /// </summary>
	    int ReceivedSize
	    {
	        get; set;
	    }
	    
	    IAsyncSocketClient Client
	    {
	        get;
	    }   
	}
}
