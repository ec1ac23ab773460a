// Stand-in for the Tapjoy plug-in: the connect request has no Tapjoy service to reach, so it is only logged.
using UnityEngine;

public class TapjoyPlugin
{
	public static void RequestTapjoyConnect()
	{
		Debug.Log("TapjoyPlugin: RequestTapjoyConnect (no Tapjoy service here)");
	}
}
