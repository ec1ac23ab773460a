// Stand-in for the Partytrack plug-in: the tracking start has no Partytrack service to reach, so it is only logged.
using UnityEngine;

public class Partytrack
{
	public static void start()
	{
		Debug.Log("Partytrack: start (no tracking service here)");
	}
}
