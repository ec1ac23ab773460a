/*
 * Extends IAsyncStateObject with a settable end packet, a flag for whether one exists, a list of
 * byte-array messages and a way to clear received bytes.
 */
using System.Collections.Generic;

namespace TServer
{
	public interface IAdvancedAsyncStateObject : IAsyncStateObject
	{
			byte[] EndPacket
			{
				get;set;
			}
			bool HaveEndPacket{get;}
			List<byte[]> MessageList { get; }
			
			void ClearReceiveByte();
	}
}
