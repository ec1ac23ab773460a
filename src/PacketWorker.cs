using System;
using System.Collections;

/// <summary>
/// Base of every packet: the constructor of a subclass fills _ht, which SendJSon encodes as one
/// JSON object.
/// </summary>
[Serializable]
public class PacketWorker
{
	public Hashtable _ht = new Hashtable();

	public override string ToString()
	{
		if (_ht.ContainsKey("NAME"))
		{
			return _ht["NAME"].ToString();
		}
		return base.ToString();
	}
}
